using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Asset holding translated strings as parallel lists, one per language, where the same index holds
/// the same text in each language.
/// </summary>
public class LocalizationData : ScriptableObject
{
    [System.Serializable]
    public class LocalizationLanguage
    {
        public Languages lang;
        public List<string> values;

        public LocalizationLanguage()
        {
            values = new List<string>();
        }
    }

    public List<LocalizationLanguage> data;

    public int LanguagesCount
    {
        get { return data.Count; }
    }

    public int KeysCount
    {
        // Keys are counted from the first language, which throws when data is empty.
        get { return data[0].values.Count; }
    }
}
