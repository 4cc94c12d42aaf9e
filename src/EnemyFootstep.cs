/*
 * Plays a random footstep clip from footsteps whenever Step runs and the animator's Speed
 * parameter is at least 0.5, so slow movement makes no footstep sound.
 */
using UnityEngine;

public class EnemyFootstep : MonoBehaviour
{
    public AudioClip[] footsteps;

    private Animator animator;

    private AudioSource audioSource;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
    }

    private void Step()
    {
        if (animator.GetFloat("Speed") >= 0.5f)
        {
            int index = Random.Range(0, footsteps.Length);
            audioSource.PlayOneShot(footsteps[index]);
        }
    }


}
