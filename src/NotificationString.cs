/// <summary>
/// Ids in the Notifications language table for texts that have no literal id at their caller.
/// </summary>
public static class NotificationString
{
    public const int HoveredMarkerTeleportActive = 51;
    public const int HoveredMarkerTeleportUnactive = 52;
    public const int UndiscoveredArea = 53;
}
