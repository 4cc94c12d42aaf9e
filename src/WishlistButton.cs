/*
 * Opens its url when clicked, skipping empty urls. It tints the Image on the same object between
 * normalColor and selectedColor as the pointer enters and leaves; Start fetches that Image and
 * sets the normal colour.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WishlistButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public string url;
    [Space(10)]
    public Color normalColor = Color.white;
    public Color selectedColor = Color.white;

    Image image;


    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        image.color = normalColor;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (string.IsNullOrEmpty(url))
            return;

        Application.OpenURL(url);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        image.color = selectedColor;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        image.color = normalColor;
    }
}
