/*
 * Handles enemy particle shots hitting the shield. A coin flip decides whether a quarter of the
 * damage, reduced by armor, gets through to health, and a popup above the player shows either the
 * damage or a blocked message.
 */
using UnityEngine;

public class PlayerShield : MonoBehaviour
{
    PlayerStats stats;
    void Start()
    {
        stats = PlayerStats.instance;
    }

    void OnParticleCollision(GameObject other)
    {
        AttackInfo attackInfo = other.GetComponent<AttackInfo>();
        // The roll happens before the checks. A value above 0.5, about half of all shots, lets
        // damage through.
        bool hit = UnityEngine.Random.value > 0.5f;

        if (attackInfo == null)
        {
            return;
        }

        if (!attackInfo.enemyShot)
        {
            return;
        }

        if (hit)
        {
            // For example, defense 40 gives 0.6, so damage 100 becomes (int)(100 × 0.25 × 0.6) =
            // 15, and the cast truncates.
            float defenseMultiplier = 1 - (PlayerArmor.instance.defense / 100f);
            int damageValue = (int)(attackInfo.damage * 0.25f * defenseMultiplier);
            stats.currentHealth -= damageValue;
            Vector3 pos = PlayerController.instance.transform.position;
            pos.y += 2.2f;
            PopUpManager.instance.AddNotification(pos, damageValue);
        }
        else
        {
            Vector3 pos = PlayerController.instance.transform.position;
            pos.y += 2.2f;
            var message = LanguageManager.GetNotification("Blocked!", 34);
            PopUpManager.instance.AddNotification(pos, message);
        }
    }
}
