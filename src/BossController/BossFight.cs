/*
 * Base for boss combat components: it finds the BossAI on the same object at Start and offers a
 * yaw-only turn toward a point, eased by rotationSpeed times frame time.
 */
using UnityEngine;

namespace BossController
{
    public class BossFight : MonoBehaviour
    {
        public float rotationSpeed = 1;

        internal BossAI bossAI;

        public virtual void Start()
        {
            bossAI = GetComponent<BossAI>();
        }

        public void RotateToObject(Vector3 targetPosition)
        {
            Vector3 direction = (targetPosition - transform.position).normalized;
            direction.y = 0;
            var lookRotation = Quaternion.LookRotation(direction);
            transform.rotation = Quaternion.Lerp(transform.rotation, lookRotation, Time.deltaTime * rotationSpeed);
        }
    }
}
