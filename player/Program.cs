using UnityEngine;

/// <summary>
/// Starts the game as its first scene does: an object with the AppLauncher, then the engine's frame loop.
/// The log goes to the console as it is written.
/// </summary>
public static class Program
{
	private const float RUN_SECONDS = 5f;

	public static int Main()
	{
		GameObject launcher = new GameObject("AppLauncher");
		launcher.AddComponent<AppLauncher>();
		EngineLoop.RunFor(RUN_SECONDS);
		Debug.Log("Player: ran " + Time.frameCount + " frames; language " + LocalizationManager.Instance.Language + "; view " + (FlowManager.Instance.CurrentViewNode != null ? FlowManager.Instance.CurrentViewNode.Key : "(none)"));
		foreach (SpecialOrder order in SpecialOrderManager.Instance.SpecialOrders)
		{
			Debug.Log("Player: special order " + order.OrderName + " with " + order.Requests.Count + " requests");
		}
		return 0;
	}
}
