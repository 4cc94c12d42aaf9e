using UnityEngine;

[CreateAssetMenu(fileName = "New Food", menuName = "Item/Food")]
public class Food : Item
{
    [Header("Food")]
    public int foodPoints;
    public int healthPoints;
    /// <summary>
    /// The grown plant shown on a planter.
    /// </summary>
    public GameObject prefab;
}
