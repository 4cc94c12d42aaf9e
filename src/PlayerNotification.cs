using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Lines the player character says, shown one at a time as a subtitle.
/// </summary>
public class PlayerNotification : MonoBehaviour
{
    [Header("Player Says Window")]
    public GameObject window;
    public TextMeshProUGUI text;
    public float showTime = 3f;

    /// <summary>
    /// Ids of the one-time PlayerSays lines already spoken; saved with the game.
    /// </summary>
    public List<int> displayedNotifications = new List<int>();

    private List<string> messages = new List<string>();

    public static PlayerNotification instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        window.SetActive(false);
    }

    public void AddMessage(string message)
    {
        messages.Add(message);

        // Only the first queued line starts the coroutine; it then works through the rest.
        if (messages.Count == 1)
        {
            StartCoroutine(ShowCoroutine());
        }
    }

    /// <summary>
    /// Skips the line while the same text is still showing or waiting, so repeated use of an object
    /// does not pile up copies.
    /// </summary>
    public void AddMessageOnce(string message)
    {
        if (messages.Contains(message))
        {
            return;
        }

        AddMessage(message);
    }

    IEnumerator ShowCoroutine()
    {
        while (messages.Count > 0)
        {
            text.text = messages[0];
            window.SetActive(true);

            yield return new WaitForSeconds(showTime);

            messages.RemoveAt(0);
        }

        window.SetActive(false);
    }
}
