/// <summary>
/// An object that TouchAndDestroy removes at once.
/// </summary>
public interface IDestroyInstant
{
    void InstantDestroy();
}
