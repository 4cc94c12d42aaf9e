/*
 * Holds a patrol-or-chase mode value and caches the player's transform from the PlayerController
 * singleton when Start runs.
 */
using UnityEngine;

public class AgentBehavior : MonoBehaviour
{
    public enum Behaviour { patrol, chase }

    public Behaviour currentBehaviour;

    private Transform player;

    void Start()
    {
        player = PlayerController.instance.transform;
    }

    void Update()
    {
        
    }

    
}
