/*
 * A step for which SetNewQuest lets the FilterInteraction with machine_id be repaired.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Reapir")]
public class SubquestRepair : Subquest
{
    [Space(10)]
    public int machine_id;
}
