/// <summary>
/// A backpack gadget that is switched off while the character menu shows it.
/// </summary>
public interface IBackpackAction
{
    void enableItem();
    void disableItem();
}
