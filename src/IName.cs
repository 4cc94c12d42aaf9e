/// <summary>
/// Contract for types that supply a display name through GetName.
/// </summary>
public interface IName
{
    string GetName();
}
