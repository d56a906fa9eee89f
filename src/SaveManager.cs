using UnityEngine;

/// <summary>
/// Saved flags, kept in PlayerPrefs so that they last between runs. A flag that was never saved reads as
/// defaultValue, so a fresh save keeps the level locks set.
/// </summary>
public static class SaveManager
{
    public static bool GetBool(string key, bool defaultValue = true)
    {
        return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
        PlayerPrefs.Save();
    }
}
