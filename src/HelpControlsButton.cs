/*
 * Drives a toggle button that opens and closes a help window through the "Active" bool of two
 * Animators, swapping icon and light objects between normal, hovered and open looks. A click flips
 * IsActive, whose setter updates both animators, applies the open or closed look and plays the
 * click sound. Start subscribes to HelpBoxManager, so its status shows or hides the parent object
 * and its hide request resets the button to closed. OnEnable does the same reset.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HelpControlsButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [Header("Settings")]
    [SerializeField]
    private GameObject parent;
    [Space(height:10)]
    [SerializeField]
    private GameObject showIcon;
    [SerializeField]
    private GameObject showSelectedIcon;
    [SerializeField]
    private GameObject closeIcon;
    [Space(height: 10)]
    [SerializeField]
    private GameObject lightNormal;
    [SerializeField]
    private GameObject lightSelected;
    [Space(height: 10)]
    [SerializeField]
    private Animator buttonAnimator;
    [SerializeField]
    private Animator windowAnimator;
    [Space(height: 10)]
    [SerializeField]
    private AudioClip clickSound;

    private AudioSource audioSource;

    private bool isActive = false;
    private bool IsActive
    {
        get
        {
            return isActive;
        }

        set
        {
            isActive = value;                   
            buttonAnimator.SetBool("Active", isActive);
            windowAnimator.SetBool("Active", isActive);

            if (isActive)
            {
                ActiveButton();
            }    
            else
            {
                UnactiveButton();
            }
                
        }
    }

    private void OnEnable()
    {
        InitButton();
    }

    void Start()
    {
        // GetComponent gives null when PlayerController's object has no AudioSource; PLaySound
        // then does nothing.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        HelpBoxManager.instance.onHelpBoxStatusChangedCallback += Refresh;
        HelpBoxManager.instance.onHelpBoxHideCallback += HideWindow;
        // Applies the current status at once, since the callback only fires on later changes.
        Refresh(HelpBoxManager.instance.IsActive);
    }

    private void Refresh(bool active)
    {
        parent.SetActive(active);
    }

    private void HideWindow()
    {
        InitButton();
    }

    private void InitButton()
    {
        // Writes the field rather than IsActive and sets the animators directly, so a reset plays
        // no click sound and skips ActiveButton and UnactiveButton.
        isActive = false;
        buttonAnimator.SetBool("Active", false);
        windowAnimator.SetBool("Active", false);
        UnselectedButton();
    }

    private void UnselectedButton()
    {
        // Hover changes are ignored while the window is open, so the open look stays until the
        // next click.
        if (IsActive)
            return; 

        showIcon.SetActive(true);
        showSelectedIcon.SetActive(false);
        lightNormal.SetActive(true);
        lightSelected.SetActive(false);
        closeIcon.SetActive(false);
    }

    private void SelectedButton()
    {
        if (IsActive)
            return;

        showIcon.SetActive(true);
        showSelectedIcon.SetActive(true);
        lightNormal.SetActive(true);
        lightSelected.SetActive(false);
        closeIcon.SetActive(false);
    }

    private void ActiveButton()
    {
        showIcon.SetActive(false);
        showSelectedIcon.SetActive(false);
        lightNormal.SetActive(false);
        lightSelected.SetActive(true);
        closeIcon.SetActive(true);
        PLaySound();
    }

    private void UnactiveButton()
    {
        showIcon.SetActive(true);
        // Closing leaves showSelectedIcon on, the same look SelectedButton gives on hover.
        showSelectedIcon.SetActive(true);
        lightNormal.SetActive(true);
        lightSelected.SetActive(false);
        closeIcon.SetActive(false);
        PLaySound();
    }

    private void PLaySound()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(clickSound);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SelectedButton();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UnselectedButton();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        IsActive = !IsActive;
    }
}
