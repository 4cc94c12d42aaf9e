using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Camp raid notices: the one-off attack warning, the countdown to the raid, and the raid start and
/// end sounds.
/// </summary>
public class BaseNotification : MonoBehaviour
{
    public enum SoundType { Start, End }

    [Header("Attack Warning")]
    public GameObject attackWindow;
    public TextMeshProUGUI attackText;
    public float attackShowTime = 5f;

    [Header("Raid Timer")]
    public GameObject timeWindow;
    public TextMeshProUGUI timeText;

    [Header("Sounds")]
    public AudioClip raidStartSound;
    public AudioClip raidEndSound;

    private AudioSource audioSource;

    public static BaseNotification instance;

    private void Awake()
    {
        // The last instance to wake is the one other classes reach through this field.
        instance = this;
    }

    private void Start()
    {
        // Done in Start, after every Awake in the scene has run, because it needs
        // PlayerController.instance and the AudioSource on that object.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        attackWindow.SetActive(false);
        timeWindow.SetActive(false);
    }

    public void ShowNotification()
    {
        // Cancels a warning already on screen so its timer cannot hide this new one early. It also
        // stops any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(ShowNotificationCoroutine());
    }

    IEnumerator ShowNotificationCoroutine()
    {
        attackText.text = LanguageManager.GetNotification("The camp will be attacked soon!", 57);
        attackWindow.SetActive(true);

        // WaitForSeconds counts scaled time, so the warning stays up while Time.timeScale is 0.
        yield return new WaitForSeconds(attackShowTime);

        attackWindow.SetActive(false);
    }

    /// <summary>
    /// Shows the seconds left as minutes and seconds, e.g. 179 gives "2:59".
    /// </summary>
    public void ShowTime(BuildingBase buildingBase, int secondsLeft)
    {
        string raidText = LanguageManager.GetNotification("Raid in", 58);
        timeText.text = raidText + " " + (secondsLeft / 60) + ":" + (secondsLeft % 60).ToString("00");
        timeWindow.SetActive(true);
    }

    public void HideTime()
    {
        timeWindow.SetActive(false);
    }

    public void PlaySound(SoundType type)
    {
        // Any type other than Start plays the end sound.
        if (type == SoundType.Start)
        {
            audioSource.PlayOneShot(raidStartSound);
        }
        else
        {
            audioSource.PlayOneShot(raidEndSound);
        }
    }
}
