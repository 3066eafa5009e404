/*
 * Stores any serializable object in PlayerPrefs as a Base64 string of its BinaryFormatter bytes,
 * and turns such a string back into an object.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class PlayerPrefsSerializer
{
    public static bool SavePrefData<T>(string prefKey, T serializableObject)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            bool isSaveSuccessful = false;
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Serialize(stream, serializableObject);
            // Base64 lets the binary form fit in a PlayerPrefs string.
            string savableString = Convert.ToBase64String(stream.ToArray());
            // Only PlayerPrefsException becomes a false result; serialization errors above
            // propagate to the caller.
            try
            {
                PlayerPrefs.SetString(prefKey, savableString);
                isSaveSuccessful = true;
            }
            catch (PlayerPrefsException)
            {
                isSaveSuccessful = false;
            }

            return isSaveSuccessful;
        }
    }

    public static T LoadPrefData<T>(string prefKey)
    {
        // A missing key gives default(T), which is null for reference types such as LevelData; the
        // cast throws if the stored object is of another type.
        if (PlayerPrefs.HasKey(prefKey))
        {
            string prefString = PlayerPrefs.GetString(prefKey);
            using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(prefString)))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                T data = (T)binaryFormatter.Deserialize(stream);
                return data;
            }
        }

        return default(T);
    }
}
