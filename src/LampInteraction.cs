/*
 * Models a switchable lamp that draws energy from nearby batteries. A loop runs once a second.
 * Without a charge, it scans a 5-unit sphere on layer 12 for batteries and takes requiredEnergy
 * from the first one with enough. UseEnergy then spends that charge if the lamp is on, or switches
 * the lamp off when no charge could be taken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class LampInteraction : Interactable
{
    public int requiredEnergy;
    public bool hasEnergy;
    public bool working;
    public Material lightOn;
    public Material lightOff;
    public GameObject lightOb;

    private Renderer glass;

    List<Collider> energyStores = new List<Collider>();

    void Start()
    {
        glass = transform.Find("Glass").GetComponent<Renderer>();
        StartCoroutine(EnergyCoroutine());
    }

    public override void Interaction()
    {
        base.Interaction();

        SwitchLamp();

        EndInteraction();
    }

    public override void EndInteraction()
    {
        base.EndInteraction();
    }

    private void SwitchLamp()
    {
        // Turning on without a charge fails, and the lamp stays off.
        working = !working;
        if(working && hasEnergy)
        {
            lightOb.SetActive(true);
            glass.sharedMaterial = lightOn;
        }
        else
        {
            working = false;
            glass.sharedMaterial = lightOff;
            lightOb.SetActive(false);
        }
    }

    public void UseEnergy()
    {
        // While lit, each tick uses up the charge, so the lamp draws requiredEnergy per second.
        // While off, one charge is kept with no further draw.
        if(working && hasEnergy)
        {
            hasEnergy = false;
            return;
        }

        if(working)
        {
            SwitchLamp();
        }
    }
    IEnumerator EnergyCoroutine()
    {
        while(true)
        {
            if(!hasEnergy)
            {
                CheckItemsAround();
                TakeEnergy();
            }
            UseEnergy();
            yield return new WaitForSeconds(1f);
        }
    }

    private void CheckItemsAround()
    {
        energyStores = energyStores.Where(item => item != null).ToList();

        // Mask for layer 12 only.
        LayerMask layer = 1 << 12;
        Collider[] hits = Physics.OverlapSphere(transform.position, 5f, layer);
        // A battery carried out of range is dropped, so the lamp draws only from batteries nearby.
        energyStores = energyStores.Where(item => hits.Contains(item)).ToList();

        foreach (var hit in hits)
        {
            if(hit.gameObject.HasComponent<Battery>() && !energyStores.Contains(hit))
            {
                energyStores.Add(hit);
                ConnectionMap.instance.AddConection(gameObject, hit.gameObject);
            }
        }
    }

    private void TakeEnergy()
    {
        foreach (var item in energyStores)
        {
            Battery battery = item.GetComponent<Battery>();
            // The first battery in list order with enough energy pays, and partial amounts are
            // never combined.
            if(battery.amount >= requiredEnergy)
            {
                battery.amount -= requiredEnergy;
                hasEnergy = true;
                break;
            }
        }
    }
}
