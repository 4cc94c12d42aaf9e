/*
 * Moves and turns the player each frame from Rewired input. Movement is relative to the camera yaw
 * and goes through the CharacterController with gravity; facing follows the mouse point at the
 * player's height and blends toward the move direction while sprinting. The results feed the
 * animator's blend and head-turn parameters. Sprint stamina drains while running and refills
 * otherwise, driving a UI bar. Falling fast while airborne plays a fall that locks default
 * controls and rotation for six seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Rewired;

public class PlayerController : MonoBehaviour
{
    Animator animator;
    CharacterController controller;

    Transform cameraTransform;

    Quaternion previousRotation;
    Vector3 angularVelocity;

    float currentLayerWeight;

    public float walkSpeed = 1.9f;
    public float runSpeed = 3.5f;
    public float sprintSpeed = 5.8f;
    public float gravity = -12f;
    public float rotationSpeed = 7;
    public float smoothStop = 1;
    public float smoothDir = 15;
    public float smoothRotStop = 1;
    public float rotMovementSpeed = 3;
    public float rotMovementSmoothTime = 10;
    float speedSmoothTime = .3f;
    public float walkAnimPercent = .5f;
    public float sprintAnimPercent = 1.2f;
    public float maxSprintTime = 3;
    public float turnSmoothTime = 4;
    public float interpolationTime = 1.5f;

    [Header("Controler Settings")]
    public bool canMove;
    public bool canRotate;
    public bool isMoving;
    public bool canRun;
    public bool constantRun;
    [HideInInspector] public bool attack;

    [Space(10)]
    [Header("Sprint Bar UI")]
    public GameObject sprintUI;
    public Image bar;

    [Header("Head Rotation Settings")]

    public float dampTime = .2f;
    public float angularMultiplier = .25f;
    public float layerSpeedTransition = 1;

    [Range(0f, 1f)]
    public float maxLayerWeight = 1f;

    #region Local Variables
    float speedSmoothVelocity;
    float turnSmoothVelocity;
    float currentSpeed;
    float velocityY;
    float currentSpeedDownturn;
    float currentRotationSpeed;

    [Space(10)]
    public AudioClip playerFallSound;

    Vector3 targetMoveDir = Vector3.zero;
    float targetRotationAngle;

    float currentInterpolationRotValue = 0;
    bool canFall = true;

    /// <summary>
    /// Looked up through Rewired on every access rather than cached; player 0 is the one read.
    /// </summary>
    private Player player { get { return Rewired.ReInput.players.GetPlayer(0); } }

    float _currentSprintTime;

    /// <summary>
    /// The setter clamps to 0..maxSprintTime, shows the sprint UI only while actually sprinting
    /// with default controls on, and fills the bar by ratio, e.g. 1.5 of 3 seconds gives 0.5.
    /// </summary>
    float CurrentSprintTime
    {
        get
        {
            return _currentSprintTime;
        }
        set
        {
            _currentSprintTime = Mathf.Clamp(value, 0, maxSprintTime);
            sprintUI.SetActive(IsSprinting && CanSprint && ControlMapsManager.instance.EnableDefault && isMoving);
            bar.fillAmount = _currentSprintTime / maxSprintTime;
        }

    }

    bool IsSprinting => player.GetButton("Run");

    bool CanSprint => CurrentSprintTime > 0 && canRun;

    /// <summary>
    /// Unlike CanSprint alone this also needs movement and no attack; it gates both the speed
    /// penalty and the turn-toward-direction blend.
    /// </summary>
    bool IsPlayerSprinting => IsSprinting && CanSprint && isMoving && !attack;

    #endregion

    public static PlayerController instance;

    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        _currentSprintTime = maxSprintTime;
        currentRotationSpeed = rotationSpeed;
        animator = GetComponent<Animator>();
        controller = GetComponent<CharacterController>();
        cameraTransform = Camera.main.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if(!controller.enabled)
        {
            return;
        }

        // isMoving here still holds last frame's value, since it is set only further down.
        CurrentSprintTime = IsSprinting && isMoving && canRun ?
            CurrentSprintTime - Time.deltaTime :
            CurrentSprintTime + Time.deltaTime;

        Vector2 input = new Vector2(player.GetAxisRaw("Horizontal"), player.GetAxisRaw("Vertical"));;
        Vector3 inputDir = new Vector3(input.x, 0, input.y);

        // Rotating by the camera yaw makes forward input point away from the camera.
        inputDir = Quaternion.AngleAxis(Camera.main.transform.eulerAngles.y, Vector3.up) * inputDir;
        Vector2 movementDir = new Vector2(inputDir.x, inputDir.z).normalized;

        isMoving = input.x == 0 && input.y == 0 ? false : true;

        Movement(movementDir);
        PlayerRotation(input);


        AnimationSettings(movementDir);
        SetHeadRotation();

    }

    //Manejo de movimiento
    void Movement(Vector2 inputDir)
    {
        if(!canMove)
        {
            SmoothStopping(inputDir);
            return;
        }

        float speed = GetTargetSpeed() * inputDir.magnitude;

        // Speed drops the further the facing is from the mouse, eased over time, and sprinting
        // skips it. Example: speed 3.5, facing 90 degrees off gives value 0.5, with
        // rotMovementSpeed 3 that is 3.5 * 0.5 / 3, about 0.58 removed.
        float rotationMultipler = speed * GetRotationMultiplier();
        currentSpeedDownturn = Mathf.Lerp(currentSpeedDownturn, rotationMultipler, Time.deltaTime * rotMovementSmoothTime);

        if (!IsPlayerSprinting)
        {
            speed -= currentSpeedDownturn;
        }

        // Frame-rate independent easing: at 60 fps each frame closes about 19% of the remaining
        // gap.
        currentSpeed = Mathf.Lerp(currentSpeed, speed, 1 - Mathf.Exp(-12.5f * Time.deltaTime));

        velocityY += Time.deltaTime * gravity;

        Vector3 finalMoveDir = new Vector3(inputDir.x, 0, inputDir.y);

        targetMoveDir = Vector3.Lerp(targetMoveDir, finalMoveDir, Time.deltaTime * GetSmoothDirValue());
        Vector3 velocity = targetMoveDir * currentSpeed + Vector3.up * velocityY;
        controller.Move(velocity * Time.deltaTime);

        if(controller.isGrounded)
        {
            velocityY = 0;
        }

        // With gravity -12, downward speed passes 6 after half a second airborne; canFall blocks
        // repeat triggers until the coroutine ends.
        if(velocityY < -6 && canFall && !controller.isGrounded && !FightMode.instance.isActive && !PlayerStats.instance.isDead)
        {
            canFall = false;
            StartCoroutine(FallCoroutine());
        }
    }

    /// <summary>
    /// In constantRun mode, direction smoothing scales with animated speed: the larger blend
    /// velocity over 0.7 gives a 0..1 factor, kept between 5 and smoothDir. Example: smoothDir 15,
    /// velocity 0.35 gives 7.5.
    /// </summary>
    float GetSmoothDirValue()
    {
        if(!constantRun) return smoothDir;

        float velocityX = animator.GetFloat("VelocityX");
        float velocityY = animator.GetFloat("VelocityY");

        float speed = Mathf.Max(Mathf.Abs(velocityX), Mathf.Abs(velocityY)) / 0.7f;
        speed = Mathf.Clamp01(speed);

        return Mathf.Clamp(smoothDir * speed, 5, smoothDir);
    }

    //Manejo de rotaci√≥n
    void PlayerRotation(Vector2 input)
    {
        if (!canRotate)
        {
            return;
        }

        float targetSpeed = attack ? 0 : rotationSpeed;
        currentRotationSpeed = Mathf.Lerp(currentRotationSpeed, targetSpeed, Time.deltaTime * smoothRotStop);

        // The depth is the camera's height above the player, so the mouse lands at the player's
        // height; y is then flattened to keep the look direction horizontal.
        var mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y,
        cameraTransform.position.y - transform.position.y));
        mousePos.y = transform.position.y;

        var rotation = Quaternion.Slerp(transform.rotation,
            Quaternion.LookRotation(mousePos - transform.position),
            currentRotationSpeed * Time.deltaTime);

        Quaternion finalRotation = RotationToDirection(input);

        // While sprinting the blend eases toward 1, facing the move direction instead of the
        // mouse.
        float targetRotValue = IsPlayerSprinting ? 1 : 0;

        currentInterpolationRotValue = Mathf.Lerp(currentInterpolationRotValue, targetRotValue, Time.deltaTime * interpolationTime);
        Quaternion interpolatedRot = Quaternion.Lerp(rotation, finalRotation, currentInterpolationRotValue);

        transform.rotation = interpolatedRot;
        Debug.DrawLine(transform.position, mousePos);
    }

    Quaternion RotationToDirection(Vector2 rawInput)
    {
        // Atan2(x, y) gives the input angle from forward plus camera yaw, e.g. input (1, 0) with
        // yaw 0 gives 90 degrees. Without sprint the current rotation returns, so the blend
        // changes nothing.
        var targetAngle = Mathf.Atan2(rawInput.x, rawInput.y) * Mathf.Rad2Deg + cameraTransform.eulerAngles.y;
        targetRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, targetAngle,
            turnSmoothTime * Time.deltaTime);

        if (!IsPlayerSprinting) return transform.rotation;

        return Quaternion.Euler(Vector3.up * targetRotationAngle);
    }

    /// <summary>
    /// Runs while movement is locked: speed eases to zero along the input direction, and the
    /// current vertical velocity still applies without gaining gravity here.
    /// </summary>
    void SmoothStopping (Vector2 inputDir)
    {
        currentSpeed = Mathf.Lerp(currentSpeed, 0, Time.deltaTime * smoothStop);
        Vector3 velocity = new Vector3(inputDir.x, 0, inputDir.y) * currentSpeed + Vector3.up * velocityY;
        controller.Move(velocity * Time.deltaTime);
    }

    public void ResetSpeed ()
    {
        currentSpeed = Mathf.Clamp(currentSpeed, 0, .5f);
    }

    //Para poder controlar los estados del movimiento del Player
    float GetTargetSpeed()
    {
        bool walk = !canRun;
        bool sprint = IsSprinting && CanSprint;

        float targetSpeed = walk ? walkSpeed :
            !sprint ? runSpeed : sprintSpeed;

        return targetSpeed;
    }

    /* 
    Obtenemos las direcciones del personaje en el espacio lateral,
    para poder setearlo en los parametros de velocidad del blendtree (X Y Z)
    y activar las animaciones 
    */
    void AnimationSettings(Vector2 inputDir)
    {
        Vector3 dir = new Vector3(inputDir.x, 0, inputDir.y);
        // Rotating by the negative player yaw gives local strafe and forward parts. Dividing by
        // runSpeed makes a forward run about 1 and a sprint about 5.8 / 3.5, roughly 1.66.
        dir = Quaternion.Euler(0, -transform.rotation.eulerAngles.y, 0) * dir;

        //La velocidad del Blendtree afecta la velocidad de las animaciones
        animator.speed = IsSprinting && CanSprint ? sprintAnimPercent : 1;

        float velX = currentSpeed / runSpeed * dir.x;
        float velZ = currentSpeed / runSpeed * dir.z;

        animator.SetFloat("VelocityX", velX, speedSmoothTime, Time.deltaTime);
        animator.SetFloat("VelocityY", velZ, speedSmoothTime, Time.deltaTime);
    }

    float GetRotationMultiplier()
    {
        if (rotMovementSpeed == 0)
        {
            return 0;
        }

        var mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y,
        cameraTransform.position.y - transform.position.y));
        mousePos.y = transform.position.y;

        var rotation = Quaternion.LookRotation(mousePos - transform.position);
        float targetRotation = rotation.eulerAngles.y;

        // Wraps the yaw gap into 0..180 then scales to 0..1: facing 350, target 10 gives 340 + 180
        // = 520, mod 360 = 160, minus 180 = -20, so 20 / 180, about 0.11.
        float value = Mathf.Abs((Mathf.Abs(transform.eulerAngles.y - targetRotation) + 180) % 360 - 180) / 180;

        float divider = value / rotMovementSpeed;
        return Mathf.Abs(divider);
    }

    //La cabeza se deja de mover cuando corre
    void SetHeadRotation()
    {
        // Layer 5 fades in only while moving and running are both allowed, using unscaled time.
        bool enableLayers = (canMove && canRun);
        float lerpTarget = enableLayers ? maxLayerWeight : 0;
        currentLayerWeight = Mathf.Lerp(currentLayerWeight, lerpTarget, Time.unscaledDeltaTime * layerSpeedTransition);

        animator.SetLayerWeight(5, currentLayerWeight);

        if(!enableLayers) return;

        // previousRotation updates only while the layer is enabled, so the first frame after
        // re-enabling measures the whole gap; the NaN check keeps invalid results out of the
        // animator.
        Quaternion deltaRotation = transform.rotation * Quaternion.Inverse(previousRotation); // get rotation to previous point
        previousRotation = transform.rotation; // set rotation to previous point

        deltaRotation.ToAngleAxis(out var angle, out var axis); // convert quaternion to angle and axis
        angle *= Mathf.Deg2Rad; // convert to radian

        angularVelocity = (1.0f / Time.deltaTime) * angle * axis; // angular velocity
        float finalAngularVelocity = Mathf.Clamp(angularVelocity.y * angularMultiplier, -1, 1);

        finalAngularVelocity = float.IsNaN(finalAngularVelocity) ? 0 : finalAngularVelocity;
        animator.SetFloat("rot", finalAngularVelocity, dampTime, Time.deltaTime);
    }

    /// <summary>
    /// The fall locks controls and rotation for six seconds of scaled time; canFall returns only
    /// after that.
    /// </summary>
    IEnumerator FallCoroutine()
    {
        canFall = false;
        canRotate = false;

        animator.SetTrigger("fall");
        ControlMapsManager.instance.EnableDefault = false;

        PlayFallSound();

        yield return new WaitForSeconds(6);

        ControlMapsManager.instance.EnableDefault = true;
        canRotate = true;
        canFall = true;
    }

    void PlayFallSound()
    {
        if(playerFallSound != null)
        {
            this.GetComponent<AudioSource>()?.PlayOneShot(playerFallSound, .5f);
        }
    }
}
