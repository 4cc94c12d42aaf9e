using UnityEngine;

/// <summary>
/// Base health for enemies; the assignment that takes currentHealth to zero or below triggers Die.
/// </summary>
public class AgentStats : MonoBehaviour
{
    public int maxHealth;
    public GameObject dropItems;

    int _currentHealth;
    public virtual int currentHealth
    {
        get => _currentHealth;
        set
        {
            bool wasAlive = _currentHealth > 0;
            _currentHealth = value;
            // Die runs once, on the assignment that takes health from above zero to zero or below.
            if (wasAlive && _currentHealth <= 0)
            {
                Die();
            }
        }
    }

    public virtual void Awake()
    {
        // Writes the backing field so that filling health on spawn does not go through the setter.
        _currentHealth = maxHealth;
    }

    internal void DropLoot()
    {
        // The collider is turned off and the loot is detached so it stays in the world after this
        // object is destroyed.
        GetComponent<Collider>().enabled = false;
        dropItems.transform.parent = null;
        dropItems.SetActive(true);
    }

    public virtual void Die()
    {
        var pos = transform.position;
        pos.y += 1;
        ObjectPooler.instance.Spawn("CircleDustEffect", pos);
        if (dropItems) DropLoot();
        AchievementsStats.instance.DestroyedRobots++;
        Destroy(gameObject);
    }
}
