using System;
using UnityEngine;

/// <summary>
/// Saves the player's values through PlayerPrefs and reads them back. Supports int, float, bool
/// (kept as an int 0 or 1) and string.
/// </summary>
public static class BaseProfile
{
    public static void StoreValue<T>(T value, string key)
    {
        object boxed = value;

        if (typeof(T) == typeof(int))
            PlayerPrefs.SetInt(key, (int)boxed);
        else if (typeof(T) == typeof(float))
            PlayerPrefs.SetFloat(key, (float)boxed);
        else if (typeof(T) == typeof(bool))
            PlayerPrefs.SetInt(key, (bool)boxed ? 1 : 0);
        else if (typeof(T) == typeof(string))
            PlayerPrefs.SetString(key, (string)boxed);
        else
            throw new NotSupportedException("BaseProfile cannot store " + typeof(T).Name);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns defaultValue when nothing is saved under key.
    /// </summary>
    public static T ResolveValue<T>(string key, T defaultValue)
    {
        object fallback = defaultValue;
        object value;

        if (typeof(T) == typeof(int))
            value = PlayerPrefs.GetInt(key, (int)fallback);
        else if (typeof(T) == typeof(float))
            value = PlayerPrefs.GetFloat(key, (float)fallback);
        else if (typeof(T) == typeof(bool))
            value = PlayerPrefs.GetInt(key, (bool)fallback ? 1 : 0) != 0;
        else if (typeof(T) == typeof(string))
            value = PlayerPrefs.GetString(key, (string)fallback);
        else
            throw new NotSupportedException("BaseProfile cannot read " + typeof(T).Name);

        return (T)value;
    }

    public static void ClearValue(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }
}
