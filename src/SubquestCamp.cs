/*
 * A step that SetNewQuest completes at once if the BuildingBase with base_id is already active.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Camp")]
public class SubquestCamp : Subquest
{
    [Space(10)]
    public int base_id;
}
