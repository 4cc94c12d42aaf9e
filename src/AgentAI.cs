using UnityEngine;

/// <summary>
/// Base of the enemy agents: the chase and attack state, the distances and masks the agents
/// read, and the muzzle. An agent chasing the player is listed in SpawnerManager.chasingEnemies
/// until it stops chasing, is disabled or is destroyed.
/// </summary>
public abstract class AgentAI : MonoBehaviour
{
    [Header("Attack")]
    public float startAttackDistance = 8f;
    public float endAttackDistance = 12f;
    public Transform shotPosition;

    [Header("View")]
    public float viewRadius = 15f;
    public float ignoreRadius = 25f;
    public LayerMask viewMask;

    [HideInInspector]
    public bool attacking;
    [HideInInspector]
    public bool hasObstacle;

    private bool _chasePlayer;

    public bool chasePlayer
    {
        get { return _chasePlayer; }
        set
        {
            _chasePlayer = value;

            if (_chasePlayer)
            {
                if (!SpawnerManager.instance.chasingEnemies.Contains(gameObject))
                {
                    SpawnerManager.instance.chasingEnemies.Add(gameObject);
                }
            }
            else
            {
                SpawnerManager.instance.chasingEnemies.Remove(gameObject);
            }
        }
    }

    private void OnDisable()
    {
        SpawnerManager.instance.chasingEnemies.Remove(gameObject);
    }

    private void OnDestroy()
    {
        SpawnerManager.instance.chasingEnemies.Remove(gameObject);
    }
}
