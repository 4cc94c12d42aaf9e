/*
 * Base asset for one quest step. It holds the fields shared by every step type, and each subtype
 * adds its own target data.
 */
using UnityEngine;

public class Subquest : ScriptableObject
{
    public int subquest_id;
    public string subquestName;
    public string[] showHelp;
    public string[] events;
    public Marker targetMarker;
    public bool isDone;

    /// <summary>
    /// Tries LanguageManager.GetSubuest for the id and falls back to subquestName when that returns
    /// null or empty.
    /// </summary>
    public string GetName()
    {
        string result = LanguageManager.GetSubuest(subquest_id);

        if (string.IsNullOrEmpty(result))
        {
            result = subquestName;
        }

        return result;
    }
}
