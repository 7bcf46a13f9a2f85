// Stand-in for the ZPlayerPrefs library (an encrypting wrapper around UnityEngine.PlayerPrefs), which can't
// be had here. The project turns secure mode off, so no encryption is written: keys and values pass
// unchanged to UnityEngine.PlayerPrefs. `useSecure`, the password/salt given to Initialize and the extra
// bool of the getters are kept only so the calls compile; they change nothing.
using UnityEngine;

public static class ZPlayerPrefs
{
    public static bool useSecure;

    public static void Initialize(string password, string salt)
    {
    }

    public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
    public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
    public static int GetInt(string key, int defaultValue, bool secure) { return PlayerPrefs.GetInt(key, defaultValue); }

    public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
    public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.GetFloat(key, defaultValue); }
    public static float GetFloat(string key, float defaultValue, bool secure) { return PlayerPrefs.GetFloat(key, defaultValue); }

    public static string GetString(string key) { return PlayerPrefs.GetString(key); }
    public static string GetString(string key, string defaultValue) { return PlayerPrefs.GetString(key, defaultValue); }

    public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
    public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
    public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

    public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
}
