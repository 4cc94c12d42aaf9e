/*
 * Makes a CharacterController fall with an accumulating downward speed, then turns the controller
 * off after about two seconds of grounded frames, which stops all further updates.
 */
using UnityEngine;

public class BossLootGravity : MonoBehaviour
{
    private CharacterController controller;
    private float gravity;
    private float time;

    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (controller.enabled)
        { 
            // Gravity grows more negative each frame and is never reset, and the whole accumulated
            // value is passed to Move as this frame's displacement.
            gravity -= 9.81f * Time.deltaTime;
            controller.Move(new Vector3(0, gravity, 0));

            if (controller.isGrounded)
            {
                // Only grounded frames are counted, and the count is never reset.
                time += Time.deltaTime;
            }

            if (time > 2f)
            {
                controller.enabled = false;
            }
        }
    }
}
