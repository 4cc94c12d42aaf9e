/*
 * AI for a wheeled enemy whose NavMeshAgent position is copied straight onto the transform in
 * OnAnimatorMove. Each Update turns the agent's step into a smoothed local velocity for the
 * animator, then runs a line-of-sight check, chase re-targeting, the attack state, the outline
 * toggle and the hide-when-idle check, in that order. AttackPlayer reads the hasObstacle value
 * computed earlier in the same frame. Through IAgent the owning Spawner assigns itself and sets
 * patrol targets.
 */
using UnityEngine;
using UnityEngine.AI;

public class WheelAgentAI : AgentAI, IAgent
{
    private Vector2 smoothDeltaPosition = Vector2.zero;
    private Vector2 velocity = Vector2.zero;
    private Animator animator;
    private NavMeshAgent agent;

    private Vector3 lastPlayerPositon = Vector3.zero;
    private Transform player;
    private Outline outline;

    private float speedSmoothTime = 0.3f;

    private Spawner _currentSpawner;

    public Spawner currentSpawner { get => _currentSpawner; set => _currentSpawner = value; }

    void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agent.updatePosition = false;
        player = PlayerController.instance.transform;
        outline = GetComponent<Outline>();

        CreateViewTrigger();
    }

    private void Update()
    {
        Vector3 worldDeltaPosition = agent.nextPosition - transform.position;
        float dx = Vector3.Dot(transform.right, worldDeltaPosition);
        float dy = Vector3.Dot(transform.forward, worldDeltaPosition);
        Vector2 deltaPosition = new Vector2(dx, dy);

        // At 30 fps the blend weight is about 0.22; it caps at 1 for frames of 0.15 s or longer.
        float smooth = Mathf.Min(1.0f, Time.deltaTime / 0.15f);
        smoothDeltaPosition = Vector2.Lerp(smoothDeltaPosition, deltaPosition, smooth);

        if (Time.deltaTime > 1e-5f)
        {
            velocity = smoothDeltaPosition / Time.deltaTime;
        }

        // Only the agent radius is checked here, not the stopping distance.
        bool shouldMove = velocity.magnitude > 0.5f && agent.remainingDistance > agent.radius;

        animator.SetBool("move", shouldMove);
        // Damping by speedSmoothTime eases the blend parameters toward their targets over roughly
        // 0.3 s.
        animator.SetFloat("velx", velocity.x, speedSmoothTime, Time.deltaTime);
        animator.SetFloat("vely", velocity.y, speedSmoothTime, Time.deltaTime);

        CheckBeforeAttack();

        ChasePlayer();

        AttackPlayer();

        SetOutline();

        Unactive();
    }

    private void OnAnimatorMove()
    {
        // The animation does not move this body; the agent's planned position is used as is.
        transform.position = agent.nextPosition;
    }

    private void Unactive()
    {
        if (currentSpawner == null)
        {
            return;
        }

        // The enemy hides only when idle and the spawner's trigger is empty, so a chasing enemy
        // keeps pursuing out of range.
        if (!chasePlayer && !attacking && !currentSpawner.isActive)
        {
            currentSpawner.UnactiveEnemy();
        }
    }

    private void SetOutline()
    {
        if (outline != null && chasePlayer)
        {
            outline.enabled = true;
        } else if (outline != null && !chasePlayer) {
            outline.enabled = false;
        }
    }

    private void ChasePlayer()
    {
        if (!chasePlayer || attacking)
        {
            return;
        }

        // Re-paths only when Compare.Vector reports that the player position differs from the last
        // one used.
        if (Compare.Vector(player.position, lastPlayerPositon))
        {
            return;
        }

        agent.destination = GetDestinationArea();

        lastPlayerPositon = player.position; 
    }

    private void AttackPlayer()
    {
        float distance = PlayerDistance();

        // When neither condition holds, as between the two distances with a clear line, attacking
        // keeps its previous value.
        if (distance < startAttackDistance && !hasObstacle)
        {
            animator.SetBool("fight", true);
            attacking = true;
        } 
        else if (distance > endAttackDistance || hasObstacle)
        {
            animator.SetBool("fight", false);
            attacking = false;
        }
    }

    public void SetPatrolTarget(Vector3 target)
    {
        if (chasePlayer)
        {
            return;
        }

        agent.destination = target;
    }

    private void CheckBeforeAttack()
    {
        if (!chasePlayer)
        {
            return;
        }

        var shotPosition = this.shotPosition.position;
        var playerPosition = PlayerController.instance.transform.position;
        // Moves the target to the shot origin's height so the cast runs horizontally.
        playerPosition.y = shotPosition.y;

        var direction = playerPosition - shotPosition;
        var ray = new Ray(shotPosition, direction);

        Debug.DrawRay(shotPosition, direction.normalized * endAttackDistance);

        // Casts a sphere of radius 0.1 up to endAttackDistance against viewMask. The line counts
        // as clear only if the first hit is on layer 11; a miss or any other hit sets hasObstacle.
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

    private Vector3 GetDestinationArea()
    {
        // Snaps the player position to the nearest navmesh point within 4 units in any area (-1),
        // and falls back to the raw position.
        if (NavMesh.SamplePosition(player.position, out NavMeshHit hit, 4, -1))
        {
            return hit.position;
        }

        return player.position;
    }

    private void CreateViewTrigger()
    {
        var trigger = new GameObject("ViewTrigger");
        trigger.transform.SetParent(transform, false);
        // This view trigger is sized by ignoreRadius, whereas AgentController uses viewRadius.
        trigger.AddComponent<SphereCollider>().radius = ignoreRadius;
        trigger.GetComponent<SphereCollider>().isTrigger = true;
        trigger.layer = 16;
        trigger.AddComponent<ViewTrigger>().agent = this;
    }

    private float PlayerDistance()
    {
        return Vector3.Distance(transform.position, player.position);
    }
}
