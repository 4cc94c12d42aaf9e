/*
 * On Awake, fills the required CustomItemContainer with random chest loot for biomeType;
 * LootManager.instance must already be set.
 */
using UnityEngine;

[RequireComponent(typeof(CustomItemContainer))]
public class LootGenerator : MonoBehaviour
{
    [SerializeField]
    private BiomeType biomeType;

    void Awake()
    {
        GetComponent<CustomItemContainer>().items = LootManager.instance.GenerateRandomChestLoot(biomeType);
    }
}
