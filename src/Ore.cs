/*
 * Item subclass that adds a readyItem reference and a readyItemIcon sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Ore", menuName = "Item/Ore")]
public class Ore : Item
{
    [Header("Ore")]
    public Item readyItem;
    public Sprite readyItemIcon;
}
