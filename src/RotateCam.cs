/*
 * Spins this object in place around the world up axis at speed degrees per second.
 */
using UnityEngine;

public class RotateCam : MonoBehaviour
{
    public float speed = 10;
    void Update()
    {
        transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
    }
}
