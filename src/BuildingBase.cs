/*
 * Holds each camp's state for raids, lights, teleporters and repellers. Other code advances
 * TimeInsideBase; reaching TargetAttackTime resets it, refreshes the RaidSpawner queue and asks
 * BuildingMode to refresh built items. A once-per-second coroutine derives a LightStatus from the
 * remaining time and the spawner state and passes it to the LightBase subscribers through
 * onRaidStatusRefreshedCallback. The base registers with SaveSystemRefContainer on enable so
 * BaseManager.FindBase can find it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(RaidSpawner))]
public class BuildingBase : MonoBehaviour
{
    /// <summary>
    /// Unscaled seconds between raids: with 900 and a raidTimeMultiplier of 2, TargetAttackTime is
    /// 1800.
    /// </summary>
    public float attackTime = 900f;
    public int EnemiesAmount { get; set; } = 5;

    public float TargetAttackTime
    {
        get
        {
            return attackTime * GameplayProfileManager.instance.raidTimeMultiplier;
        }
    }

    public bool UseCertainEnemies { get; set; }

    public RaidSpawner RaidSpawner { get; set; }

    public bool isActive;
    public int baseID;
    public float radius;
    public GameObject grid;

    public bool noRaid;

    private float _timeInsideBase;
    public float TimeInsideBase
    {
        get
        {
            return _timeInsideBase;
        }
        set
        {
            _timeInsideBase = value;

            // Any overshoot is dropped, not carried over: 905 against a target of 900 resets to 0,
            // not 5. Clearing the notification flag lets the next warning fire.
            if (_timeInsideBase >= TargetAttackTime)
            {
                _timeInsideBase = 0f;
                RaidSpawner.RefreshQueue();

                ShowAttackNotification = false;

                BuildingMode.instance.RefreshBuiltItems();
            }
        }
    }

    private bool _showAttackNotification;
    public bool ShowAttackNotification
    {
        get
        {
            return _showAttackNotification;
        }
        set
        {
            // While raids are blocked, every assignment is ignored, including the false set by a
            // raid reset, so the flag stays at its current value.
            if (GameplayProfileManager.instance.blockRaids)
            {
                return;
            }

            // Only a false-to-true change shows the notification; repeated true assignments don't
            // show it again.
            if (value == true && _showAttackNotification != value)
            {
                BaseNotification.instance.ShowNotification();
            }

            _showAttackNotification = value;
        }
    }

    public int ScarecrowsAmount { get; set; }
    /// <summary>
    /// Any positive scarecrow count grants the boost; nothing in this class changes the count.
    /// </summary>
    public bool HasFarmingBoost { get { return ScarecrowsAmount > 0; } }

    public bool HasActiveTeleporter
    {
        get
        {
            // Looks for the first added teleporter whose IsActive is true and returns null when
            // none is active.
            return GetActiveTeleportert() != null;
        }
    }

    public BaseTeleporterInteraction BaseTeleporter
    {
        get {
            return GetActiveTeleportert();
        }
    }

    public bool HasActiveRepeller
    {
        get
        {
            return CheckActiveReppelers();
        }
    }

    [Space(10)]
    public LightBase[] lights;
    bool canActive;

    public delegate void OnRaidStatusRefreshed(LightStatus status);
    public OnRaidStatusRefreshed onRaidStatusRefreshedCallback;

    void Start()
    {
        AddLightBaseSubscribers();

        CheckCanActiveBase();
        RaidSpawner = GetComponent<RaidSpawner>();

        Oxygen.instance.onOxygenChangedCallback += CheckCanActiveBase;

        // The loop never ends, and lights refresh only while isActive, so an inactive camp's
        // lights keep whatever status they last received.
        StartCoroutine(RefreshLighsCoroutine());
    }

    public void ActiveBase() {
        if (this.isActive || !this.canActive) {
            return;
        }

        this.isActive = true;

        var notification = Notification.instance;
        var newCampMessage = LanguageManager.GetNotification("New camp discovered", 14);
        notification.AddNotification(newCampMessage, notification.Hammer);

        CheckCampQuest();
    }

    void CheckCanActiveBase()
    {
        Oxygen oxygen = Oxygen.instance;
        float playerY = transform.position.y;
        float lavaLevel = oxygen.oxygenLevels[oxygen.currentLevel].height;

        // The same strict height test as the camp switch, using this object's own position.
        if (playerY > lavaLevel)
        {
            this.canActive = true;
        }
        else
        {
            this.canActive = false;
        }
    }

    void CheckCampQuest()
    {
        var currentSubquest = QuestCheck.GetCurrentSubquest();
        if (currentSubquest == null) {
            return;
        }

        if (currentSubquest.GetType() != typeof(SubquestCamp))
        {
            return;
        }

        var hasBase = ((SubquestCamp)currentSubquest).base_id == baseID
            ? true : false;

        if (hasBase)
        {
            QuestCheck.SetSubquestDone();
        }
    }

    void AddLightBaseSubscribers()
    {
        foreach (LightBase lightBase in this.lights)
        {
            lightBase.Subscribe(this);
        }
    }

    IEnumerator RefreshLighsCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            if (this.isActive)
            {
                RefreshLights();
            }
        }
    }

    LightStatus GetRaidStatus()
    {
        // Example: with a target of 900 and 750 spent inside, 150 remain, which is within 180, so
        // the status is Soon. The cast truncates, so 180.9 becomes 180 and already counts as Soon.
        var timeLeft = this.TargetAttackTime - this.TimeInsideBase;
        var timeLeftInt = (int)timeLeft;

        var targetValueHigh = 3 * 60; // 3 minutes

        // A spawning raid reports Attack no matter how much time remains.
        if (this.RaidSpawner.IsSpawning)
        {
            return LightStatus.Attack;
        }
        else if (timeLeftInt <= targetValueHigh)
        {
            return LightStatus.Soon;
        }

        return LightStatus.Normal;
    }

    private void RefreshLights()
    {
        var status = this.GetRaidStatus();

        // The null check avoids an exception when no light has subscribed.
        if (this.onRaidStatusRefreshedCallback != null)
        {
            this.onRaidStatusRefreshedCallback(status);
        }
    }
    
    /// <summary>
    /// Entries come only through the Add and Remove methods; duplicates aren't checked, and Remove
    /// drops only the first match.
    /// </summary>
    private List<BaseTeleporterInteraction> baseTeleporters = new List<BaseTeleporterInteraction>();
    public void AddBaseTeleporter(BaseTeleporterInteraction baseTeleporter)
    {
        this.baseTeleporters.Add(baseTeleporter);
    }

    public void RemoveBaseTeleporter(BaseTeleporterInteraction baseTeleporter)
    {
        this.baseTeleporters.Remove(baseTeleporter);
    }

    private BaseTeleporterInteraction GetActiveTeleportert()
    {
        foreach (BaseTeleporterInteraction teleport in baseTeleporters)
        {
            if (teleport.IsActive)
            {
                return teleport;
            }
        }

        return null;
    }

    List<RepellerInteraction> repellersInteraction = new List<RepellerInteraction>();
    public void AddRepeller(RepellerInteraction repellerInteraction) {
        repellersInteraction.Add(repellerInteraction);
    }

    public void RemoveRepeller(RepellerInteraction repellerInteraction) {
        repellersInteraction.Remove(repellerInteraction);
    }

    private bool CheckActiveReppelers() {
        foreach (RepellerInteraction repellerInteraction in repellersInteraction)
        {
            if (repellerInteraction.IsActive)
            {
                return true;
            }
        }

        return false;
    }

    public void Load(BuildingBaseData data)
    {
        // The backing field is set directly to skip the setter, so loading a true flag doesn't
        // show the notification again. TimeInsideBase goes through its setter, so a saved value at
        // or above the target triggers the raid reset right away.
        this._showAttackNotification = data.showNotification;
        this.TimeInsideBase = data.timeInsideBase;
    }

    private void OnEnable() {
        // Registering here puts the base in the shared container that FindBase iterates; OnDestroy
        // removes it and unsubscribes from oxygen changes.
        SaveSystemRefContainer.instance.AddToContainer(this);
    }

    private void OnDestroy() {
        SaveSystemRefContainer.instance.RemoveFromContainer(this);
        Oxygen.instance.onOxygenChangedCallback -= CheckCanActiveBase;
    }

    public bool IsItemInsideBase(Vector3 itemPosition) {
        var distance = Vector3.Distance(this.transform.position, itemPosition);
        // The 10-unit margin widens the reach: with radius 20, items up to 30 units from the
        // base's position count as inside, boundary included.
        var correspond = this.radius + 10f;

        return distance <= correspond;
    }
}
