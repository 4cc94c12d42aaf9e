/*
 * Turns the player's fight mode on and off from the "FightMode" button of Rewired player 0, and
 * triggers attacks on left click while it is on. Update pushes isActive into the animator, then,
 * while active, checks whether the base layer plays an "Attack"-tagged state to freeze movement,
 * and last polls the toggle. Entering needs a usable fight mode and a weapon somewhere in the slot
 * bar, and switches to that weapon if the selected slot holds none; leaving waits until no attack
 * animation plays. Slot and inventory changes rerun RefreshFightMode, and canHit is the flag
 * WeaponDetector reads and clears to land a single hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class FightMode : MonoBehaviour
{
    public GameObject shield;
    public AudioClip[] startSounds;
    public AudioClip[] swingSounds;

    /// <summary>
    /// Looked up through ReInput on every access rather than cached.
    /// </summary>
    private Player player { get { return ReInput.players.GetPlayer(0); } }

    private Animator animator;
    private AudioSource audioSource;

    private PlayerController playerController;
    private PlayerIK playerIK;
    private PlayerInventoryNavigation inventoryBar;
    private Inventory inventory;
    private InteractionInfo interactionInfo;

    [HideInInspector]
    public bool isActive;
    [HideInInspector]
    public bool canHit;

    /// <summary>
    /// Mirrors whether the animator is in an "Attack"-tagged state; IsAttacking sets it each frame
    /// while active, and DisableFight reads it to put off leaving.
    /// </summary>
    private bool hasAttackAnimation;
    /// <summary>
    /// voiceStart clears it for the length of a start clip, so entering again during that time
    /// plays no second start voice.
    /// </summary>
    private bool playStartSound = true;
    /// <summary>
    /// Gates the swing sound: Attack plays it once, then clears this until EnableFight or
    /// FightReset sets it again.
    /// </summary>
    private bool canAttack;
    /// <summary>
    /// Toggle state of the fight button; it can differ from isActive, because failed entries and
    /// put-off exits write it back.
    /// </summary>
    private bool fightState;

    public static FightMode instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        animator = GetComponent<Animator>();
        // Sounds play on the player controller's AudioSource, not on one attached to this object.
        audioSource = PlayerController.instance.GetComponent<AudioSource>();

        playerController = PlayerController.instance;
        playerIK = PlayerIK.instance;
        inventoryBar = PlayerInventoryNavigation.instance;
        inventory = Inventory.instance;
        interactionInfo = InteractionInfo.instance;

        // Needs these singletons set in their Awake before this Start; after this, switching slot
        // or changing the inventory checks again that the selected item is still a weapon.
        inventoryBar.onSlotChangedCallback += RefreshFightMode;
        inventory.onInventoryChangedCallback += RefreshFightMode;
    }

    private void Update()
    {
        // Written every frame, so the animator flag follows isActive even when DisableFightMode is
        // called from elsewhere.
        animator.SetBool("FightMode", isActive);

        if (isActive)
        {
            IsAttacking();

            // Clicks over slot UI are ignored so that inventory clicks do not start a swing.
            if (Input.GetMouseButtonDown(0) && !interactionInfo.overSlotUI)
            {
                Attack();
            }
        }

        // Polled whether or not fight mode is active, since this is also the way into it.
        StartFight();
    }

    private void IsAttacking()
    {
        // Only layer 0 is checked; while an Attack-tagged state plays, the player cannot move and
        // the controller's attack flag is raised.
        if (animator.GetCurrentAnimatorStateInfo(0).IsTag("Attack"))
        {
            hasAttackAnimation = true;
            playerController.canMove = false;
            playerController.attack = true;
        }
        else
        {
            hasAttackAnimation = false;

            // A dead player is left unable to move when the attack ends.
            if(!PlayerStats.instance.isDead)
                playerController.canMove = true;

            playerController.attack = false;
        }
    }

    private void Attack()
    {
        // The trigger is set on every click, even while canAttack is false; only the swing sound
        // is limited to once.
        animator.SetTrigger("Attack_1");

        if (canAttack)
        {
            PlaySound(0);
        }

        canAttack = false;
    }

    private void EnableFight()
    {
        HasWeapon();

        // On failure fightState goes back to false, so the next press tries to enter again rather
        // than to leave.
        if (!ActiveManager.instance.CanUseFightMode() || !HasWeapon())
        {
            fightState = false;
            return;
        }

        if (!isActive)
        {
            // If the selected slot holds no weapon, the slot found by FindSlotWithWeapon is
            // selected; HasWeapon above has already shown one exists.
            if (!CheckItem())
                SlotWeaponAutoChange();

            shield.SetActive(true);

            // Running and IK are switched off for the fight pose; DisableFight and
            // DisableFightMode switch them back on.
            playerController.canRun = false;
            playerIK.activeIK = false;
            hasAttackAnimation = false;
            isActive = true;
            canAttack = true;

            if (playStartSound)
            {
                int a = Random.Range(0, startSounds.Length);
                // The same clip index is used for the wait and for playback, so playStartSound
                // stays false exactly as long as that clip plays.
                StartCoroutine(voiceStart(startSounds[a]));

                audioSource.PlayOneShot(startSounds[a], 0.5f);
            }
        }
    }

    private void DisableFight()
    {
        // Leaving is refused while an attack animation plays; fightState is then set back to true,
        // so the next press tries to leave again.
        if (isActive && !hasAttackAnimation)
        {
            PlayerInventoryNavigation.instance.canUseSlotBar = true;
            isActive = false;
            canHit = false;

            playerController.canMove = true;
            playerController.canRun = true;
            playerIK.activeIK = true;
            playerController.ResetSpeed();

            // Both attack triggers are cleared so that no pending attack plays after leaving.
            animator.ResetTrigger("Attack_1");
            animator.ResetTrigger("Attack_2");

            shield.SetActive(false);
            playerController.attack = false;
        }
        else
        {
            fightState = true;
        }
    }

    /// <summary>
    /// Opens the hit window that WeaponDetector uses up on its first contact with layer 10.
    /// </summary>
    private void EnableHitbox()
    {
        canHit = true;
    }

    /// <summary>
    /// Clears both attack triggers, closes the hit window and makes the start voice and the swing
    /// sound available again.
    /// </summary>
    private void FightReset()
    {
        animator.ResetTrigger("Attack_1");
        animator.ResetTrigger("Attack_2");

        playStartSound = true;
        canHit = false;
        canAttack = true;
    }

    private void PlaySound(int index)
    {
        // Swing sounds play only in fight mode; index must fall within swingSounds.
        if (!isActive) return;

        AudioClip clip = swingSounds[index];
        audioSource.PlayOneShot(clip, 0.25f);
    }

    private IEnumerator voiceStart(AudioClip clip)
    {
        playStartSound = false;

        yield return new WaitForSeconds(clip.length);

        playStartSound = true;
    }

    /// <summary>
    /// Unlike DisableFight, this leaves at once even during an attack animation and also resets
    /// fightState, so the next press enters again; it is called here on weapon loss and by
    /// HitDetector when a weapon breaks.
    /// </summary>
    public void DisableFightMode()
    {
        if (isActive)
        {
            fightState = false;
            PlayerInventoryNavigation.instance.canUseSlotBar = true;
            isActive = false;
            canHit = false;

            playerController.canMove = true;
            playerController.canRun = true;
            playerIK.activeIK = true;
            playerController.ResetSpeed();

            animator.ResetTrigger("Attack_1");
            animator.ResetTrigger("Attack_2");

            shield.SetActive(false);
            playerController.attack = false;
        }
    }

    private void StartFight()
    {
        if (player.GetButtonDown("FightMode"))
        {
            // A dead player cannot toggle, and fightState keeps its value.
            if (PlayerStats.instance.isDead)
            {
                return;
            }

            // Example: with fightState false, a press makes it true and calls EnableFight; if
            // entry fails, EnableFight puts it back to false.
            fightState = !fightState;

            if (fightState)
            {
                EnableFight();
            }
            else
            {
                DisableFight();
            }
        }
    }


    #region WEAPON ASSIST

    /// <summary>
    /// True if the selected slot holds a Weapon or FindSlotWithWeapon finds one; the found ID is
    /// discarded here.
    /// </summary>
    private bool HasWeapon()
    {
        if (CheckItem())
        {
            return true;
        }
        else
        {
            int id = 0;
            return FindSlotWithWeapon(out id);
        }
    }

    private bool CheckItem()
    {
        return ItemManager.CheckItemType(inventoryBar.selectedSlotID, typeof(Weapon));
    }


    /// <summary>
    /// Passes the selected slot ID to ItemManager.GetWeaponSlot; result is whatever that call
    /// leaves in newID, which starts at 0.
    /// </summary>
    private bool FindSlotWithWeapon(out int result)
    {
        int selectedSlot = inventoryBar.selectedSlotID;
        int newID = 0;

        bool success = ItemManager.GetWeaponSlot(ref newID, selectedSlot);

        result = newID;
        return success;
    }

    /// <summary>
    /// Falls back to leaving fight mode when no weapon slot is found.
    /// </summary>
    private void SlotWeaponAutoChange()
    {
        int ID;

        if (FindSlotWithWeapon(out ID))
        {
            inventoryBar.selectedSlotID = ID;
            playerIK.RefreshItemSettings();
        }
        else
        {
            DisableFightMode();
        }
    }

    /// <summary>
    /// While in fight mode, a weapon that is still selected keeps the fight pose and refreshes IK
    /// item settings; anything else ends fight mode at once.
    /// </summary>
    private void RefreshFightMode()
    {
        if (!isActive)
        {
            return;
        }

        if (CheckItem())
        {
            playerController.canRun = false;
            playerIK.activeIK = false;
            playerIK.RefreshItemSettings();
        }
        else
        {
            DisableFightMode();
        }
    }

    #endregion
}
