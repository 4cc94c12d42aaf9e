/// <summary>
/// Interacting posts "Hmmm, &lt;name&gt;..." when sayName is set, otherwise a localized "Nothing
/// interesting..." notification, then ends the interaction.
/// </summary>
public class PointlessInteraction : Interactable
{
	public bool sayName = true;

	public override void Interaction()
	{
		base.Interaction();
		string text = null;
		text = ((!sayName) ? LanguageManager.GetNotification("Nothing interesting...", 38) : ("Hmmm, " + interactableItem.GetName() + "..."));
		PlayerNotification.instance.AddMessageOnce(text);
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}
}
