/*
 * A lockpad button in the menu that sets MenuDifficultyLevel.difficultyLocked on click and shows a
 * glow icon with a sound on hover.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuLockpadButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Lockpad settings")]
    public bool locked;

    [Header("GUI Settings")]
    public GameObject glowIcon;

    [Header("Audio Settings")]
    public AudioClip selectSound;
    public AudioClip clickSound;
    public AudioSource audioSource;

    private void Start()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Writes the inverse of this button's fixed flag instead of toggling, so a button with
        // locked false always locks and one with locked true always unlocks.
        MenuDifficultyLevel.instance.difficultyLocked = !locked;

        audioSource.PlayOneShot(clickSound);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        glowIcon.SetActive(true);
        audioSource.PlayOneShot(selectSound);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        glowIcon.SetActive(false);
    }
}
