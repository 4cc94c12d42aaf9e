/*
 * Ranged attack for the wheeled enemy. While AgentAI.attacking is set, each frame halts the agent
 * and clears its path, turns toward the player, and fires the shot animation trigger at most once
 * per attackTime seconds. ShotEvent plays the shot particles and sound, and Start copies this
 * component's damage into the particle's AttackInfo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class WheelAgentFight : AgentFight
{
    private Animator animator;
    private NavMeshAgent agent;
    private AgentAI agentAI;

    private AudioSource audioSource;
    [Space(10)]
    public AudioClip shotSound;
    public ParticleSystem shotParticle;

    public float attackTime;

    private bool nextAttack = true;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        agentAI = GetComponent<AgentAI>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        shotParticle.GetComponent<AttackInfo>().damage = damage;
    }

    private void OnEnable()
    {
        // Disabling the object stops coroutines, so nextAttack is reset here; otherwise a cooldown
        // cut short would leave it false forever.
        StopAllCoroutines();

        nextAttack = true;
    }

    void Update()
    {
        if (!agentAI.attacking)
        {
            return;
        }

        StartAttack();
        Shot();
    }

    private void StartAttack()
    {
        agent.isStopped = true;
        // Clearing the path as well as stopping keeps the agent from resuming its old route once
        // attacking ends.
        agent.ResetPath();
        RotateToObject(PlayerController.instance.transform.position);
    }

    private void Shot()
    {
        if (nextAttack)
        {
            StartCoroutine(AttackCoroutine());
        }
    }

    IEnumerator AttackCoroutine()
    {
        // Cleared before the wait, so Shot starts no second coroutine until attackTime has passed.
        nextAttack = false;

        animator.SetTrigger("shot");

        yield return new WaitForSeconds(attackTime);

        nextAttack = true;
    }

    private void ShotEvent()
    {
        shotParticle.Play();

        audioSource.PlayOneShot(shotSound, 0.25f);
    }
}
