/*
 * Acts as a single broadcast point: any code can call RefreshVegetation to notify every method
 * subscribed to onVegetationnChangedCallabck.
 */
using UnityEngine;

public class VegetationManager : MonoBehaviour
{
    public delegate void OnVegetationnChanged();
    public OnVegetationnChanged onVegetationnChangedCallabck;

    public static VegetationManager instance;
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        
    }

    public void RefreshVegetation()
    {
        // With no subscribers, the delegate is null and the call does nothing.
        if (onVegetationnChangedCallabck != null)
        { 
            onVegetationnChangedCallabck();
        }
    }
}
