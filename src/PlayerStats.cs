/*
 * Tracks the player's health, hunger and oxygen as clamped integers. Their property setters push
 * each change to text labels and icon rows, while three endless coroutines drain hunger, drain or
 * refill oxygen, and switch the low-stat heartbeat on or off. The static StatsManager at the
 * bottom decides, for each child RawImage of a row, whether it shows a full, half or empty icon.
 * Health reaching zero through its setter, or hunger or oxygen reaching zero on a coroutine tick,
 * leads to Die. Die runs once, records the cause in the static deathType, freezes the player and
 * loads the "Dead" scene in the background, activating it after a fade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerStats : MonoBehaviour
{
    [Header("Health")]
    public int maxHealth;
    public Texture fullHeart, halfHeart, emptyHeart;
    public Transform healthParent;

    [Header("Hunger")]
    public int maxHunger;
    public Texture fullCarrot, halfCarrot, emptyCarrot;
    public Transform hungerParent;

    [Header("Oxygen")]
    public int maxOxygen;

    [Header("Bagback")]
    public float lightIntensity = 1;

    [Header("Sounds Effects")]
    public AudioClip[] eatSound;

    [Header("Player Death")]
    public AudioClip deathSound;

    [Space(10)]
    public TextMeshProUGUI healthText;
    public TextMeshProUGUI hungerText;
    public TextMeshProUGUI oxygenText;

    [Space(10)]
    public Image oxygenBar;
    public Animator oxygenAlert;

    [Space(10)]
    public AudioSource heartbeatAS;
    public GameObject lowStatsEfectUI;

    // Private
    private int _currentHealth;
    /// <summary>
    /// Any write clamps to 0..maxHealth before SetHealth updates the label and hearts and checks
    /// for death; health 3 taking 5 damage stores 0, not -2.
    /// </summary>
    public int currentHealth {
        get {
            return _currentHealth;
        }
        set {
            _currentHealth = Mathf.Clamp(value, 0, maxHealth);
            SetHealth();
        }
    }

    private int _currentHunger;
    /// <summary>
    /// Clamped to 0..maxHunger; SetHunger replays the carrot animations only when some carrot icon
    /// would actually change.
    /// </summary>
    public int currentHunger {
        get {
            return _currentHunger;
        }
        set {
            _currentHunger = Mathf.Clamp(value, 0, maxHunger);
            SetHunger();
        }
    }

    private int _currentOxygen;
    /// <summary>
    /// Clamped to 0..maxOxygen; the setter only rewrites the label, and the bar and bagpack light
    /// follow through Update and OxygenCoroutine.
    /// </summary>
    public int currentOxygen {
        get {
            return _currentOxygen;
        }
        set {
            _currentOxygen = Mathf.Clamp(value, 0, maxOxygen);
            SetOxygen();
        }
    }

    MeshRenderer bagpack;

    Animator animator;

    [HideInInspector]
    public bool isDead;

    /// <summary>
    /// Displayed fill of the oxygen bar, eased every frame by SetOxygenBar toward currentOxygen /
    /// maxOxygen.
    /// </summary>
    float oxygenBarAmount;

    GameplayProfileManager gameplayProfile;
    AsyncOperation deadSceneOperation;

    /// <summary>
    /// Hunger is not drained while the tutorial has a message open.
    /// </summary>
    private bool CanTakeHungerPoints {
        get {
            return !TutorialManager.instance.HasOpenMessage;
        }
    }


    // Shared references
    public static PlayerStats instance;

    // Death
    public static DeathType deathType = DeathType.None;


    #region Main Methods

    void Awake()
    {
        // Set in Awake so other components can reach this instance from their own Start.
        instance = this;
    }

    void Start()
    {
        gameplayProfile = GameplayProfileManager.instance;
        animator = PlayerController.instance.GetComponent<Animator>();
        bagpack = GameObject.FindGameObjectWithTag("Bagpack").GetComponent<MeshRenderer>();

        // The backing fields are written directly so the setters' Grow animations and death checks
        // do not fire at startup; the Refresh calls and SetStats then draw the icons and labels
        // once.
        _currentHealth = maxHealth;
        _currentHunger = maxHunger;
        _currentOxygen = maxOxygen;

        RefreshHealth();
        RefreshHunger();

        StartCoroutine(HungerCoroutine());
        StartCoroutine(OxygenCoroutine()); 
        StartCoroutine(LowStatsCoroutine());
        SetStats();

        oxygenBarAmount = currentOxygen;
    }

    void Update()
    {
        SetOxygenBar();
    }

    #endregion

    #region Setters

    void SetStats()
    {
        string text = currentHealth + " / " + maxHealth;
        healthText.text = text;

        text = currentHunger + " / " + maxHunger;
        hungerText.text = text;

        text = currentOxygen + " / " + maxOxygen;
        oxygenText.text = text;
    }

    public void RefreshHealth() {
        // Health icons fill from the first child onward.
        StatsManager.RefreshBarLeft(fullHeart, halfHeart, emptyHeart, healthParent, maxHealth, _currentHealth);
    }

    public void RefreshHunger()
    {
        // Hunger icons fill from the last child backward.
        StatsManager.RefreshBarRight(fullCarrot, halfCarrot, emptyCarrot, hungerParent, maxHunger, _currentHunger);
    }

    void SetHealth()
    {
        string text = currentHealth + " / " + maxHealth;
        healthText.text = text;

        // Every heart gets its Grow trigger on any health write, even when no icon changes.
        foreach (Transform heart in healthParent.transform)
        {
            heart.GetComponent<Animator>().SetTrigger("Grow");
        }
        RefreshHealth();

        // Repeated hits at zero are harmless because Die returns early once isDead is set.
        if (_currentHealth <= 0)
        {
            Die();
        }
    }

    void SetHunger()
    {
        string text = currentHunger + " / " + maxHunger;
        hungerText.text = text;

        // With maxHunger 40 and 10 carrots each carrot spans 4 points, so 40 to 39 changes no icon
        // and skips the animation, while 39 to 38 turns a carrot half and animates.
        bool hasChanges = StatsManager.HasChangeRight(fullCarrot, halfCarrot, emptyCarrot, hungerParent, maxHunger, _currentHunger);
        if (!hasChanges) { return; }

        foreach (Transform carrot in hungerParent.transform)
        {
            carrot.GetComponent<Animator>().SetTrigger("Grow");
        }
        RefreshHunger();
    }

    void SetOxygen() {
        string text = currentOxygen + " / " + maxOxygen;
        oxygenText.text = text;
    }

    void SetOxygenBar() {
        // The interpolation factor deltaTime * 2 closes only part of the gap each frame, about 3%
        // at 60 fps, so the bar glides rather than jumps.
        oxygenBarAmount = Mathf.Lerp(oxygenBarAmount, (float)currentOxygen / (float)maxOxygen, Time.deltaTime * 2);
        oxygenBar.fillAmount = oxygenBarAmount;
    }

    IEnumerator HungerCoroutine()
    {
        while (true)
        {
            // The 7-second tick is scaled by the profile's hungerTimeMultiplier and uses scaled
            // time, so it halts while timeScale is 0.
            yield return new WaitForSeconds(7 * gameplayProfile.hungerTimeMultiplier);

            if (CanTakeHungerPoints) {
                currentHunger -= 1;
            }

            // Checked on every tick, whether or not a point was taken this time.
            if (currentHunger <= 0)
            {
                Die();
            }

            // The notification fires on each tick at which hunger equals exactly 15.
            if (currentHunger == 15)
            {
                string text = LanguageManager.GetNotification("I need something to eat", 33);
                PlayerNotification.instance.AddMessage(text);
            }
        }
    }

    IEnumerator OxygenCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);

            // Each second without oxygen costs 1 point, and each second with oxygen restores 2,
            // both clamped to 0..maxOxygen.
            bool hasOxygen = Oxygen.instance.hasOxygen();
            if (!hasOxygen)
            {
                oxygenAlert.SetBool("ShowAlert", true);

                currentOxygen -= 1;
                currentOxygen = Mathf.Clamp(currentOxygen, 0, maxOxygen);

                if (currentOxygen <= 0)
                {
                    Die();
                }
            }
            else
            {
                oxygenAlert.SetBool("ShowAlert", false);

                currentOxygen += 2;
                currentOxygen = Mathf.Clamp(currentOxygen, 0, maxOxygen);
            }

            // Bagpack Light
            Material mt = bagpack.materials[1];
            // The hue runs from 0.29 at full oxygen down to 0 (red) when empty; the colour, scaled
            // by lightIntensity, becomes the emission of the bagpack's second material.
            Color color = Color.HSVToRGB(0.29f * ((float)currentOxygen / (float)maxOxygen), 1, 1);
            mt.SetVector("_EmissionColor", color * lightIntensity);

            string text = currentOxygen + " / " + maxOxygen;
            oxygenText.text = text;
        }
    }

    void LowOxygenEffect()
    {
        // At 30 oxygen or below, the camera's chromatic aberration is enabled with intensity 0;
        // otherwise it is disabled.
        bool has20 = currentOxygen <= 30;
        Camera.main.gameObject.GetComponent<PostProcessVolume>().profile.TryGetSettings<ChromaticAberration>(out ChromaticAberration CA);
        if (has20)
        {
            CA.intensity.value = 0;
            CA.enabled.value = true;
        }
        else
        {
            CA.enabled.value = false;
        }
    }

    IEnumerator LowStatsCoroutine()
    {
        while (true)
        {
            // Real-time waits keep this check running while timeScale is 0.
            yield return new WaitForSecondsRealtime(1);
            LowStatsEffect();
        }
    }

    void LowStatsEffect()
    {
        // Triggers at health or hunger of 10 or less, or at oxygen of 20 or less while no oxygen
        // is available; Play is guarded so the heartbeat isn't restarted every second.
        if (currentHealth <= 10 || currentHunger <= 10 || (!Oxygen.instance.hasOxygen() && currentOxygen <= 20))
        {
            if (!heartbeatAS.isPlaying) { heartbeatAS.Play(); }
            lowStatsEfectUI.SetActive(true);
        }
        else
        {
            heartbeatAS.Stop();
        }
    }

    #endregion

    #region Player Death

    void Die()
    {
        // Makes death a one-time event, however many sources hit zero.
        if (isDead) { return; }

        // The cause is read from the stats before anything else changes.
        SetDeathType();
        PlayerController.instance.GetComponent<AudioSource>().PlayOneShot(deathSound);

        EquipItem.instance.ResetCurrent();

        PlayerController.instance.canMove = false;
        PlayerController.instance.canRotate = false;

        animator.SetTrigger("Die");
        FightMode.instance.shield.SetActive(false);

        isDead = true;
        StartCoroutine(ShowEndScreenCoroutine());
    }

    /// <summary>
    /// Priority is health, then hunger, then oxygen; with health and oxygen both at 0 the type is
    /// Health.
    /// </summary>
    void SetDeathType() {
        if (currentHealth <= 0) {
            deathType = DeathType.Health;
            return;
        }

        if (currentHunger <= 0) {
            deathType = DeathType.Hunger;
            return;
        }

        if (currentOxygen <= 0) {
            deathType = DeathType.Oxygen;
            return;
        }

        deathType = DeathType.None;
    }

    IEnumerator ShowEndScreenCoroutine()
    {
        // Loading starts at once but activation waits until the fade has finished.
        if (deadSceneOperation == null)
        {
            deadSceneOperation = SceneManager.LoadSceneAsync("Dead");
            deadSceneOperation.allowSceneActivation = false;
        }

        // The waits are in real time because an open menu may have paused the game clock; with the
        // menu showing, the first wait is cut to 0.1 s.
        float seconds = PlayerMenu.instance.showing ? 0.1f : 2.5f;
        yield return new WaitForSecondsRealtime(seconds);

        // Fades out, then waits another 2.5 s before the prepared scene is allowed to activate.
        FadeManager.instance.ShowFadeInEffect();
        yield return new WaitForSecondsRealtime(2.5f);

        deadSceneOperation.allowSceneActivation = true;
    }

    #endregion

    void OnParticleCollision(GameObject other)
    {
        // Only particles carrying an AttackInfo with enemyShot set deal damage.
        AttackInfo attack = other.GetComponent<AttackInfo>();
        if (attack != null)
        {
            if (!attack.enemyShot) { return; }

            float defense = PlayerArmor.instance.defense;
            if (PlayerArmor.instance.hasActivePotion)
            {
                defense += 50;
            }

            // Defense 30 plus a potion's 50 gives factor 0.2, so damage 20 becomes 4, then
            // Random.Range(2, 4) gives 2 or 3 (integer upper bound exclusive), then the profile
            // multiplier applies, with at least 1 taken; the 0.1 floor lets 10% through even at
            // 90+ defense.
            float finalDamage = 1 - defense / 100f;
            finalDamage = Mathf.Clamp(finalDamage, 0.1f, 1);

            int currentDamage = (int)(attack.damage * finalDamage);
            currentDamage = Random.Range(currentDamage / 2, currentDamage);
            currentDamage = (int)(currentDamage * gameplayProfile.damageTakenMultiplier);
            if (currentDamage <= 0) { 
                currentDamage = 1;
            }

            currentHealth -= currentDamage;

            Vector3 position = transform.position;
            position.y += 2.2f; // Height of the player head
            PopUpManager.instance.AddNotification(position, currentDamage);
        }
    }
}

/// <summary>
/// Each child covers maxValue / childCount points, and icon i is full when the value exceeds
/// i*range - range/2, half when it exceeds (i-1)*range, else empty; max 10 over 5 icons at value 5
/// gives two full, one half, two empty.
/// </summary>
public static class StatsManager {
    public static void RefreshBarLeft(Texture fullIcon, Texture halfIcon, Texture emptyIcon, Transform parent, float maxValue, float currentValue) {
        int itemCount = parent.childCount;
        float range   = maxValue / itemCount;
        float step2   = range / 2;
        for (int i = 1; i <= itemCount; i++) {
            if (i * range - step2 < currentValue) {
                parent.GetChild(i - 1).GetComponent<RawImage>().texture = fullIcon;
            } else if (i * range - range < currentValue) {
                parent.GetChild(i - 1).GetComponent<RawImage>().texture = halfIcon;
            } else {
                parent.GetChild(i - 1).GetComponent<RawImage>().texture = emptyIcon;
            }
        }
    }

    /// <summary>
    /// Same thresholds as RefreshBarLeft, but icon i is child count - i, so the row fills from its
    /// last child.
    /// </summary>
    public static void RefreshBarRight(Texture fullIcon, Texture halfIcon, Texture emptyIcon, Transform parent, float maxValue, float currentValue) {
        int itemCount = parent.childCount;
        float range   = maxValue / itemCount;
        float step2   = range / 2;
        for (int i = 1; i <= itemCount; i++) {
            if (i * range - step2 < currentValue) {
                parent.GetChild(itemCount - i).GetComponent<RawImage>().texture = fullIcon;
            } else if (i * range - range < currentValue) {
                parent.GetChild(itemCount - i).GetComponent<RawImage>().texture = halfIcon;
            } else {
                parent.GetChild(itemCount - i).GetComponent<RawImage>().texture = emptyIcon;
            }
        }
    }

    /// <summary>
    /// Uses RefreshBarRight's mapping and returns true at the first child whose texture differs
    /// from what a refresh would set; false means a refresh would change nothing.
    /// </summary>
    public static bool HasChangeRight(Texture fullIcon, Texture halfIcon, Texture emptyIcon, Transform parent, float maxValue, float currentValue) {
        int itemCount = parent.childCount;
        float range   = maxValue / itemCount;
        float step2   = range / 2;
        for (int i = 1; i <= itemCount; i++) {
            if (i * range - step2 < currentValue) {
                if (parent.GetChild(itemCount - i).GetComponent<RawImage>().texture != fullIcon) {
                    return true;
                }
            } else if (i * range - range < currentValue) {
                if (parent.GetChild(itemCount - i).GetComponent<RawImage>().texture != halfIcon) {
                    return true;
                }
            } else {
                if (parent.GetChild(itemCount - i).GetComponent<RawImage>().texture != emptyIcon) {
                    return true;
                }
            }
        }
        return false;
    }
}
