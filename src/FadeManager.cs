/*
 * Keeps a static handle to four fade effect objects and the player GUI object, and switches the
 * effects on when asked.
 */
using UnityEngine;

public class FadeManager : MonoBehaviour
{
    public GameObject fullFadeEffect;
    public GameObject quickFadeEffect;
    public GameObject fadeOutEffect;
    public GameObject fadeInEffect;
    public GameObject playerGUI;
    public static FadeManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        fullFadeEffect.SetActive(false);
    }

    public void ShowFullFade()
    {
        // Deactivating first makes the activation below a fresh enable even if the effect is
        // already showing.
        fullFadeEffect.SetActive(false);
        fullFadeEffect.SetActive(true);
    }

    public void ShowQuickFade()
    {
        quickFadeEffect.SetActive(false);
        quickFadeEffect.SetActive(true);
    }

    public void ShowFadeOut()
    {
        // The fade out and fade in objects are only activated here; this class never turns them
        // off.
        fadeOutEffect.SetActive(true);
    }

    public void ShowFadeInEffect()
    {
        fadeInEffect.SetActive(true);
    }
}
