/// <summary>
/// Checks for held special items such as the radar.
/// </summary>
public static class CheckActiveOptions
{
    /// <summary>
    /// A special item works whenever the player could interact.
    /// </summary>
    public static bool CanUseSpecialItem()
    {
        return ActiveManager.instance.CanInteract();
    }
}
