/// <summary>
/// An interactable with a window shown while it is targeted.
/// </summary>
public interface IShow
{
    void ShowWindow();
    void HideWindow();
}
