/// <summary>
/// What the player died of, read by the Dead scene.
/// </summary>
public enum DeathType
{
    None,
    Health,
    Hunger,
    Oxygen
}
