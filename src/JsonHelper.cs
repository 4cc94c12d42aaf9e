using UnityEngine;

/// <summary>
/// Reads a bare JSON array, which JsonUtility cannot take as its root, by wrapping it in an object.
/// </summary>
public static class JsonHelper
{
    public static T[] getJsonArray<T>(string json)
    {
        string newJson = "{\"array\":" + json + "}";
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
        return wrapper.array;
    }

    [System.Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }
}
