/*
 * Shows in buttonText the name of the element bound to the action named buttonName for Rewired
 * player 0. The binding is looked up in the map of controllerType with controller id 0 and the
 * "Default" category and layout. Start resolves the action first, then writes the label, and
 * rewrites it whenever RemapManager raises onKeyRefreshChanged.
 */
using System.Collections.Generic;
using UnityEngine;
using Rewired;
using Rewired.Data.Mapping;
using TMPro;

public class ReadButtonKey : MonoBehaviour
{
    private const string category = "Default";
    private const string layout = "Default";

    [Header("Settings")]
    [SerializeField]
    private TextMeshProUGUI buttonText;
    [SerializeField]
    private AxisRange axisRange = AxisRange.Positive;
    [SerializeField]
    private ControllerType controllerType;
    [SerializeField]
    private bool alternative;
    [SerializeField]
    private string buttonName;
    private InputAction currentInputAction;
    private Player player { get { return ReInput.players.GetPlayer(0); } }

    void Start()
    {
        // Must run first: SetButtonName returns early while currentInputAction is null, so an
        // unknown action name leaves the label untouched.
        GetInputAction();
        SetButtonName();

        RemapManager.instance.onKeyRefreshChanged += SetButtonName;
    }

    private void GetInputAction()
    {
        currentInputAction = ReInput.mapping.GetAction(buttonName);
        
        if(currentInputAction == null)
        {
            Debug.Log("Error: " + buttonName + " not found!");
        }
    }

    private void SetButtonName()
    {
        if (currentInputAction == null)
            return;

        // This local hides the buttonName field, which is read only when the action is resolved.
        string buttonName = string.Empty;
        ControllerMap controllerMap = GetControllerMap();
        ActionElementMap actionElementMap = controllerMap != null ? GetActionElementMap(controllerMap) : null;
        buttonName = actionElementMap != null ? actionElementMap.elementIdentifierName : string.Empty;

        // "None", an empty name, no binding or no map of the controller type are shown as "-".
        if (buttonName == "None" || string.IsNullOrEmpty(buttonName))
        {
            buttonName = "-";
        }

        buttonText.text = buttonName;
    }

    private ActionElementMap GetActionElementMap(ControllerMap controllerMap)
    {
        List<ActionElementMap> _markedMaps = new List<ActionElementMap>();

        foreach (ActionElementMap actionElementMap in controllerMap.ElementMapsWithAction(currentInputAction.id))
        {
            if(actionElementMap.ShowInField(axisRange))
            {
                _markedMaps.Add(actionElementMap);
            }
        }

        // Only maps shown for axisRange count. With alternative set, the second match is picked,
        // otherwise the first. With alternative set and just one match, the result is null and the
        // label becomes "-".
        if(_markedMaps.Count > 1 && alternative)
        {
            return _markedMaps[1];
        }
        else if(_markedMaps.Count > 0 && !alternative)
        {
            return _markedMaps[0];
        }

        return null;
    }

    private ControllerMap GetControllerMap()
    {
        return player.controllers.maps.GetMap(controllerType, 0, category, layout);
    }


}
