/*
 * Shows and edits one input binding for player 0 on a remapping menu. On Start it looks up the
 * action named by buttonName and writes the bound element's name into buttonText. It then
 * subscribes SetButtonName to RemapManager's refresh event, so the label is rewritten after each
 * change. A click finds the controller map for controllerType, picks the first or second element
 * mapped to the action, and hands map, action, axis range and element id to RemapManager.RemapKey.
 * Pointer enter and exit swap the Image colour.
 */
using UnityEngine;
using Rewired;
using UnityEngine.EventSystems;
using TMPro;

public class ButtonRemap : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Category and layout names passed to GetMap when looking up the controller map.
    /// </summary>
    private const string category = "Default";
    private const string layout = "Default";

    [Header("Button Settings")]
    public ControllerType controllerType;
    public AxisRange axisRange;
    /// <summary>
    /// When true the button shows and remaps the second matching element instead of the first.
    /// </summary>
    public bool alternative = false;
    public string buttonName;
    public TextMeshProUGUI buttonText;

    [Header("Color Settings")]
    public Color colorNormal = Color.white;
    public Color colorSelected = Color.white;

    private InputAction currentInputAction = null;

    /// <summary>
    /// Looked up on every access and always player id 0.
    /// </summary>
    private Player player { get { return ReInput.players.GetPlayer(0); } }

    private void OnEnable()
    {
        SetColor(colorNormal);
    }

    private void Start()
    {
        GetInputAction();
        SetButtonName();
        // Subscribed after the first SetButtonName, so the label is filled at once and again on
        // every refresh event.
        RemapManager.instance.onKeyRefreshChanged += SetButtonName;
    }

    private void GetInputAction()
    {
        currentInputAction = ReInput.mapping.GetAction(buttonName);

        // A failed lookup leaves currentInputAction null, and SetButtonName then returns early,
        // leaving the label as authored.
        if (currentInputAction == null)
        {
            Debug.Log("Error: " + buttonName + " not found!");
        }
    }

    private void SetButtonName()
    {
        if (currentInputAction == null)
        {
            return;
        }

        string actionName = string.Empty;

        ControllerMap controllerMap = GetControllerMap();
        // With no map for this controller type, the element lookup is skipped and the label
        // becomes a dash.
        ActionElementMap actionMap = controllerMap != null ? GetActionElementMap(controllerMap) : null;

        actionName = actionMap != null ? actionMap.elementIdentifierName : string.Empty;

        // Unbound or "None" elements, and a controller type with no map, display as a dash.
        if (actionName == "None" || string.IsNullOrEmpty(actionName))
        {
            actionName = "-";
        }

        buttonText.text = actionName;
    }

    private ActionElementMap GetActionElementMap(ControllerMap controllerMap)
    {
        var elementMap = controllerMap.ElementMapsWithAction(currentInputAction.id);

        System.Collections.Generic.List<ActionElementMap> actionElementList = new System.Collections.Generic.List<ActionElementMap>();

        foreach (var actionElement in elementMap)
        {
            // Only elements that ShowInField accepts for this axisRange count, and their order
            // decides which one is primary and which is alternative.
            if (actionElement.ShowInField(axisRange))
            {
                actionElementList.Add(actionElement);
            }
        }

        // Example: with two matches and alternative true, index 1 is returned. With one match and
        // alternative true, null is returned and the label shows "-". With no matches, null is
        // returned either way.
        if (actionElementList.Count > 1 && alternative)
        {
            return actionElementList[1];
        }
        else if (actionElementList.Count > 0 && !alternative)
        {
            return actionElementList[0];
        }

        return null;
    }

    private int GetActionElementMapID(ControllerMap controllerMap)
    {
        var elementMap = controllerMap.ElementMapsWithAction(currentInputAction.id);

        System.Collections.Generic.List<ActionElementMap> actionElementList = new System.Collections.Generic.List<ActionElementMap>();

        foreach (var actionElement in elementMap)
        {
            if (actionElement.ShowInField(axisRange))
            {
                actionElementList.Add(actionElement);
            }
        }

        if (actionElementList.Count > 1 && alternative)
        {
            return actionElementList[1].id;
        }
        else if (actionElementList.Count > 0 && !alternative)
        {
            return actionElementList[0].id;
        }

        // -1 when no element is chosen, and it is passed unchanged to RemapKey from
        // OnPointerClick.
        return -1;
    }

    private ControllerMap GetControllerMap()
    {
        // Controller id 0 of this type, in the "Default" layout and category.
        return player.controllers.maps.GetMap(controllerType, 0, layout, category);
    }

    private void SetColor(Color color)
    {
        // The colour changes only when an Image sits on the same GameObject.
        if (gameObject.HasComponent<UnityEngine.UI.Image>())
        {
            GetComponent<UnityEngine.UI.Image>().color = color;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        var controllerMap = GetControllerMap();
        // No map for this controller type: the click does nothing.
        if (controllerMap == null) return;
        var actionElementMapID = GetActionElementMapID(controllerMap);

        RemapManager.instance.RemapKey(controllerMap, currentInputAction, axisRange, actionElementMapID);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        SetColor(colorSelected);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        SetColor(colorNormal);
    }
}
