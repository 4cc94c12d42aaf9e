/*
 * A step that SetNewQuest completes at once if the spawner with bossID is already dead.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Subquest", menuName = "Quest System/Subquests/Kill")]
public class SubquestKill : Subquest
{
    [Space(10)]
    public int bossID;
}
