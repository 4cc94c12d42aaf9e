using UnityEngine;

/// <summary>
/// One toast for Notification: its text and icon.
/// </summary>
[System.Serializable]
public class Message
{
    public string text;
    public Texture icon;
}
