/*
 * Holds one difficulty preset as an asset created from the editor menu: a raid block flag,
 * multipliers for hunger, oxygen, damage taken and raid time, and a spawn time.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Difficulty Level", menuName = "Gameplay/DifficultyLevel")]
public class DifficultyLevelAsset : ScriptableObject
{
    [Header("Raid Settings")]
    public bool blockRaids;

    [Header("Player Stats")]
    public float hungerTimeMultiplier = 1.0f;
    public float oxygenTimeMultiplier = 1.0f;

    [Header("Fight Stats")]
    public float damageTakenMultiplier = 1.0f;
    public float raidTimeMultiplier = 1.0f;
    public float spawnTime = 10.0f;
}
