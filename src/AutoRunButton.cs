/*
 * Toggles the player's constant-run mode from a UI click or the "AlwaysRun" input action, and
 * shows the state with a green or red light. Every change goes through the autoRun property, which
 * copies the value into PlayerController.instance.constantRun. SetButtonColor has to follow each
 * change to keep the lights in step. Hovering shows an optional hint object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AutoRunButton : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public static AutoRunButton instance;

    public  GameObject greenLight;
    public  GameObject redLight;
    public  GameObject selectedIcon;
    public  GameObject hintInfo;

    [Space(10)]
    public AudioClip clickSound;
    private AudioSource audioSource;

    private bool _autoRun;

    /// <summary>
    /// The setter writes straight to PlayerController.instance, so that controller must exist
    /// before any assignment, including the one in Start.
    /// </summary>
    public bool autoRun
    {
        get { return _autoRun; }
        set 
        { 
            _autoRun = value;
            PlayerController.instance.constantRun = _autoRun;
        }
    }

    /// <summary>
    /// Looked up again on each access; it reads the first Rewired player, index 0.
    /// </summary>
    private Rewired.Player player
    {
        get { return Rewired.ReInput.players.GetPlayer(0); }
    }
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // Running is on by default; LoadButton can later replace this with a stored value.
        autoRun = true;

        // The click sound plays through the player's AudioSource, not through one on this button.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        hintInfo?.SetActive(false);
        SetButtonColor();
    }

    private void Update()
    {
        if (player.GetButtonDown("AlwaysRun"))
        {
            SwitchMode();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SwitchMode();
    }

    private void SwitchMode()
    {
        if (clickSound != null)
        {
            audioSource.PlayOneShot(clickSound);
        }
    autoRun = !autoRun;
        SetButtonColor();
    }

    private void SetButtonColor()
    {
        // Both lights are cleared first so exactly one ends up active.
        DisableColors();

        if (autoRun)
        {
            greenLight.SetActive(true);
        }
        else
        {
            redLight.SetActive(true);
        }
    }

    private void DisableColors()
    {
        greenLight.SetActive(false);
        redLight.SetActive(false);
    }

    /// <summary>
    /// Applies a given state without the click sound, for restoring a saved value.
    /// </summary>
    public void LoadButton(bool value)
    {
        autoRun = value;
        SetButtonColor();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        hintInfo?.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        hintInfo?.SetActive(false);
    }
}
