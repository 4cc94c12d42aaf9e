/*
 * Runs a powered drill that works for fifty seconds when used while idle and supplied with energy.
 * When the time is up it drops one random loot item at each spawn point. The IsWorking setter
 * drives the animator, a timer bar shows progress, and GetEnergy toggles a bolt icon whenever
 * power is missing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DrillInteraction : Interactable, IEnergyUser
{
    [SerializeField] private GameObject boltIcon;
    [Space(10)]
    [SerializeField] private Item[] Loot;
    [SerializeField] private Transform[] spawnLootPoints;
    [SerializeField] private AudioClip soundClip;

    private EnergyUser energy;
    private Animator animator;
    private AudioSource audioSource;
    private bool _isWorking;
    private bool IsWorking
    {
        get { return _isWorking; }
        // Each change fires the Down trigger when work starts and Up when it stops; the
        // null-conditional skips this when there is no Animator.
        set
        {
            _isWorking = value;
            string name = _isWorking ? "Down" : "Up";
            animator?.SetTrigger(name);
        }
    }

    private bool HasEnergy => energy.hasEnergy;
    void Start()
    {
        Initialization();
    }
    private void Initialization()
    {
        energy = GetComponent<EnergyUser>();
        animator = GetComponent<Animator>();
        audioSource = PlayerController.instance.GetComponent<AudioSource>();
    }
    public override void Interaction()
    {
        base.Interaction();
        // A second interaction during work, or without power, starts nothing.
        if (IsWorking == false && HasEnergy == true)
        {
            StartCoroutine(WorkingCoroutine(50));
        }
        EndInteraction();
    }
    public override void EndInteraction()
    {
        base.EndInteraction();
    }
    IEnumerator WorkingCoroutine(float time)
    {
        IsWorking = true;
        PlaySound();

        Vector3 pos = transform.position + new Vector3(0, 1.9f, 0);
        // The timer bar is placed 1.9 units above the drill and is not parented to it.
        GameObject bar = ObjectPooler.instance.SpawnPermanent("TimerBar", pos, Quaternion.identity);
        bar.GetComponent<TimerBar>().time = time;

        yield return new WaitForSeconds(time);
        IsWorking = false;

        SpawnLoot();
    }
    void SpawnLoot()
    {
        foreach (Transform point in spawnLootPoints)
        {
            DropSingleRandom(point.position);
        }
    }

    public void DropSingleRandom(Vector3 position)
    {
        // Integer Random.Range excludes the upper bound, so any Loot entry can be chosen; the
        // amount below likewise ranges from 1 to 4.
        int randItemID = Random.Range(0, Loot.Length);
        Item randomItem = Loot[randItemID];

        GameObject dropSource = ObjectPooler.instance.SpawnPermanent("DropCrafting", position, Quaternion.identity);
        // The pooled drop is disabled while its package and sprite are set, then enabled again
        // with the new contents.
        dropSource.SetActive(false);
        TakeItem takeItem = dropSource.transform.GetChild(0).GetComponent<TakeItem>();
        takeItem.itemPackage.item = randomItem;
        takeItem.itemPackage.amount = Random.Range(1, 5);
        takeItem.itemPackage.damaged = 100;

        if (randomItem.sprite != null)
        {
            // The drop's nested sprite is replaced only when the item has one; otherwise the
            // pooled object keeps the sprite it already had.
            takeItem.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = randomItem.sprite;
        }
        dropSource.SetActive(true);
    }

    public void GetEnergy(EnergyUser energyUser)
    {
        boltIcon.SetActive(HasEnergy == false);
    }
    #region Effects Methods
    private void PlaySound()
    {
        if (soundClip != null)
        {
            audioSource?.PlayOneShot(soundClip, 0.4f);
        }
    }
    #endregion
}
