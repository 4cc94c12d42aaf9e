/*
 * Asset that only stores data: per-hand target position and rotation as Vector3 values, position
 * and rotation weights, whether each hand closes, an item position and rotation offset, and a flag
 * for locking arm animation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New IK settings", menuName = "IK/IKsettings")]
public class IKsettings : ScriptableObject
{
    [Header("Right Hand Settings")]
    public bool useRightHand;
    public Vector3 rightHandPosition;
    public Vector3 rightHandRotation;
    public bool closeRightHand;
    public float rightPositionWeight = 0;
    public float rightRotationWeight = 0;

    [Header("Left Hand Settings")]
    public bool useLeftHand;
    public Vector3 leftHandPosition;
    public Vector3 leftHandRotation;
    public bool closeLeftHand;
    public float leftPositionWeight = 0;
    public float leftRotationWeight = 0;

    [Header("Item Settings")]
    public Vector3 itemPosition;
    public Vector3 itemRotation;

    [Header("Lock arm Animation")]
    public bool lockArmAnimation;
}
