using UnityEngine;

/// <summary>
/// A cooking pot recipe: three ingredients, in any order, and the dish they make.
/// </summary>
[CreateAssetMenu(fileName = "New Cooking Recipe", menuName = "Item/CookingRecipe")]
public class CookingRecipe : ScriptableObject
{
    public Item[] ingredients;
    public Item dish;
}
