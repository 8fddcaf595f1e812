/*
 * View for the payoff reveal step. The opening sequence moves the recipe's counter plate item onto
 * the anchor. Starting the step uses up one trial of the recipe, puts the payoff context into the
 * reward validation state and sends completion telemetry. Update waits until that context's
 * current state becomes null, then finishes the step. Finishing parks and hides the food item,
 * resets the special order's requests and hides the challenge.
 */
using System;
using UnityEngine;

public class RevealPayoffStepView : RevealPayoffStepView<RevealPayoffRecipeStep> {}
public class RevealPayoffStepView<T> : RecipeStepView<T>
where T : RevealPayoffRecipeStep
{
	#region Constants
	private const string OBJECT = "CounterPlate";
	#endregion

	#region Members

	[SerializeField]
	private PayoffContext m_Context;
	[SerializeField]
	private GameObject m_Anchor;
	/// <summary>
	/// True from setting the payoff state until its end is seen; this makes OnStepFinish run once
	/// per start.
	/// </summary>
	private bool m_CurrentStateSet;

	private RecipeItem m_FoodItem;
	#endregion

	#region Main Methods

	protected override void Update()
	{
		base.Update();
		
		// Detect end of processing phase
		if (m_CurrentStateSet && m_Context.CurrentState == null)
		{
			this.OnStepFinish();
			m_CurrentStateSet = false;
		}
	}

	protected override void StartOpeningSequence()
	{
		base.StartOpeningSequence();

		//Change anchor
		m_FoodItem = RecipeManager.Instance.GetRecipeItem(RecipeManager.Instance.GetCurrentRecipeStep().RetrieveComponentIDByTag(OBJECT)); 
		if (m_FoodItem != null)
		{
			m_FoodItem.gameObject.transform.parent = m_Anchor.transform;
			m_FoodItem.gameObject.transform.localScale = Vector3.one;
			m_FoodItem.gameObject.transform.localPosition = Vector3.zero;
			m_FoodItem.gameObject.SetActive(true);
			// After the food is placed, m_Anchor is repointed to the RecipeManager object, so
			// OnStepFinish reparents the food there.
			m_Anchor = RecipeManager.Instance.gameObject;
            
		}
		else
		{
			Debug.LogError("Food did not change anchors");
		}
	}
	
	protected override void OnStepStarted()
	{
		UpdateTrialState(RecipeManager.Instance.Recipe.RecipeName);
		RecipeManager.Instance.Recipe.IsFirstTimeUserExperience = false;
		
		base.OnStepStarted();
        m_Context.SetCurrentState(ePayoffStateId.REWARDVALIDATION_STATE);
        // Set after SetCurrentState so Update only treats a null state as the end once a state has
        // been started.
        m_CurrentStateSet = true;
		
		// update stats
		GameConstants.RECIPES_COMPLETED_THIS_SESSION++;

		var recipe = RecipeManager.Instance.Recipe;
		if (recipe != null)
		{
			if(recipe.CurrentSpecialOrder != null && recipe.CurrentSpecialOrder.Requests != null)
			{
				var accomplishedRequests = SpecialOrderRequestQuery.FilterAccomplished(SpecialOrderRequestQuery.FilterItems(recipe.CurrentSpecialOrder.Requests));

				// Only requests that pass both filters, items and then accomplished, are reported
				// one by one.
				foreach (var filledRequest in accomplishedRequests)
				{
					Telemetry.RecipeRequestFulfilled(filledRequest.RequestValue);
				}

                Telemetry.RecipeGiftRecived(recipe.CurrentSpecialOrder.RewardName);
			}
			
			Telemetry.LunchboxEndTimer(recipe.RecipeName);
		}

		Telemetry.RecipeCompleted(recipe.RecipeName);

		// Completion is reported as paid when the user has purchased any product, and as trial
		// otherwise.
		if (InAppStoreController.Instance.HasUserPurchasedProducts())
		{
			Telemetry.RecipePaidCompleted();
		}
		else
		{
			Telemetry.RecipeTrialCompleted();
		}
	}

	protected override void OnStepFinish()
	{
		if (m_FoodItem != null)
		{
			m_FoodItem.gameObject.transform.parent = m_Anchor.transform;
			m_FoodItem.gameObject.SetActive(false);
		}
		base.OnStepFinish();
		
		//Reset special order request
		if (RecipeManager.Instance.Recipe.CurrentSpecialOrder != null)
		{
			RecipeManager.Instance.Recipe.CurrentSpecialOrder.ResetRequests();
		}
		RecipeManager.Instance.HideChallenge = true;
	}

	private void UpdateTrialState(String food)
	{
		// Without a recipe name, the trial count is left unchanged.
		if (string.IsNullOrEmpty(food))
		{
			return;
		}
		
		string keyname = GenericFunctions.MapRecipeNameToTrialKey(food);
		// The saved count defaults to the configured RECIPE_TRIAL_KEY value and drops by one per
		// completion, never below zero; for example, 3 becomes 2, and 0 stays 0.
		int currentTrial = SaveManager.Instance.Load(keyname, 
		                                             ConfigurationManager.Instance.GetIntValue(GameConstants.RECIPE_TRIAL_KEY, 0));
		if (currentTrial > 0)
		{
			SaveManager.Instance.Save(keyname, currentTrial - 1);
		}
	}
	#endregion
}
