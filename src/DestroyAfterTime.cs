/*
 * Destroys its own GameObject once accumulated frame time passes timeToDestory seconds, ten by
 * default.
 */
using UnityEngine;

public class DestroyAfterTime : MonoBehaviour
{
    public float timeToDestory = 10;
    private float elapsedTime;

    private void Update()
    {
        elapsedTime += Time.deltaTime;

        if(elapsedTime > timeToDestory)
        {
            Destroy(this.gameObject);
        }
    }
}
