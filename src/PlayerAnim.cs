using UnityEngine;

/// <summary>
/// Receives animation events for the player and exposes their flags through a single static
/// instance.
/// </summary>
public class PlayerAnim : MonoBehaviour
{
    public static PlayerAnim instance;
    public bool canHit;
    public bool canDig;
    public bool missedHit;
    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Called by Animation event
    void DigEvent()
    {
        canDig = true;
    }

    // Called by Animation event
    void ReadyPosition()
    {
        canHit = true;
    }

    /// <summary>
    /// Clears all three flags; callers must invoke this before each new swing or dig, since nothing
    /// here resets them.
    /// </summary>
    public void Refresh ()
    {
        canHit = false;
        canDig = false;
        missedHit = false;
    }

    //Called by Weapon ik
    public void EndHit()
    {
        // missedHit is set only if ReadyPosition fired and canHit was not cleared before the hit
        // ended.
        if(canHit)
        {
            missedHit = true;
        }
    }
}
