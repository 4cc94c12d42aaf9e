/*
 * A step for which SetNewQuest enables the GiveQuestItem interaction whose id equals placeID.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Place")]
public class SubquestPlace : Subquest
{
    [Space(10)]
    public int placeID;
}
