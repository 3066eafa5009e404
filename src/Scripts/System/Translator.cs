/*
 * Looks up translated strings in a LocalizationData asset, using the first language's list as the
 * keys and the selected language's list for results. Init must run before Translate, since it
 * loads the asset and picks the language column. SwitchLanguage changes the column and reloads the
 * active scene so that text translated at start is built again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Translator : MonoBehaviour
{
    public static Languages Language;
    /// <summary>
    /// Index of the language column; it keeps its previous value, 1 at first, when the chosen
    /// language has no column.
    /// </summary>
    static int _lang_key = 1;
    public static LocalizationData Data;
    public static bool Loaded = false;

    public static void Init(Languages lang)
    {
        Data = Resources.Load<LocalizationData>("Data/LocalizationData");
        // MULTI means following the device's system language.
        Language = (lang == Languages.MULTI) ? unityLang2myLang(Application.systemLanguage) : lang;
        for (int i = 0; i < Data.LanguagesCount; i++)
        {
            if (Data.data[i].lang == Language)
            {
                _lang_key = i;
                break;
            }
        }

        Loaded = true;
    }

    public static void SwitchLanguage(Languages lang)
    {
        Language = lang;
        for (int i = 0; i < Data.LanguagesCount; i++)
        {
            if (Data.data[i].lang == lang)
            {
                _lang_key = i;
                break;
            }
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public static string Translate(string key)
    {
        for (int i = 0; i < Data.KeysCount; i++)
        {
            // Linear search through column 0: a key found at index 3 returns entry 3 of the
            // current language, and a key not found comes back unchanged.
            if (Data.data[0].values[i] == key)
            {
                return Data.data[_lang_key].values[i];
            }
        }

        return key;
    }

    private static Languages unityLang2myLang(SystemLanguage sl)
    {
        switch (sl)
        {
            case SystemLanguage.Chinese:
                return Languages.Cn;
            case SystemLanguage.German:
                return Languages.Ge;
            case SystemLanguage.English:
                return Languages.En;
            case SystemLanguage.French:
                return Languages.Fr;
            case SystemLanguage.Italian:
                return Languages.It;
            case SystemLanguage.Japanese:
                return Languages.Jp;
            case SystemLanguage.Korean:
                return Languages.Ko;
            case SystemLanguage.Russian:
                return Languages.Ru;
            case SystemLanguage.Spanish:
                return Languages.Sp;
            // Any system language not listed falls back to English.
            default:
                return Languages.En;
        }
    }
}
