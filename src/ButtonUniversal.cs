/*
 * Gives a UI element hover and click feedback by tinting its optional image and text and playing
 * optional sounds through the assigned audio source. Colours go back to normalColor on enable,
 * pointer exit and click, so an element hidden while hovered reappears untinted.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.UI;

public class ButtonUniversal : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Objects")]
    public Image image;
    public TextMeshProUGUI text;

    [Header("Select Effect")]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioClip clickSound;

    private string optionText;
    public AudioSource audioSource;

    void Start()
    {
    }

    //This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        if (text != null)
            text.color = normalColor;

        if (image != null)
            image.color = normalColor;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (text != null)
            text.color = selectedColor;

        if (image != null)
            image.color = selectedColor;

        // Only the clip is checked, so audioSource must be assigned whenever selectSound or
        // clickSound is set.
        if (selectSound != null)
            audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (text != null)
            text.color = normalColor;

        if (image != null)
            image.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (text != null)
            text.color = normalColor;

        if (image != null)
            image.color = normalColor;

        if (clickSound != null)
            audioSource.PlayOneShot(clickSound);
    }
}
