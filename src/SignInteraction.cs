/// <summary>
/// Interaction only runs the base behaviour and ends straight away.
/// </summary>
public class SignInteraction : Interactable
{
	public override void Interaction()
	{
		base.Interaction();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}
}
