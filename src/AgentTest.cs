/*
 * Points a NavMeshAgent at the player's current position every frame while chase is set; SetTarget
 * can also be called on its own for a single update.
 */
using UnityEngine;
using UnityEngine.AI;

public class AgentTest : MonoBehaviour
{
    NavMeshAgent agent;

    public bool chase;

    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    void Update()
    {
        if (chase)
        {
            SetTarget();
        }
    }

    public void SetTarget()
    {
        agent.destination = PlayerController.instance.transform.position;
    }
}
