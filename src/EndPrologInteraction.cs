/*
 * Ends the prologue when used: marks the player dead, fades the screen, and after 2.5 seconds
 * loads the "EndProlog" scene asynchronously. EndInteraction runs at once, before the coroutine
 * finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndPrologInteraction : Interactable
{
	public override void Interaction()
	{
		base.Interaction();
		EndProlog();
		EndInteraction();
	}

	public override void EndInteraction()
	{
		base.EndInteraction();
	}

	private void EndProlog()
	{
		PlayerStats.instance.isDead = true;
		StartCoroutine(ShowEndScreenCoroutine());
	}

	private IEnumerator ShowEndScreenCoroutine()
	{
		FadeManager.instance.ShowFadeInEffect();
		yield return new WaitForSeconds(2.5f);
		AsyncOperation asyncOperation = SceneManager.LoadSceneAsync("EndProlog");
		asyncOperation.allowSceneActivation = true;
	}
}
