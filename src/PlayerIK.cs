using UnityEngine;

/// <summary>
/// Places the player's hands and the held item from the held item's IKsettings. The hands are
/// posed only while activeIK is on (held tools and weapons outside fight mode); the item offset
/// applies either way.
/// </summary>
public class PlayerIK : MonoBehaviour
{
    [Header("Animator Layers")]
    public int armLayer = 1;

    private bool _activeIK;
    private IKsettings settings;
    private Animator animator;

    public static PlayerIK instance;

    public bool activeIK
    {
        get { return _activeIK; }
        set
        {
            _activeIK = value;
            RefreshItemSettings();
        }
    }

    private void Awake()
    {
        instance = this;
        animator = GetComponent<Animator>();
    }

    /// <summary>
    /// Reads the settings of the item now held; an item without settings, or no item, leaves the
    /// hands to the animation.
    /// </summary>
    public void RefreshItemSettings()
    {
        Item item = EquipItem.instance.currentItem;
        settings = item != null ? item.ikSettings : null;

        bool useSettings = settings != null;

        animator.SetLayerWeight(armLayer, useSettings && _activeIK && settings.lockArmAnimation ? 1f : 0f);
        animator.SetBool("closeRightHand", useSettings && _activeIK && settings.closeRightHand);
        animator.SetBool("closeLeftHand", useSettings && _activeIK && settings.closeLeftHand);

        if (!useSettings)
        {
            return;
        }

        foreach (Transform heldItem in EquipItem.instance.holdParent)
        {
            heldItem.localPosition = settings.itemPosition;
            heldItem.localEulerAngles = settings.itemRotation;
        }
    }

    /// <summary>
    /// Hand positions and rotations are given in the player's own space.
    /// </summary>
    private void OnAnimatorIK(int layerIndex)
    {
        if (!_activeIK || settings == null)
        {
            SetHand(AvatarIKGoal.RightHand, false, Vector3.zero, Vector3.zero, 0f, 0f);
            SetHand(AvatarIKGoal.LeftHand, false, Vector3.zero, Vector3.zero, 0f, 0f);
            return;
        }

        SetHand(AvatarIKGoal.RightHand, settings.useRightHand, settings.rightHandPosition, settings.rightHandRotation,
            settings.rightPositionWeight, settings.rightRotationWeight);
        SetHand(AvatarIKGoal.LeftHand, settings.useLeftHand, settings.leftHandPosition, settings.leftHandRotation,
            settings.leftPositionWeight, settings.leftRotationWeight);
    }

    private void SetHand(AvatarIKGoal hand, bool use, Vector3 position, Vector3 rotation, float positionWeight, float rotationWeight)
    {
        animator.SetIKPositionWeight(hand, use ? positionWeight : 0f);
        animator.SetIKRotationWeight(hand, use ? rotationWeight : 0f);

        if (!use)
        {
            return;
        }

        animator.SetIKPosition(hand, transform.position + transform.rotation * position);
        animator.SetIKRotation(hand, transform.rotation * Quaternion.Euler(rotation));
    }
}
