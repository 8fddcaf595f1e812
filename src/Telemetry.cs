using System.Collections.Generic;
using TelraTia.Telemetry.Services;
using UnityEngine;

/// <summary>
/// The game's telemetry front: it starts the telemetry services on one object that lives for the whole session.
/// </summary>
public static class Telemetry
{
	#region Fields
	private const string SAVE_MANAGER_KEY = "Telemetry";
	private const string RECIPE_PARAMETER = "Recipe";
	private const string RECIPE_TIMER_EVENT = "RecipeTime";

	private static GameObject m_ServicesObject;
	private const string STATUS_PARAMETER = "Status";
	#endregion

	#region Public Methods
	/// <summary>
	/// Creates the services' object, adds the Swrve and Mixpanel services to it and starts every service on it.
	/// </summary>
	public static void Initialize()
	{
		if (m_ServicesObject == null)
		{
			m_ServicesObject = new GameObject("Telemetry");
			Object.DontDestroyOnLoad(m_ServicesObject);
			m_ServicesObject.AddComponent<SwrveTelemetryService>();
			m_ServicesObject.AddComponent<MixpanelTelemetryService>();
		}

		foreach (TelemetryService service in m_ServicesObject.GetComponents<TelemetryService>())
		{
			service.Initialize(SAVE_MANAGER_KEY);
		}
		Debug.Log("Telemetry: initialised");
	}

	public static void RecipeStarted(string recipeName)
	{
		LogRecipeEvent("RecipeStarted", recipeName);
	}

	public static void RecipePaidStarted(string recipeName)
	{
		LogRecipeEvent("RecipePaidStarted", recipeName);
	}

	public static void RecipeTrialStarted(string recipeName)
	{
		LogRecipeEvent("RecipeTrialStarted", recipeName);
	}

	/// <summary>
	/// A recipe card tapped in the cafeteria.
	/// </summary>
	public static void RecipeTapped(string recipeName)
	{
		LogRecipeEvent("RecipeTapped", recipeName);
	}

	/// <summary>
	/// Starts the timed event of the recipe on every service.
	/// </summary>
	public static void RecipeStartTimer(string recipeName)
	{
		if (m_ServicesObject != null)
		{
			foreach (TelemetryService service in m_ServicesObject.GetComponents<TelemetryService>())
			{
				service.StartTimedEvent(RECIPE_TIMER_EVENT, new Dictionary<string, string> { { RECIPE_PARAMETER, recipeName } });
			}
		}
	}

	/// <summary>
	/// A request of the special order of the recipe that was started.
	/// </summary>
	public static void RecipeRequest(string requestValue)
	{
		AlraRa.LogEvent("RecipeRequest", new Dictionary<string, string> { { "Request", requestValue } });
	}

	/// <summary>
	/// The lunch box is packed: the recipe's timed event, which RecipeStartTimer started, ends on every service.
	/// </summary>
	public static void LunchboxEndTimer(string recipeName)
	{
		if (m_ServicesObject != null)
		{
			foreach (TelemetryService service in m_ServicesObject.GetComponents<TelemetryService>())
			{
				service.EndTimedEvent(RECIPE_TIMER_EVENT, new Dictionary<string, string> { { RECIPE_PARAMETER, recipeName } });
			}
		}
	}

	public static void LunchboxCompleted()
	{
		AlraRa.LogEvent("LunchboxCompleted", new Dictionary<string, string>());
	}

	public static void LunchboxPaidCompleted()
	{
		AlraRa.LogEvent("LunchboxPaidCompleted", new Dictionary<string, string>());
	}

	public static void LunchboxTrialCompleted()
	{
		AlraRa.LogEvent("LunchboxTrialCompleted", new Dictionary<string, string>());
	}

	/// <summary>
	/// The food of the recipe's lunch box eaten in the school yard.
	/// </summary>
	public static void Lunchbox_Eat(string recipeName)
	{
		LogRecipeEvent("LunchboxEat", recipeName);
	}

	/// <summary>
	/// The school yard's intro of a first play (from the start's prompts) reached the status.
	/// </summary>
	public static void Intro_Game(string status)
	{
		AlraRa.LogEvent("IntroGame", new Dictionary<string, string> { { STATUS_PARAMETER, status } });
	}

	/// <summary>
	/// The school yard's intro replayed from the main menu reached the status.
	/// </summary>
	public static void Intro_Replay(string status)
	{
		AlraRa.LogEvent("IntroReplay", new Dictionary<string, string> { { STATUS_PARAMETER, status } });
	}

	/// <summary>
	/// A request of the special order of the recipe that was made, met.
	/// </summary>
	public static void RecipeRequestFulfilled(string requestValue)
	{
		AlraRa.LogEvent("RecipeRequestFulfilled", new Dictionary<string, string> { { "Request", requestValue } });
	}

	/// <summary>
	/// The gift that the special order of the recipe rewards, received.
	/// </summary>
	public static void RecipeGiftRecived(string rewardName)
	{
		AlraRa.LogEvent("RecipeGiftReceived", new Dictionary<string, string> { { "Gift", rewardName } });
	}

	public static void RecipeCompleted(string recipeName)
	{
		LogRecipeEvent("RecipeCompleted", recipeName);
	}

	public static void RecipePaidCompleted()
	{
		AlraRa.LogEvent("RecipePaidCompleted", new Dictionary<string, string>());
	}

	public static void RecipeTrialCompleted()
	{
		AlraRa.LogEvent("RecipeTrialCompleted", new Dictionary<string, string>());
	}
	#endregion

	#region Private Methods
	private static void LogRecipeEvent(string eventName, string recipeName)
	{
		AlraRa.LogEvent(eventName, new Dictionary<string, string> { { RECIPE_PARAMETER, recipeName } });
	}
	#endregion
}
