/*
 * Applies player hits to an enemy's AgentStats health and shows the feedback. A melee hit comes
 * through HitCollision from WeaponDetector: it spawns sparks, plays a sound, pops up the damage
 * number, lowers health and wears down the selected weapon. A particle shot comes through
 * HitShotReceive and gets only the flash, the sound and the damage. While the hit material shows,
 * canChange drops every further hit, giving the target an immune window of colorChangeTime
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AgentStats))]
public class HitDetector : MonoBehaviour
{
    public Material normalMaterial;
    public Material hitMaterial;
    [Space(10)]
    public AudioClip[] hitsSounds;
    public Renderer render;
    public float colorChangeTime = 0.2f;

    private AudioSource audioSource;
    private AgentStats agentStats;

    /// <summary>
    /// False during ChangeColor; a hit arriving then is dropped entirely, not just its flash.
    /// </summary>
    private bool canChange = true;


    private void Start()
    {
        // Hit sounds play on the player's AudioSource, not on one attached to the target.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
        agentStats = GetComponent<AgentStats>();
    }

    public void HitCollision(Vector3 contactPosition, int damage)
    {
        if (canChange)
        {
            StartCoroutine(ChangeColor(colorChangeTime));

            ObjectPooler.instance.Spawn("Sparks", contactPosition);
            PlayRandomSound();
            PopUpDamage(damage);

            // No lower bound is applied, so health can go below zero.
            agentStats.currentHealth -= damage;

            AddWeaponDamage();
        }
    }

    public void HitShotReceive(int damage)
    {
        if (canChange)
        {
            StartCoroutine(ChangeColor(colorChangeTime));

            PlayRandomSound();

            agentStats.currentHealth -= damage;
        }
    }

    private void PopUpDamage(int damage)
    {
        Vector3 position = transform.position;
        // The number appears 1.7 units above the target's pivot.
        position.y += 1.7f;

        PopUpManager.instance.AddNotification(position, damage);
    }

    private void PlayRandomSound()
    {
        // Integer Random.Range excludes the upper bound, so indexes 0 through Length minus 1 can
        // be picked.
        int index = Random.Range(0, hitsSounds.Length);
        audioSource.PlayOneShot(hitsSounds[index]);
    }

    private void AddWeaponDamage()
    {
        PlayerInventoryNavigation _navigation = PlayerInventoryNavigation.instance;
        Inventory _inventory = Inventory.instance;

        int id = _navigation.selectedSlotID;
        Slot slot = ItemManager.GetInventorySlotFromID(id);

        // Base wear is 1, 2 or 3, since the upper bound 4 is excluded.
        int selfDamage = Random.Range(1, 4);

        // An exact type check, so a subclass of Weapon gets no extra wear; for example, base 2
        // plus an extra 1.7 gives 3, because the float is truncated.
        if (slot.inventoryItem.item.GetType() == typeof(Weapon))
        {
            float damage = ((Weapon)slot.inventoryItem.item).CalculateExtraSelfDamage(selfDamage);

            selfDamage += (int)damage;
        }

        // damaged acts as remaining durability here: it drops by the wear, and the weapon breaks
        // at zero or below.
        slot.inventoryItem.damaged -= selfDamage;

        if (slot.inventoryItem.damaged <= 0)
        {
            int newID = 0;

            // A replacement is looked up before the broken slot is cleared, passing the broken
            // slot's ID as the one in use; with none found, fight mode ends.
            if (ItemManager.GetWeaponSlot(ref newID, id))
            {
                _navigation.selectedSlotID = newID;
            }
            else
            {
                FightMode.instance.DisableFightMode();
            }

            ItemManager.ClearSlot(slot);
            // Both callbacks fire so that FightMode.RefreshFightMode and other listeners see the
            // emptied slot and the new selection.
            _inventory.onInventoryChangedCallback.Invoke();
            _navigation.onSlotChangedCallback.Invoke();
        }
        else
        {
            _inventory.onInventoryChangedCallback.Invoke();
        }
    }

    IEnumerator ChangeColor(float time)
    {
        canChange = false;
        render.material = hitMaterial;
        yield return new WaitForSeconds(time);
        render.material = normalMaterial;
        canChange = true;
    }

    private void OnParticleCollision(GameObject other)
    {
        AttackInfo info = other.GetComponent<AttackInfo>();

        if (info != null)
        {
            // Particles whose AttackInfo marks an enemy shot are ignored, and particles without
            // AttackInfo do nothing.
            if (info.enemyShot) return;

            HitShotReceive(info.damage);
        }
    }
}
