/*
 * Swaps between a normal and a highlighted button object on hover, and on click asks
 * CaveInstantExitManager to teleport. That manager does its own checks, so a click can have no
 * effect.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InstantCaveExitButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [SerializeField] private GameObject normalButton;
    [SerializeField] private GameObject selectedButton;

    /// <summary>
    /// Resetting on enable means a button hidden while it was hovered comes back in its normal
    /// look, since no exit event arrives while it is inactive.
    /// </summary>
    private void OnEnable()
    {
        selectedButton.SetActive(false);
        normalButton.SetActive(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        normalButton.SetActive(false);
        selectedButton.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        selectedButton.SetActive(false);
        normalButton.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Teleport returns without acting when the manager is inactive or has no stored position.
        CaveInstantExitManager.instance.Teleport();
    }
}
