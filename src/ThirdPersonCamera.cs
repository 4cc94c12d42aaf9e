/*
 * Follows the player from behind at distance offset each LateUpdate, snapping x and z and easing
 * only the height. Held Rewired CameraLeft and CameraRight buttons start 45 degree yaw steps as
 * coroutines that also turn the compass and minimap pointers. nextRotation blocks new input until
 * a step ends, and onCameraRotateCallback reports true when a step starts and false when it ends.
 * SetRotation jumps straight to an angle. CameraLerp cancels any running step and runs a 30 second
 * height move.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour
{
    public bool canRotate = false;
    public bool lockCamera = false;

    [Space(10)]
    public float rotationTime;
    /// <summary>
    /// This is the distance behind the player along the camera's view direction. Start forces it to
    /// 12 in builds, Zoom changes it only in the editor, and CameraZoom also writes it.
    /// </summary>
    public float offset;
    public float smooth;
    public Transform player;

    [Space(10)]
    public UnityEngine.UI.Image compassPointer;
    public RectTransform northMinimapPointer;
    public RectTransform northMinimapIcon;

    [Space(10)]
    public Camera interactionCamera;

    Vector3 playerPosition, targetPos;
    float smoothY;

    // INSTANCE -----------------------
    public static ThirdPersonCamera instance;

    // REWIRED ------------------------
    private Rewired.Player playerRewired
    {
        get
        {
            // ReInput is asked for player 0 on every access instead of caching the player.
            return ReInput.players.GetPlayer(0);
        }
    }
    private void Awake()
    {
        instance = this;
    }
    public float cameraAngle = 77f;

    /// <summary>
    /// False while a rotation step runs, so ChangeRotation ignores input until the step finishes or
    /// CameraLerp resets it.
    /// </summary>
    bool nextRotation = true;
    void Start()
    {
        playerPosition = PlayerController.instance.transform.position;

        if (!Application.isEditor)
        {
            // Outside the editor the offset is fixed at 12, whatever the inspector value.
            offset = 12f;
        }
    }

    /// <summary>
    /// LateUpdate runs after Update, so the camera follows the player's final position for the
    /// frame.
    /// </summary>
    void LateUpdate()
    {
        // A locked camera skips following, rotation input and the V zoom key.
        if (lockCamera)
        {
            return;
        }

        playerPosition = player.position;
        // Moving back along transform.forward keeps the player centred at distance offset whatever
        // the pitch and yaw.
        targetPos = playerPosition - transform.forward * offset;
        // Only the height is eased: with smooth 5 and a 0.02 s frame, t is 0.1, so the camera
        // closes 10% of the height gap each frame.
        smoothY = Mathf.Lerp(transform.position.y, targetPos.y, smooth * Time.deltaTime);
        targetPos.y = smoothY;

        transform.position = targetPos;

        ChangeRotation();

        if (Input.GetKeyDown(KeyCode.V))
        {
            Zoom();
        }
    }

    private void Zoom()
    {        
        // Zoom works only in the editor; in builds, offset stays at its forced 12 unless
        // CameraZoom writes it.
        if (!Application.isEditor)
        {
            return;
        }

        // From 13, one step gives 14, and the next returns to 10; from 13.5, one step gives 14.5,
        // which the clamp holds at 14.
        if (offset < 14f)
        {
            offset += 1;
        }
        else
        {
            offset = 10f;
        }

        offset = Mathf.Clamp(offset, 10f, 14f);
    }

    /// <summary>
    /// CAMERA ROTATION
    /// </summary>
    private void ChangeRotation()
    {
        if (!nextRotation)
        { 
            return; 
        }
        RotateInput();
    }

    public delegate void onCameraRotate(bool value);
    /// <summary>
    /// Invoked with true when a rotation step starts and with false when it ends, or when
    /// SetRotation or CameraLerp resets the rotation.
    /// </summary>
    public onCameraRotate onCameraRotateCallback;
    private void RotateInput()
    {
        if (!canRotate)
        {
            return;
        }

        if (PauseMenu.instance.pause)
        { 
            return;
        }

        // GetButton is true while the button is held, so holding it starts a new 45 degree step
        // each time the previous one finishes.
        if (playerRewired.GetButton("CameraRight"))
        {
            StartCoroutine(RotateToAngle(45, rotationTime));
        }

        if (playerRewired.GetButton("CameraLeft"))
        {
            StartCoroutine(RotateToAngle(-45, rotationTime));
        }
    }

    private IEnumerator RotateToAngle(float angle, float time)
    {
        onCameraRotateCallback?.Invoke(true);

        nextRotation = false;
        float elapsedTime = 0;

        float currentAngle = transform.eulerAngles.y;
        // The target may pass 360: from 350, a right step interpolates 350 to 395, which Unity
        // treats as 35.
        float targetAngle = currentAngle + angle;

        while (elapsedTime < time)
        {
            // During the step, the current pitch is kept and only the yaw is eased by SmoothStep
            // over elapsed/time.
            Vector3 cameraRot = new Vector3(transform.eulerAngles.x, Mathf.SmoothStep(currentAngle, targetAngle, (elapsedTime / time)), 0);
            transform.eulerAngles = cameraRot;

            // The compass and north pointer turn with the camera yaw on their z axis, while the
            // minimap icon turns the opposite way in local space.
            Vector3 compassRotation = new Vector3(0, 0, cameraRot.y);

            compassPointer.rectTransform.eulerAngles = compassRotation;
            northMinimapPointer.eulerAngles = compassRotation;
            northMinimapIcon.localEulerAngles = -compassRotation;

            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The last frame's t is below 1, so the final pose is set exactly, and the pitch is also
        // reset to cameraAngle here.
        transform.eulerAngles = new Vector3(cameraAngle, targetAngle, 0);

        compassPointer.rectTransform.eulerAngles = new Vector3(0, 0, targetAngle);
        northMinimapPointer.eulerAngles = new Vector3(0, 0, targetAngle);
        northMinimapIcon.localEulerAngles = new Vector3(0, 0, -targetAngle);

        onCameraRotateCallback?.Invoke(false);
        // Input is re-enabled only after the callback has reported the end of the step.
        nextRotation = true;
    }

    /// <summary>
    /// Jumps straight to the angle, and also updates the compass and minimap pointers. It does not
    /// stop a running step or change nextRotation, so a step in progress keeps writing its own
    /// angles.
    /// </summary>
    public void SetRotation(float angle)
    {
        transform.eulerAngles = new Vector3(cameraAngle, angle, 0);

        compassPointer.rectTransform.eulerAngles = new Vector3(0, 0, angle);
        northMinimapPointer.eulerAngles = new Vector3(0, 0, angle);
        northMinimapIcon.localEulerAngles = new Vector3(0, 0, -angle);

        onCameraRotateCallback?.Invoke(false);
    }

    public void CameraLerp()
    { 
        // Stops every coroutine on this camera before starting the height move; a cut rotation
        // step is ended here so rotation comes back and subscribers get the finished signal.
        StopAllCoroutines();
        nextRotation = true;
        onCameraRotateCallback?.Invoke(false);
        // The height move lasts 30 seconds of frame time.
        StartCoroutine(CameraLerpCoroutine(30));
    }

    private IEnumerator CameraLerpCoroutine(float time)
    {
        float elapsedTime = 0;

        // The range starts 4 units below the current height and ends 6 above, so the camera first
        // drops 4 units and then rises 10 in total.
        float currentHeight = transform.position.y - 4;
        float targetHeight = transform.position.y + 6;

        while (elapsedTime < time)
        {
            transform.position = new Vector3(transform.position.x, Mathf.SmoothStep(currentHeight, targetHeight, (elapsedTime / time)), transform.position.z);
            
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The coroutine waits one more frame after the height move and then ends.
        yield return null;
    }
}
