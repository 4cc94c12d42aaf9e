using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Enemy of a base raid: it drives to the base its RaidSpawner belongs to, and chases and attacks
/// the player once it sees him.
/// </summary>
public class RaidAgentAI : AgentAI
{
    [HideInInspector]
    public RaidSpawner raidSpawner;

    private Animator animator;
    private NavMeshAgent agent;
    private Transform player;

    private Vector3 lastPlayerPosition = Vector3.zero;

    void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        player = PlayerController.instance.transform;

        CreateViewTrigger();
    }

    private void Update()
    {
        // Same order as the wheel agents: the obstacle is known before the attack check.
        CheckBeforeAttack();

        Move();

        AttackPlayer();

        animator.SetBool("move", !attacking && agent.remainingDistance > agent.radius);
    }

    /// <summary>
    /// Chasing follows the player when he moves; otherwise the agent heads for the base.
    /// </summary>
    private void Move()
    {
        if (attacking)
        {
            return;
        }

        agent.isStopped = false;

        if (!chasePlayer)
        {
            agent.SetDestination(raidSpawner.transform.position);
            lastPlayerPosition = Vector3.zero;
            return;
        }

        if (Compare.Vector(player.position, lastPlayerPosition))
        {
            return;
        }

        agent.SetDestination(player.position);
        lastPlayerPosition = player.position;
    }

    /// <summary>
    /// Starts attacking within startAttackDistance and stops beyond endAttackDistance, and only
    /// with a clear line to the player.
    /// </summary>
    private void AttackPlayer()
    {
        float distance = Vector3.Distance(transform.position, player.position);

        if (chasePlayer && distance < startAttackDistance && !hasObstacle)
        {
            animator.SetBool("fight", true);
            attacking = true;
        }
        else if (!chasePlayer || distance > endAttackDistance || hasObstacle)
        {
            animator.SetBool("fight", false);
            attacking = false;
        }
    }

    /// <summary>
    /// The line is clear when the first thing a thin sphere cast from the muzzle to the player
    /// meets within endAttackDistance is the player (layer 11).
    /// </summary>
    private void CheckBeforeAttack()
    {
        if (!chasePlayer)
        {
            return;
        }

        Vector3 start = shotPosition.position;
        Vector3 target = player.position;
        target.y = start.y;

        var ray = new Ray(start, target - start);

        if (Physics.SphereCast(ray, 0.1f, out RaycastHit hit, endAttackDistance, viewMask))
        {
            if (hit.transform.gameObject.layer == 11)
            {
                hasObstacle = false;

                return;
            }
        }

        hasObstacle = true;
    }

    /// <summary>
    /// Child trigger sphere of radius viewRadius on layer 16, through which ViewTrigger reports
    /// to this agent.
    /// </summary>
    private void CreateViewTrigger()
    {
        var trigger = new GameObject("ViewTrigger");
        trigger.transform.SetParent(transform, false);
        trigger.AddComponent<SphereCollider>().radius = viewRadius;
        trigger.GetComponent<SphereCollider>().isTrigger = true;
        trigger.layer = 16;
        trigger.AddComponent<ViewTrigger>().agent = this;
    }
}
