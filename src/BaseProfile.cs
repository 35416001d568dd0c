using UnityEngine;

/// <summary>
/// Saves the player's values through PlayerPrefs and reads them back. Supports int and bool (kept
/// as an int 0 or 1).
/// </summary>
public static class BaseProfile
{
    public static void StoreValue<T>(T value, string key)
    {
        object boxed = value;

        PlayerPrefs.SetInt(key, boxed is bool ? ((bool)boxed ? 1 : 0) : (int)boxed);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns defaultValue when nothing is saved under key.
    /// </summary>
    public static T ResolveValue<T>(string key, T defaultValue)
    {
        object fallback = defaultValue;

        if (fallback is bool)
            return (T)(object)(PlayerPrefs.GetInt(key, (bool)fallback ? 1 : 0) != 0);

        return (T)(object)PlayerPrefs.GetInt(key, (int)fallback);
    }

    public static void ClearValue(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }
}
