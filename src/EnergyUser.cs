using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Powers the machine it sits on from the batteries within 5 units. hasEnergy means one charge of
/// requiredEnergy is paid; while there is none, a new one is sought every checkTime seconds. The
/// machine's IEnergyUser components hear of every change.
/// </summary>
public class EnergyUser : MonoBehaviour
{
    public int requiredEnergy;
    public float checkTime = 1f;

    private bool _hasEnergy;

    List<Collider> energyStores = new List<Collider>();

    public bool hasEnergy
    {
        get { return _hasEnergy; }
        set
        {
            _hasEnergy = value;

            foreach (IEnergyUser user in GetComponents<IEnergyUser>())
            {
                user.GetEnergy(this);
            }
        }
    }

    void Start()
    {
        StartCoroutine(EnergyCoroutine());
    }

    /// <summary>
    /// Uses the charge up and pays the next one at once; when no battery can pay, the machine is
    /// left without energy.
    /// </summary>
    public void TakeEnergyInstant()
    {
        CheckItemsAround();
        TakeEnergy();
    }

    /// <summary>
    /// The first wait lets the machines' own Start run before they hear of the energy.
    /// </summary>
    IEnumerator EnergyCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(checkTime);

            if (!hasEnergy)
            {
                CheckItemsAround();
                TakeEnergy();
            }
        }
    }

    /// <summary>
    /// Destroyed batteries and those beyond 5 units are dropped, then new ones within 5 units are
    /// added and linked once each.
    /// </summary>
    private void CheckItemsAround()
    {
        energyStores = energyStores.Where(item => item != null).ToList();

        // Only layer 12 is searched for batteries.
        LayerMask layer = 1 << 12;
        Collider[] hits = Physics.OverlapSphere(transform.position, 5f, layer);
        energyStores = energyStores.Where(item => hits.Contains(item)).ToList();

        foreach (var hit in hits)
        {
            if (hit.gameObject.HasComponent<Battery>() && !energyStores.Contains(hit))
            {
                energyStores.Add(hit);
                ConnectionMap.instance.AddConection(gameObject, hit.gameObject);
            }
        }
    }

    /// <summary>
    /// Only the first battery holding enough pays; several batteries are never combined for one
    /// charge.
    /// </summary>
    private void TakeEnergy()
    {
        bool paid = false;

        foreach (var item in energyStores)
        {
            Battery battery = item.GetComponent<Battery>();
            if (battery.amount >= requiredEnergy)
            {
                battery.amount -= requiredEnergy;
                paid = true;
                break;
            }
        }

        hasEnergy = paid;
    }
}
