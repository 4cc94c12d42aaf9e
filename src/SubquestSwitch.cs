/*
 * A step for which SetNewQuest enables the SwitchInteraction with a matching switch_id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Switch")]
public class SubquestSwitch : Subquest
{
    [Space(10)]
    public int switch_id;
}
