/*
 * Shows the current language's flag on a UI button and sets an Animator's "Show" bool on hover and
 * click, with a one-shot sound on pointer enter. The flag is matched by the SystemLanguage of
 * LangCodeManager.CurrentLangCodeData, with the first entry in flags as fallback. It is refreshed
 * on every VideoSettings language change.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.EventSystems;

public class SelectedLanguageButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [System.Serializable]
    public class CountryFlag
    {
        public Sprite flagIcon;
        public SystemLanguage systemLanguage = SystemLanguage.English;
    }

    [Header("Country Flags")]
    [SerializeField]
    private CountryFlag[] flags;

    [Header("Flag Image")]
    [SerializeField]
    private Image flagImage;

    [Header("Sound Effect")]
    public AudioClip selectSound;
    public AudioSource audioSource;
    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        Show(false);
    }

    private void Start()
    {
        // VideoSettings.instance is used without a null check, so it must exist by the time Start
        // runs.
        VideoSettings.instance.onLanguageChangedCallback += Refresh;
        Refresh();
    }

    private void Refresh()
    {
        // The current code "zh" matches ChineseSimplified and "zhHant" matches ChineseTraditional,
        // so each needs its own flag entry to avoid the fallback.
        var flag = flags.Where(x => x.systemLanguage == LangCodeManager.CurrentLangCodeData.systemLanguage).FirstOrDefault();
        // The fallback indexes flags[0], so flags must not be empty.
        flag = flag != null ? flag : flags[0];
        flagImage.sprite = flag.flagIcon;
        Show(false);
    }

    // Hover methods
    public void OnPointerEnter(PointerEventData eventData)
    {
        Show(true);
        if (selectSound != null)
        {
            audioSource.PlayOneShot(selectSound);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Show(false);
    }

    private void Show(bool value)
    {
        animator.SetBool("Show", value);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Show(true);
    }
}
