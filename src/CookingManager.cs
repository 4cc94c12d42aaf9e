using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Picks the dish of the cooking pot from the recipes under Resources/CookingRecipes.
/// </summary>
public class CookingManager : MonoBehaviour
{
    /// <summary>
    /// The dish of any mix that no recipe names.
    /// </summary>
    public Item defaultFood;

    private CookingRecipe[] recipes;

    public static CookingManager instance;

    private void Awake()
    {
        instance = this;
        recipes = Resources.LoadAll("CookingRecipes", typeof(CookingRecipe)).Cast<CookingRecipe>().ToArray();
    }

    /// <summary>
    /// The dish of the recipe whose ingredients are these, in any order.
    /// </summary>
    public Item GetFood(List<InventoryItem> ingredients)
    {
        var ids = ingredients.Select(x => x.item.id).OrderBy(x => x).ToList();

        foreach (CookingRecipe recipe in recipes)
        {
            if (recipe.ingredients.Select(x => x.id).OrderBy(x => x).SequenceEqual(ids))
            {
                return recipe.dish;
            }
        }

        return defaultFood;
    }
}
