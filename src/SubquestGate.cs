/*
 * A step that SetNewQuest completes at once if the gate with gateID is already active.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Gate")]
public class SubquestGate : Subquest
{
    [Space(10)]
    public int gateID;
}
