using UnityEngine;

/// <summary>
/// Damage carried by a shot; enemyShot marks a shot fired by an enemy, which hurts only the
/// player.
/// </summary>
public class AttackInfo : MonoBehaviour
{
    public int damage;
    public bool enemyShot;
}
