/// <summary>
/// Raid status of a base shown by its lamps. None comes first so the first real status always switches a lamp.
/// </summary>
public enum LightStatus
{
    None,
    Normal,
    Soon,
    Attack
}
