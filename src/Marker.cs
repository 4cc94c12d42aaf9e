/*
 * A ScriptableObject asset that stores a name, a world position, and Euler angles exposed as a
 * quaternion.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Marker", menuName = "Map/Marker")]
public class Marker : ScriptableObject
{
    public string name;
    public Vector3 worldPosition;
    public Vector3 rotation;

    // COMPUTED FIELDS
    public Quaternion GetRotation => Quaternion.Euler(rotation);
}
