/*
 * A step that puts its day count into DayNightCycle.waitDays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Wait")]
public class SubquestWait : Subquest
{
    [Space(10)]
    public int days;
}
