// Stand-in for EncryptedPlayerPrefs: the values are kept in PlayerPrefs under the same keys, not encrypted.
using UnityEngine;

public static class EncryptedPlayerPrefs
{
    public static bool HasKey(string key) => PlayerPrefs.HasKey(key);
    public static int GetInt(string key, int defaultValue = 0) => PlayerPrefs.GetInt(key, defaultValue);
    public static float GetFloat(string key, float defaultValue = 0f) => PlayerPrefs.GetFloat(key, defaultValue);
    public static void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);
    public static void SetFloat(string key, float value) => PlayerPrefs.SetFloat(key, value);
}
