/*
 * StartEffect plays the assigned particle system together with the steam clip through the
 * AudioSource that Start caches.
 */
using UnityEngine;

public class ParticleTrigger : MonoBehaviour
{
    private AudioSource audioSource;

    public ParticleSystem particle;
    public AudioClip steamSound;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void StartEffect()
    {
        particle.Play();

        audioSource.PlayOneShot(steamSound);
    }
}
