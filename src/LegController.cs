using System.Collections;
using UnityEngine;

/// <summary>
/// One leg of a walker. The foot stays planted in the world while the body moves; once the body
/// has carried the leg's rest point stepDistance away from the foot, TryMove steps the foot back
/// under it in an arc. isMoving is true for the length of the step.
/// </summary>
public class LegController : MonoBehaviour
{
    [Header("Leg")]
    public Transform footTarget;
    public Transform restPoint;

    [Header("Step")]
    public float stepDistance = 1f;
    public float stepHeight = 0.5f;
    public float stepTime = 0.25f;

    [HideInInspector]
    public bool isMoving;

    private Vector3 footPosition;

    void Start()
    {
        footPosition = footTarget.position;
    }

    void LateUpdate()
    {
        footTarget.position = footPosition;
    }

    public void TryMove()
    {
        if (isMoving)
        {
            return;
        }

        if (Vector3.Distance(footPosition, restPoint.position) < stepDistance)
        {
            return;
        }

        StartCoroutine(StepCoroutine());
    }

    /// <summary>
    /// The end of the step follows the rest point, which keeps moving with the body.
    /// </summary>
    IEnumerator StepCoroutine()
    {
        isMoving = true;

        Vector3 start = footPosition;
        float elapsedTime = 0f;

        while (elapsedTime < stepTime)
        {
            elapsedTime += Time.deltaTime;
            float t = Mathf.Clamp01(elapsedTime / stepTime);

            footPosition = Vector3.Lerp(start, restPoint.position, t) + Vector3.up * Mathf.Sin(t * Mathf.PI) * stepHeight;

            yield return null;
        }

        footPosition = restPoint.position;
        isMoving = false;
    }
}
