/*
 * Enemy hitbox that, on touching a collider on layer 11 while canHit is set, clears canHit, plays
 * a random hit sound through the AudioSource on the agentFight object, and subtracts
 * agentFight.damage from that collider's PlayerStats health if it has one. AddParticle can spawn a
 * random hit effect at the hitbox centre.
 */
using UnityEngine;

public class AgentHit : MonoBehaviour
{
    [HideInInspector]
    public AgentFight agentFight;
    Collider hitbox;

    [HideInInspector]
    public bool canHit;

    private void Start()
    {
        hitbox = GetComponent<Collider>();
    }

    private void PlayHitSound()
    {
        int audioClipsCount = agentFight.HitSounds.Length;

        // Nothing plays when the clip array is empty or there is no AudioSource; the integer
        // Random.Range excludes its upper bound, so the index stays valid.
        if (agentFight.GetComponent<AudioSource>() != null && audioClipsCount > 0)
        {
            int index = Random.Range(0, audioClipsCount);
            AudioClip HitSound = agentFight.HitSounds[index];

            agentFight.GetComponent<AudioSource>().PlayOneShot(HitSound, 0.5f);
        }
    }

    private void AddParticle()
    {
        int particlesCount = agentFight.HitParticles.Length;

        if (particlesCount > 0)
        {
            int index = Random.Range(0, particlesCount);
            GameObject particle = Instantiate(agentFight.HitParticles[index]);
            // The effect appears at the centre of the hitbox bounds, cached in Start.
            particle.transform.position = hitbox.bounds.center;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11 && agentFight != null && canHit)
        {
            // Cleared first, so further contacts do nothing until canHit is set true again.
            canHit = false;

            PlayHitSound();

            PlayerStats player = other.GetComponent<PlayerStats>();

            if (player != null)
            {
                player.currentHealth -= agentFight.damage;
            }
        }
    }
}
