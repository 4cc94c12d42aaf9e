using UnityEngine;

/// <summary>
/// Child trigger of an agent: the player (layer 11) coming within the agent's viewRadius starts
/// the chase, and leaving the trigger ends it.
/// </summary>
public class ViewTrigger : MonoBehaviour
{
    [HideInInspector]
    public AgentAI agent;

    private void OnTriggerEnter(Collider other)
    {
        See(other);
    }

    private void OnTriggerStay(Collider other)
    {
        See(other);
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer != 11)
            return;

        agent.chasePlayer = false;
    }

    private void See(Collider other)
    {
        if (other.gameObject.layer != 11 || agent.chasePlayer)
            return;

        if (Vector3.Distance(agent.transform.position, other.transform.position) <= agent.viewRadius)
        {
            agent.chasePlayer = true;
        }
    }
}
