/// <summary>
/// A world object that is gone once taken: Save records its position, and loading a save calls
/// Load on the object at each recorded position.
/// </summary>
public interface ISave
{
    void Save();
    void Load();
}
