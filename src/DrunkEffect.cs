/*
 * Watches the object's yaw to detect the player spinning on the spot, then plays a dizzy animation
 * that freezes control. Update adds up the yaw change of each frame into full turns and clears the
 * count every wait seconds. When the count reaches targetRotations it starts DrunkCoroutine, and
 * the show flag stops a second start while one is pending. Any assignment to isActive runs
 * StopEffect, which restores control and clears the counters.
 */
using System.Collections;
using UnityEngine;

public class DrunkEffect : MonoBehaviour
{
    bool _isActive;
    public bool isActive
    {
        get => _isActive;
        set
        {
            _isActive = value;
            StopEffect();
        }
    }

    public int targetRotations = 9;
    public int wait = 5;
    public int rotations;
    float timeElapsed;
    float total = 0;
    float lastY;
    float angle;

    Animator animator;
    PlayerController playerController;

    bool show = false;
    Coroutine drunkCoroutine;
    public float animWait = 5f;

    public static DrunkEffect instance;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        animator = GetComponent<Animator>();
        playerController = PlayerController.instance;
        lastY = transform.rotation.eulerAngles.y;
    }

    void Update()
    {

        // A jump over 180 degrees is the 0/360 wrap (359 to 1 reads 358), so that frame counts as
        // 0.
        angle = Mathf.Abs(lastY - transform.rotation.eulerAngles.y);
        if (angle > 180)
        {
            angle = 0;
        }
        total += angle;
        // Each 360 degrees of accumulated turning counts as one rotation. Any excess past 360 is
        // dropped with the reset.
        if ((total / 360) >= 1)
        {
            total = 0;
            rotations++;
        }

        lastY = transform.rotation.eulerAngles.y;



        if (rotations >= targetRotations && !show)
        {
            show = true;
            drunkCoroutine = StartCoroutine(DrunkCoroutine());
        }

        // The turns must be reached within one window of wait seconds of scaled time, after which
        // the count starts again.
        timeElapsed += Time.deltaTime;
        if (timeElapsed >= wait)
        {
            timeElapsed = 0;
            rotations = 0;
        }

    }

    IEnumerator ClearCoroutine()
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(wait);
            rotations = 0;
        }
    }

    IEnumerator DrunkCoroutine()
    {
        // In fight mode the spin is ignored, and the counters clear so it can trigger later.
        if (FightMode.instance.isActive)
        {
            rotations = 0;
            show = false;
            yield break;
        }
        // This must come before locking controls, because the setter runs StopEffect, which would
        // re-enable movement if it ran afterwards.
        isActive = true;
        playerController.canMove = false;
        playerController.attack = true;

        animator.SetTrigger("Drunk");

        // The wait is realtime, so the lock lasts animWait seconds whatever the time scale.
        yield return new WaitForSecondsRealtime(animWait);

        playerController.canMove = true;
        playerController.attack = false;
        rotations = 0;
        show = false;
        // Writing the field skips the setter, whose StopEffect would stop this same coroutine.
        _isActive = false;
    }

    void StopEffect()
    {
        // Setting false stops the running DrunkCoroutine; DrunkCoroutine itself sets true.
        if (!_isActive && drunkCoroutine != null) StopCoroutine(drunkCoroutine);
        playerController.canMove = true;
        playerController.attack = false;
        rotations = 0;
        show = false;
    }


}
