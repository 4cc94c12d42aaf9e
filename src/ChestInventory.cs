/// <summary>
/// The one chest window, shared by every chest.
/// </summary>
public class ChestInventory : CustomInventory
{
    public static new ChestInventory instance;

    protected override void Awake()
    {
        instance = this;
        base.Awake();
    }
}
