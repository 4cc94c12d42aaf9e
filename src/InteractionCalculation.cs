/*
 * Decides whether a target is within reach for cutting or mining. It tests whether the target's
 * collider overlaps a sphere around a point above the player, counting only objects on the
 * Interaction layer.
 */
using UnityEngine;

public class InteractionCalculation : MonoBehaviour
{
    private Transform player;
    [SerializeField] public float height = 1.1f;
    [SerializeField] public float cutRadius = 1.35f;
    [SerializeField] public float mineRadius = 1.22f;

    public static InteractionCalculation instance;
    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        player = PlayerController.instance.transform;
    }
    public bool CheckCutInteraction(GameObject target)
    {
        LayerMask interactLayer = LayerMask.GetMask("Interaction");
        // The sphere centre sits height units above the player. With the defaults, a collider 1.3
        // units from that point is within cutRadius (1.35) but outside mineRadius (1.22), so it
        // can be cut but not mined.
        Collider[] hitColliders = Physics.OverlapSphere(player.position + new Vector3(0, height, 0), cutRadius, interactLayer);
        foreach (var collider in hitColliders)
        {
            if (collider.gameObject == target)
            {
                return true;
            }
        }
        return false;
    }
    public bool CheckMineInteraction(GameObject target)
    {
        LayerMask interactLayer = LayerMask.GetMask("Interaction");
        Collider[] hitColliders = Physics.OverlapSphere(player.position + new Vector3(0, height, 0), mineRadius, interactLayer);
        foreach (var collider in hitColliders)
        {
            if (collider.gameObject == target)
            {
                return true;
            }
        }
        return false;
    }
}
