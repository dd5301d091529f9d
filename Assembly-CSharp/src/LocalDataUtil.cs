using JsonFx.Json;
using UnityEngine;

/// <summary>
/// Values kept on the device as JSON in PlayerPrefs.
/// </summary>
public static class LocalDataUtil
{
    public static T Load<T>(string key)
    {
        string json = PlayerPrefs.GetString(key, string.Empty);
        return string.IsNullOrEmpty(json) ? default(T) : (T)JsonReader.Deserialize(json, typeof(T));
    }

    public static void Save<T>(string key, T value)
    {
        PlayerPrefs.SetString(key, JsonWriter.Serialize(value));
    }
}
