/*
 * Moves a character that a NavMeshAgent plans for but animator root motion carries. Each frame the
 * agent's planned next position becomes a smoothed local velocity for the animator, and
 * OnAnimatorMove writes the result to the transform. While chasePlayer is set, Update points the
 * agent at the player; otherwise SetPatrolTarget supplies destinations and clears hasTarget until
 * less than 0.8 of path remains.
 */
using UnityEngine;
using UnityEngine.AI;

public class AgentController : AgentAI
{
    public float maxPlayerDistance = 1;

    public bool hasTarget;
    public GameObject currentTraget;

    private Vector2 smoothPosition = Vector2.zero;
    private Vector2 velocity = Vector2.zero;
    Animator animator;
    NavMeshAgent agent;
    AgentFight agentFight;

    void Start()
    {
        animator = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        agentFight = GetComponent<AgentFight>();

        // The agent only plans here, and OnAnimatorMove positions the transform.
        agent.updatePosition = false;

        CreateViewTrigger();
    }

    void Update()
    {
        Movement();

        if (chasePlayer)
        {
            agent.SetDestination(PlayerController.instance.transform.position);
        }
    }

    private void Movement()
    {
        Vector3 worldDeltaPosition = agent.nextPosition - transform.position;

        // Projects the world offset onto the body's right and forward axes, giving a local
        // sideways/forward delta.
        float dx = Vector3.Dot(transform.right, worldDeltaPosition);
        float dy = Vector3.Dot(transform.forward, worldDeltaPosition);

        Vector2 deltaPosition = new Vector2(dx, dy);

        // The blend weight reaches 1 at frames of 0.15 s or longer; at 60 fps it is about 0.11.
        float smooth = Mathf.Min(1.0f, Time.deltaTime / 0.15f);
        smoothPosition = Vector2.Lerp(smoothPosition, deltaPosition, smooth);

        if (Time.deltaTime > 1e-5f)
        {
            velocity = smoothPosition / Time.deltaTime;
        }

        bool playerClose = Vector3.Distance(
            PlayerController.instance.transform.position,
            transform.position
            ) >= maxPlayerDistance;

        // CanMove needs a smoothed speed above 0.5, more than radius plus stopping distance left,
        // and the player at least maxPlayerDistance away.
        bool shouldMove = velocity.magnitude > 0.5f && 
            agent.remainingDistance > agent.radius + agent.stoppingDistance && playerClose;


        float speedPercent = velocity.magnitude / agent.speed;

        animator.SetBool("CanMove", shouldMove);
        animator.SetFloat("Speed", speedPercent);

        // When the agent drifts more than one radius from the body, this pulls it back so 10% of
        // the gap closes.
        if (worldDeltaPosition.magnitude > agent.radius)
        {
            agent.nextPosition = transform.position + 0.9f * worldDeltaPosition;
        }

        if (agent.remainingDistance < 0.8f && !hasTarget)
        {
            hasTarget = true;
        }
    }

    public void SetPatrolTarget(Vector3 position)
    {
        if (chasePlayer)
        {
            return;
        }

        agent.destination = position;
        hasTarget = false;
    }

    private void OnAnimatorMove()
    {
        Vector3 position = animator.rootPosition;
        // Takes height from the agent so the body follows the navmesh surface.
        position.y = agent.nextPosition.y;
        transform.position = position;
    }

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
