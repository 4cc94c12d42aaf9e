/*
 * Holds the four skill-point counts and mirrors them to their TextMeshPro labels. Each property
 * setter stores the value, redraws all four labels, shows the Skills tutorial, and unlocks a
 * book-count achievement for three of the skills. LoadSkills writes the backing fields directly,
 * so restoring a save redraws the labels without firing tutorials or achievements. The singleton
 * is set in Awake, and the sound source is taken from the player in Start.
 */
using TMPro;
using UnityEngine;

public class PlayerSkills : MonoBehaviour
{
    public AudioClip notificationSound;
    int _blacksmithing;

    public int blacksmithing
    {
        get => _blacksmithing;
        set
        {
            _blacksmithing = value;
            RefreshPoints();

            //tutorial message
            if (technology == 0 && blacksmithing == 1 && alchemy == 0 && management == 0)
            {
                TutorialManager.instance.ShowMessage("Skills");
            }

            // The check runs on every assignment at or above 20, so UnlockAchievement can be
            // called repeatedly.
            if (blacksmithing >= 20)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_20_YELLOW_BOOKS);
            }
        }
    }

    int _alchemy;
    public int alchemy
    {
        get => _alchemy;
        set
        {
            _alchemy = value;
            RefreshPoints();

            //tutorial message
            if (technology == 0 && blacksmithing == 0 && alchemy == 1 && management == 0)
            {
                TutorialManager.instance.ShowMessage("Skills");
            }
        }
    }

    int _technology;
    public int technology
    {
        get => _technology;
        set
        {
            _technology = value;
            RefreshPoints();

            //tutorial message
            if (technology == 1 && blacksmithing == 0 && alchemy == 0 && management == 0)
            {
                TutorialManager.instance.ShowMessage("Skills");
            }

            if (technology >= 20)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_20_RED_BOOKS);
            }
        }
    }

    int _management;
    public int management
    {
        get => _management;
        set
        {
            _management = value;
            RefreshPoints();

            //tutorial message
            if (technology == 0 && blacksmithing == 0 && alchemy == 0 && management == 1)
            {
                TutorialManager.instance.ShowMessage("Skills");
            }

            // Management's threshold is 30, unlike the 20 for blacksmithing and technology, and
            // alchemy has no achievement.
            if (management >= 30)
            {
                AchievementSystem.UnlockAchievement(Achievement.ACH_COLLECT_30_BLUE_BOOKS);
            }
        }
    }

    [Space(10)]
    public TextMeshProUGUI blacksmithingText;
    public TextMeshProUGUI alchemyText;
    public TextMeshProUGUI technologyText;
    public TextMeshProUGUI managementText;
    AudioSource audioSource;
    public static PlayerSkills instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The sound plays through the player's AudioSource, so PlayNotificationSound needs Start
        // to have run.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

    }

    /// <summary>
    /// Any single change rewrites all four labels, so all four text references must be assigned.
    /// </summary>
    void RefreshPoints()
    {
        blacksmithingText.text = blacksmithing.ToString();
        alchemyText.text = alchemy.ToString();
        technologyText.text = technology.ToString();
        managementText.text = management.ToString();
    }

    public void PlayNotificationSound()
    {
        audioSource.PlayOneShot(notificationSound);
    }

    /// <summary>
    /// The arguments are ordered technology, alchemy, blacksmithing, management, and callers must
    /// match that order.
    /// </summary>
    public void LoadSkills(int tech, int alch, int blacksmth, int management)
    {
        _technology = tech;
        _alchemy = alch;
        _blacksmithing = blacksmth;
        _management = management;
        RefreshPoints();
    }
}
