using System;
using System.Globalization;
using UnityEngine;

//存档读写 (PlayerPrefs), 数组存为逗号分隔的字符串
public static class GameDataManager
{
    public static bool GetBool(string key, bool def = false)
    {
        return PlayerPrefs.GetInt(key, def ? 1 : 0) == 1;
    }
    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
    public static int GetInt(string key, int def = 0)
    {
        return PlayerPrefs.GetInt(key, def);
    }
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static string GetString(string key, string def = "")
    {
        return PlayerPrefs.GetString(key, def);
    }
    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    public static int[] GetIntArray(string key, int[] def)
    {
        if (!PlayerPrefs.HasKey(key)) return def;
        return Array.ConvertAll(PlayerPrefs.GetString(key).Split(','), int.Parse);
    }
    public static void SetIntArray(string key, int[] value)
    {
        PlayerPrefs.SetString(key, string.Join(",", value));
    }
    public static float[] GetFloatArray(string key, float[] def = null)
    {
        if (!PlayerPrefs.HasKey(key)) return def;
        return Array.ConvertAll(PlayerPrefs.GetString(key).Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
    }
    public static void SetFloatArray(string key, float[] value)
    {
        PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(value, f => f.ToString(CultureInfo.InvariantCulture))));
    }
}
