using UnityEngine;

/// <summary>
/// The game's saved values, kept with PlayerPrefs; a bool is kept as 0 or 1.
/// </summary>
public static class SerializationManager {
    public static bool ReadFileBool (string key, bool defaultValue) {
        return PlayerPrefs.GetInt (key, defaultValue ? 1 : 0) != 0;
    }

    public static int ReadFileInt (string key, int defaultValue) {
        return PlayerPrefs.GetInt (key, defaultValue);
    }

    public static void SaveFile (string key, bool value) {
        PlayerPrefs.SetInt (key, value ? 1 : 0);
    }

    public static void SaveFile (string key, int value) {
        PlayerPrefs.SetInt (key, value);
    }
}
