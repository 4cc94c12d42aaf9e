/*
 * Awake publishes the instance first, then initializes Galaxy with the serialized client
 * credentials, and only after that creates the achievements helper.
 */
using Galaxy.Api;
using UnityEngine;

/// <summary>
/// Starts the GOG Galaxy SDK when PlatformInitializer enables its object.
/// </summary>
public class GogManager : MonoBehaviour
{
    public static GogManager Instance;

    [Header("Galaxy Client")]
    [SerializeField] private string clientID;
    [SerializeField] private string clientSecret;

    public bool GalaxyFullyInitialized { get; private set; }
    public GogAchievements GogAchievements { get; private set; }

    private void Awake()
    {
        Instance = this;
        GalaxyInstance.Init(new InitParams(clientID, clientSecret));
        GogAchievements = new GogAchievements();
        // Set last, so an exception from Init leaves this false and GogAchievements null.
        GalaxyFullyInitialized = true;
    }
}
