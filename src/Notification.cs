using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD toasts: messages is a queue that anyone may add to; they are shown one at a time, oldest
/// first.
/// </summary>
public class Notification : MonoBehaviour
{
    [Header("Notification Window")]
    public GameObject notificationWindow;
    public TextMeshProUGUI notificationText;
    public RawImage notificationIcon;
    public float showTime = 2f;

    [Header("Icons")]
    public Texture Quest;
    public Texture Hammer;
    public Texture Cancel;

    [Space(10)]
    public Texture yellowBook;
    public Texture greenBook;
    public Texture redBook;
    public Texture blueBook;

    public List<Message> messages = new List<Message>();

    private bool showing;

    public static Notification instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        notificationWindow.SetActive(false);
    }

    private void Update()
    {
        if (!showing && messages.Count > 0)
        {
            StartCoroutine(ShowCoroutine());
        }
    }

    public void AddNotification(string text, Texture icon)
    {
        Message message = new Message();

        message.text = text;
        message.icon = icon;
        messages.Add(message);
    }

    public void AddFullInventoryNotification()
    {
        AddNotification(LanguageManager.GetNotification("Full Inventory", 3), Quest);
    }

    /// <summary>
    /// Shows the oldest message for showTime seconds of real time, so toasts keep moving while the
    /// game is paused, then takes it off the queue.
    /// </summary>
    IEnumerator ShowCoroutine()
    {
        showing = true;

        Message message = messages[0];

        notificationText.text = message.text;
        notificationIcon.texture = message.icon;
        notificationWindow.SetActive(true);

        yield return new WaitForSecondsRealtime(showTime);

        notificationWindow.SetActive(false);
        messages.Remove(message);

        showing = false;
    }
}
