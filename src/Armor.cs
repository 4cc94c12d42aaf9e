using UnityEngine;

[CreateAssetMenu(fileName = "New Armor", menuName = "Item/Armor")]
public class Armor : Item
{
    [Header("Armor")]
    public ArmorType armorType;
    public int defense;
    /// <summary>
    /// Weight of the body blend shape that keeps the body from poking through.
    /// </summary>
    public float blendStrength;
    [Space(10)]
    public SkinnedMeshRenderer mesh;
    public Material normalMaterial;
    public Material menuMaterial;
}
