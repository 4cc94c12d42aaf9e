/*
 * Tracks outlined pickups for the radar. HighlightInteractable adds each collider within 20 units
 * on layerMask that has both Outline and TakeItem, and enables its outline. EndHighlight disables
 * those outlines and forgets them. A slot-change listener switches the radar off when the selected
 * slot holds no Radar item.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ItemRadarManager : MonoBehaviour
{
    public LayerMask layerMask;
    public GameObject radarParticle;
    private List<Collider> itemsAround = new List<Collider>();

    [Space(10f)]
    public bool show = false;

    private Transform player;
    public static ItemRadarManager instance;
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        player = PlayerController.instance.transform;
        // Subscribed once, so RefreshRadar runs on every selected-slot change.
        PlayerInventoryNavigation.instance.onSlotChangedCallback += RefreshRadar;
    }

    public void HighlightInteractable()
    {
        // Destroyed objects compare equal to null in Unity, so they are dropped before their
        // outlines are touched.
        itemsAround.RemoveAll(item => item == null);

        Collider[] itemsHits = Physics.OverlapSphere(player.position, 20f, layerMask);

        foreach (var item in itemsHits)
        {
            if(!itemsAround.Contains(item) && item.gameObject.HasComponent<Outline>() &&
            item.gameObject.HasComponent<TakeItem>())
            {
                itemsAround.Add(item);
            }
        }


        // Items found earlier stay outlined even after leaving the sphere, until EndHighlight
        // clears the list.
        foreach (var item in itemsAround)
        {
            item.GetComponent<Outline>().enabled = true;
        }
    }

    public void EndHighlight()
    {
        itemsAround.RemoveAll(item => item == null);
        foreach (var item in itemsAround)
        {
            item.GetComponent<Outline>().enabled = false;
        }
        itemsAround.Clear();
    }

    private void RefreshRadar()
    {
        int index = PlayerInventoryNavigation.instance.selectedSlotID;
        Slot slot = Inventory.instance.slotsParent.GetChild(index).GetComponent<Slot>();
        if(slot.empty)
        {
            TurnOffRadar();
            return;
        }
        if(slot.inventoryItem.item.tag != "Radar")
        {
            TurnOffRadar();
            return;
        }

        
    }

    private void TurnOffRadar()
    {
        radarParticle.SetActive(false);

        if(itemsAround.Count > 0)
        {
            EndHighlight();
        }
        CircleWait.instance.circleUI.gameObject.SetActive(false);
    }
}
