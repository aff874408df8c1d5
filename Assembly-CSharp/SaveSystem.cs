/*
 * Stores SaveData as JSON in one file per name under Application.persistentDataPath. Every method
 * builds the path the same way: the folder, a slash, the name, then the ".theselands" extension.
 * Loading returns null when the file is absent and also when JsonUtility rejects its contents,
 * logging which case happened.
 */
using System.IO;
using UnityEngine;

public static class SaveSystem
{
    public static void SaveGame(SaveData saveData, string fileName)
    {
        string path = Application.persistentDataPath + "/"  + fileName + ".theselands";

        File.WriteAllText(path, JsonUtility.ToJson(saveData));
    }

    public static SaveData LoadGame(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName +  ".theselands";
        if (File.Exists(path))
        {
            // Stays null when parsing throws, so a corrupt file reads the same as a missing one.
            SaveData data = null;
            try
            {
                data = JsonUtility.FromJson<SaveData>(File.ReadAllText(path));
            }
            catch (System.ArgumentException)
            {
                Debug.Log("Save file could not be read in " + path);
            }

            return data;
        }
        else
        {
            Debug.Log("Save file not found in " + path);
            return null;
        }
    }

    public static bool CheckFileExists(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName + ".theselands";
        if (File.Exists(path))
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public static string GetLastSaveData(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName + ".theselands";

        // The write time comes back as a string in the current culture's default date format.
        return File.GetLastWriteTime(path).ToString();
    }
}
