/*
 * Base fighting component that holds hit effects, hit sounds and damage, with helpers that turn
 * the character and a weapon toward a target.
 */
using UnityEngine;

//! Base class for fighting with player
public class AgentFight : MonoBehaviour
{
    [Space(10)]
    public GameObject[] HitParticles;

    public AudioClip[] HitSounds;

    public int damage = 10;
    public float rotationSpeed = 1f; //! Rotation speed to a target

    public void RotateToObject(Vector3 targetPosition)
    {
        Vector3 direction = targetPosition - transform.position;
        direction.Normalize();
        // Zeroing y after normalizing keeps the turn in the horizontal plane.
        direction.y = 0;
        Quaternion lookRotation = Quaternion.LookRotation(direction);
        // Lerping by deltaTime times rotationSpeed turns a fraction of the remaining angle each
        // frame rather than snapping.
        transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
    }

    public void RotateWeapon(Transform weapon, Vector3 target)
    {
        Vector3 direction = (target - weapon.position).normalized;

        Quaternion lookRotation = Quaternion.LookRotation(direction);
        weapon.rotation = lookRotation;
    }
}
