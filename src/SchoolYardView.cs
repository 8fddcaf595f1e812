/*
 * Hosts the schoolyard scene. If no context is assigned, Awake finds it among the children. When
 * the view loads, it hands the load parameters to the context and starts the outdoor ambience
 * loop, and when the view opens it enters ENTER_STATE. On close it logs intro telemetry based on
 * the view it came from, then stops and removes both the day and night ambience loops.
 * Context-menu entries load recipes directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class SchoolYardView : View 
{
	public const string AMBIANCE_LOOPING_SFX_PATH = "Ambiance/HKLUNCHBOX_INTRO_SFX_OutsideAmbiance_LOOP";
	public const string NIGHT_AMBIANCE_LOOPING_SFX_PATH = "Ambiance/HKLUNCHBOX_SFX_NightAmbiance";

	public const string AMBIANCE_LOOPING_SFX_KEY = "AMBIANCE_LOOPING_SFX";
	public const string NIGHT_AMBIANCE_LOOPING_SFX_KEY = "NIGHT_AMBIANCE_LOOPING_SFX";

	[SerializeField]
	private SchoolYardContext m_Context;

	protected override void Awake()
	{
		base.Awake();
		if (m_Context == null)
		{
			m_Context = GetComponentInChildren<SchoolYardContext>();
		}
	}

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		if(m_Context != null)
		{
			m_Context.ViewParameters = parameters;
		}

		AudioManager.Instance.PlayLoopingSFX(SchoolYardView.AMBIANCE_LOOPING_SFX_KEY,SchoolYardView.AMBIANCE_LOOPING_SFX_PATH, 1f, true);
	}
	
	protected override void OnViewOpened()
	{
		base.OnViewOpened();	
		m_Context.SetCurrentState(eSchoolYardStateId.ENTER_STATE);
	}
	
	protected override void OnViewClosed()
	{
		// Coming from the warning or dialog prompt logs a completed first play; coming from the
		// main menu logs a completed replay. Any other source logs nothing.
		if(FromViewKey == "ADVERTISEMENT_WARNING" || FromViewKey == "DIALOG_PROMPT")
		{
			Telemetry.Intro_Game("Completed");
		}
		else if(FromViewKey == "MAIN_MENU")
		{
			Telemetry.Intro_Replay("Completed");
		}

		base.OnViewClosed();
		// Both loops are stopped and removed under their keys, whichever of them is playing.
		AudioManager.Instance.StopLoopingSFX(SchoolYardView.AMBIANCE_LOOPING_SFX_KEY);
		AudioManager.Instance.RemoveLoopingSFX(SchoolYardView.AMBIANCE_LOOPING_SFX_KEY);
		AudioManager.Instance.StopLoopingSFX(SchoolYardView.NIGHT_AMBIANCE_LOOPING_SFX_KEY);
		AudioManager.Instance.RemoveLoopingSFX(SchoolYardView.NIGHT_AMBIANCE_LOOPING_SFX_KEY);
	}

	/// <summary>
	/// These editor-only context-menu actions load a recipe; the method names don't describe what
	/// they do.
	/// </summary>
	[ContextMenu("GoToSandwich")]
	private void SetStateToExit()
	{
		RecipeManager.Instance.LoadRecipe("Sandwich");
	}

	[ContextMenu("GoToKebab")]
	private void SetStateToExit2()
	{
		RecipeManager.Instance.LoadRecipe("Kebabs");
	}

	[ContextMenu("GoToSoup")]
	private void SetStateToExit3()
	{
		RecipeManager.Instance.LoadRecipe("Soup");
	}

	[ContextMenu("GoToCupcake")]
	private void SetStateToExit4()
	{
		RecipeManager.Instance.LoadRecipe("Cupcake");
	}
} 
