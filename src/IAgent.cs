using UnityEngine;

/// <summary>
/// An enemy that a Spawner owns and sends on patrol.
/// </summary>
public interface IAgent
{
    Spawner currentSpawner { get; set; }
    void SetPatrolTarget(Vector3 target);
}
