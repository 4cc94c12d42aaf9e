/*
 * A step for which SetNewQuest enables the GiveQuestItem interaction whose id equals this step's
 * id.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Give")]
public class SubquestGive : Subquest
{
    [Space(10)]
    public Item item;
    public int id;
}
