/// <summary>
/// The store the build is for. Serialized on ShowForPlatform, so NONE stays 0.
/// </summary>
public enum GamePlatform
{
    NONE,
    STEAM,
    GOG,
    EPIC
}
