/*
 * Plays one clip once, on demand, through the assigned audio source.
 */
using UnityEngine;

public class PlaySoundEvent : MonoBehaviour
{
    public AudioSource audioSource;
    public AudioClip sound;

    public void PlaySound()
    {
        audioSource.PlayOneShot(sound);
    }
}
