/*
 * Thin static wrappers over PlayerPrefs for ints and strings. Set calls only change values in
 * memory until Save, or a normal quit, writes them out.
 */
using UnityEngine;

/// <summary>
/// Saved values of the game, kept in PlayerPrefs.
/// </summary>
public static class PersistenceManager
{
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
