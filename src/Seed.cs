/*
 * Item asset that adds a Food, a prefab and a growing time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Seed", menuName = "Item/Seed")]
public class Seed : Item
{
    [Header("Seed")]
    public Food food;
    public GameObject prefab;
    /// <summary>
    /// In seconds.
    /// </summary>
    public int growingTime;
}
