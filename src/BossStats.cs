/*
 * Boss health that reports every change to BossManager as a health fraction and hands death to
 * BossAI instead of destroying itself.
 */
using UnityEngine;
using BossController;

public class BossStats : AgentStats
{
    /// <summary>
    /// The float casts keep the fraction fractional: 150 of 600 gives 0.25, not 0.
    /// </summary>
    public override int currentHealth { get => base.currentHealth; set { base.currentHealth = value; BossManager.instance.Health = (float)currentHealth / (float)maxHealth; } }

    public override void Awake()
    {
        base.Awake();
    }


    private void OnEnable()
    {
        BossManager.instance.Health = (float)currentHealth / (float)maxHealth;
    }

    public override void Die()
    {
        var pos = transform.position;
        pos.y += 1;
        ObjectPooler.instance.Spawn("CircleDustEffect", pos);
        if (dropItems) DropLoot();
        GetComponent<BossAI>().Kill();
    }


}
