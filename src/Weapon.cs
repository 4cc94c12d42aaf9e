using UnityEngine;

[CreateAssetMenu(fileName = "New Weapon", menuName = "Item/Weapon")]
public class Weapon : Item
{
    [Header("Weapon")]
    public int damage;
    /// <summary>
    /// Extra wear per hit, as a share of the base wear.
    /// </summary>
    public float extraSelfDamage;
    public GameObject prefab;

    /// <summary>
    /// Example: a base wear of 2 with extraSelfDamage 0.9 gives 1.8.
    /// </summary>
    public float CalculateExtraSelfDamage(int selfDamage)
    {
        return selfDamage * extraSelfDamage;
    }
}
