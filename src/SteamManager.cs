using Steamworks;
using UnityEngine;

/// <summary>
/// Starts the Steam SDK when PlatformInitializer enables its object. Achievements are only sent
/// to Steam once it has started.
/// </summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    private void Awake()
    {
        Initialized = SteamAPI.Init();
    }
}
