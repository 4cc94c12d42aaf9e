/*
 * Lets the player rebind a keyboard action through Rewired's InputMapper. RemapKey records the
 * binding being replaced, waits briefly in real time and then starts listening; at that point it
 * disables the UI map category and shows the remap screen with a countdown. When a key is
 * captured, OnInputMapped stops the countdown and the mapper and removes the old binding if the
 * new one landed in another map. OnStopped runs when the mapper stops; it hides the screen and
 * turns the UI maps back on. Listeners of onKeyRefreshChanged are notified after every change.
 */
using Rewired;
using System.Collections;
using TMPro;
using UnityEngine;

public class RemapManager : MonoBehaviour
{
    public delegate void OnKeyRefresh();

    public GameObject remapScreen;
    public TextMeshProUGUI counter;

    /// <summary>
    /// The binding being replaced. Its map is null when the given map does not hold that element
    /// id, and in that case nothing is deleted after mapping.
    /// </summary>
    private TargetMapping _replaceTargetMapping;

    public static RemapManager instance;
    public OnKeyRefresh onKeyRefreshChanged;

    const string uiCategory = "UI";

    private void Awake()
    {
        instance = this;
    }
    private Player player
    {
        get
        {
            // Looks up player 0 on each access.
            return ReInput.players.GetPlayer(0);
        }
    }

    InputMapper inputMapper_keyboard = new InputMapper();

    private void OnEnable()
    {
        // Listening stops after 5 seconds, the same value the on-screen countdown starts from.
        inputMapper_keyboard.options.timeout = 5;
        inputMapper_keyboard.options.allowButtonsOnFullAxisAssignment = false;

        inputMapper_keyboard.InputMappedEvent += OnInputMapped;
        inputMapper_keyboard.StoppedEvent += OnStopped;

        // The counter is only created here; RemapKey stops it, creates a fresh one and starts it.
        counterCoroutine = StartCounterCoroutine();
    }

    private void OnDisable()
    {
        inputMapper_keyboard.Stop();
        inputMapper_keyboard.RemoveAllEventListeners();

        StopCoroutine(counterCoroutine);
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    public void LoadDefaultMap()
    {
        player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        // The defaults are stored right away, so they persist across sessions.
        ReInput.userDataStore.Save();

        Refresh();
    }

    public void SaveMap() => ReInput.userDataStore.Save();
    public void LoadMap()
    {
        ReInput.userDataStore.Load();
        Refresh();
    }

    public void RemapKey(ControllerMap controllerMap, InputAction inputAction, AxisRange axisRange, int actionElementMapID)
    {
        ControllerMap _targetControllerMap;
        if (controllerMap.ContainsElementMap(actionElementMapID))
        {
            _targetControllerMap = controllerMap;
        }
        else
        {
            _targetControllerMap = null;
        }

        _replaceTargetMapping = new TargetMapping(_targetControllerMap, actionElementMapID);

        StartCoroutine(StartListenKeyCoroutine(controllerMap, inputAction, actionElementMapID, axisRange));
        StopCoroutine(counterCoroutine);
        counterCoroutine = StartCounterCoroutine();
        StartCoroutine(counterCoroutine);
    }

    IEnumerator StartListenKeyCoroutine(ControllerMap controllerMap, InputAction inputAction, int actionElementMapToReplaceId, AxisRange axisRange)
    {
        // The wait uses real time, so it still passes when Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(0.1f);
        inputMapper_keyboard.Start(new InputMapper.Context()
        {
            actionId = inputAction.id,
            controllerMap = controllerMap,
            actionRange = axisRange,
            actionElementMapToReplace = controllerMap.GetElementMap(actionElementMapToReplaceId)
        });
        // UI maps stay off while listening, and OnStopped turns them back on.
        player.controllers.maps.SetMapsEnabled(false, uiCategory);
        remapScreen.SetActive(true);
    }

    IEnumerator counterCoroutine;

    IEnumerator StartCounterCoroutine()
    {
        counter.text = 5.ToString();
        // Shows each value from 5 down to 0 for one real-time second, about six seconds in all.
        for (int i = 5; i >= 0; i--)
        {
            counter.text = i.ToString();
            yield return new WaitForSecondsRealtime(1.0f);
        }
    }


    void OnInputMapped(InputMapper.InputMappedEventData data)
    {
        StopCoroutine(counterCoroutine);

        inputMapper_keyboard.Stop();

        // If the captured key went into a different map than the one being replaced, the old
        // element is deleted there, so the action does not keep two bindings.
        if (_replaceTargetMapping.controllerMap != null && data.actionElementMap.controllerMap != _replaceTargetMapping.controllerMap)
        {
            _replaceTargetMapping.controllerMap.DeleteElementMap(_replaceTargetMapping.actionElementMapId);
        }

        Refresh();
    }

    void OnStopped(InputMapper.StoppedEventData data)
    {
        remapScreen.SetActive(false);
        player.controllers.maps.SetMapsEnabled(true, uiCategory);
    }

    private struct TargetMapping
    {
        public ControllerMap controllerMap;
        public int actionElementMapId;

        public TargetMapping(ControllerMap _controllerMap, int _actionElementMapId)
        {
            controllerMap = _controllerMap;
            actionElementMapId = _actionElementMapId;
        }

    }

    private void Refresh()
    {
        onKeyRefreshChanged?.Invoke();
    }
}
