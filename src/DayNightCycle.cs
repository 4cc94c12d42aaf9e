using UnityEngine;

/// <summary>
/// Runs the day: currentTime goes from 0 to 1 over dayLength seconds, the second half (0.5 and
/// up) being the night. Every time the clock goes back, at midnight or when sleeping to dawn,
/// a new day starts.
/// </summary>
public class DayNightCycle : MonoBehaviour
{
    [Header("Time")]
    public float dayLength = 1200f;
    [Range(0, 1)]
    [SerializeField] private float _currentTime = 0.11f;
    public int day = 1;

    [Header("Sun")]
    public GameObject sun;
    public float sunOffset = -40f;
    public float sunAngle = 170f;

    [Header("Player Place")]
    public bool inside;
    [SerializeField] private bool _isDark;
    public Vector3 lastOutsidePos;

    [Header("Quest")]
    public int waitDays;

    private BiomeType _currentBiome;

    public static DayNightCycle instance;

    /// <summary>
    /// Setting a smaller time than the current one counts as passing midnight.
    /// </summary>
    public float currentTime
    {
        get { return _currentTime; }
        set
        {
            bool nextDay = value < _currentTime;
            _currentTime = value;
            RotateSun();

            if (nextDay)
            {
                NextDay();
            }
        }
    }

    /// <summary>
    /// In a dark place (a cave) the cave exit button is offered.
    /// </summary>
    public bool isDark
    {
        get { return _isDark; }
        set
        {
            _isDark = value;
            CaveInstantExitManager.instance.Active = value;
        }
    }

    /// <summary>
    /// Switching the biome also switches the biome objects.
    /// </summary>
    public BiomeType currentBiome
    {
        get { return _currentBiome; }
        set
        {
            _currentBiome = value;
            ObjectActivator.instance.SelectBiome();
        }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        RotateSun();
    }

    void Update()
    {
        float time = _currentTime + Time.deltaTime / dayLength;
        if (time >= 1f)
        {
            time -= 1f;
        }

        currentTime = time;
    }

    /// <summary>
    /// The time the player's light follows.
    /// </summary>
    public float GetTime()
    {
        return _currentTime;
    }

    /// <summary>
    /// Sets the time from a save, without starting a new day.
    /// </summary>
    public void LoadTime(float time)
    {
        _currentTime = time;
        RotateSun();
    }

    private void NextDay()
    {
        day++;

        DayCounter.instance.SetNumber(day);
        AchievementsStats.instance.SurvivedDays = day - 1;
        AutoSaveManager.instance.NextDayAutoSave();

        CountWaitDays();
    }

    /// <summary>
    /// A "wait" quest step is done once its days have passed.
    /// </summary>
    private void CountWaitDays()
    {
        if (waitDays <= 0)
        {
            return;
        }

        waitDays--;

        if (waitDays == 0)
        {
            QuestCheck.SetSubquestDone();
        }
    }

    private void RotateSun()
    {
        sun.transform.localRotation = Quaternion.Euler(_currentTime * 360f + sunOffset, sunAngle, 0f);
    }
}
