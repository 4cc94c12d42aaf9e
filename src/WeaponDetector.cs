/*
 * Turns a weapon collision into one enemy hit: while FightMode.canHit is set, the first contact
 * with a layer 10 object clears the flag and passes the contact point and the equipped weapon's
 * damage to that object's HitDetector.
 */
using UnityEngine;

public class WeaponDetector : MonoBehaviour
{
    private FightMode fightMode;
    private EquipItem playerEquipment;


    private void Start()
    {
        fightMode = FightMode.instance;
        playerEquipment = EquipItem.instance;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (fightMode == null)
        {
            return;
        }

        if (fightMode.canHit && collision.gameObject.layer == 10)
        {
            // Cleared before the HitDetector check, so touching a layer 10 object without one
            // still uses up the swing.
            fightMode.canHit = false;

            HitDetector hitDetector = collision.gameObject.GetComponent<HitDetector>();

            if(hitDetector == null)
            {
                return;
            }

            hitDetector.HitCollision(collision.contacts[0].point, GetDamage());
        }
    }

    private int GetDamage()
    {
        return ((Weapon)playerEquipment.currentItem).damage;
    }
}
