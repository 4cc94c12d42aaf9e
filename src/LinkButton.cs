/*
 * A text link that opens its url on click, ignoring empty urls. While hovered it tints its text
 * and plays a sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class LinkButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("URL to go")]
    public string url;

    [Header("Text Settings")]
    public TextMeshProUGUI text;

    [Header("Sound Settings")]
    public AudioSource audioSource;
    public AudioClip sound;

    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    void Start()
    {
        if (text != null)
            text.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (string.IsNullOrEmpty(url))
            return;

        Application.OpenURL(url);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (text != null)
            text.color = selectedColor;

        // The sound plays only when an audio source is assigned.
        if (audioSource != null)
            audioSource.PlayOneShot(sound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (text != null)
            text.color = normalColor;
    }
}
