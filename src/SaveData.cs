/*
 * Reads and writes values under string keys in PlayerPrefs: ints and floats directly, objects and
 * lists as JSON strings made by JsonUtility. A list is stored inside Wrapper, so its JSON carries
 * a list_ field. Save passes everything written so far to PlayerPrefs.Save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// セーブデータ（PlayerPrefsに保存）
/// </summary>
public static class SaveData
{
    /// <summary>
    /// JsonUtilityはリストを直接扱えないので包む
    /// </summary>
    [Serializable]
    private class Wrapper<T>
    {
        public List<T> list_ = new List<T>();
    }

    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }

    /// <summary>
    /// クラスを取得（無ければdefaultValue）
    /// </summary>
    public static T GetClass<T>(string key, T defaultValue)
    {
        // Only an absent key yields defaultValue; a key that is present is always parsed as JSON.
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));
    }

    /// <summary>
    /// クラスをJSONで保存
    /// </summary>
    public static void SetClass<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
    }

    /// <summary>
    /// リストを取得（無ければdefaultValue）
    /// </summary>
    public static List<T> GetList<T>(string key, List<T> defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return JsonUtility.FromJson<Wrapper<T>>(PlayerPrefs.GetString(key)).list_;
    }

    /// <summary>
    /// リストをJSONで保存
    /// </summary>
    public static void SetList<T>(string key, List<T> value)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        // The JSON string is made at once, so later changes to the caller's list are saved only by
        // another SetList call.
        wrapper.list_ = value;
        PlayerPrefs.SetString(key, JsonUtility.ToJson(wrapper));
    }

    /// <summary>
    /// ディスクへ書き出し
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }
}
