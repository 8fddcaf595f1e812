using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The view of a step that adds ingredients to a bowl. The step's bowl (its bowl component) stands at the bowl anchor,
/// and each ingredient to add (an IngredientObject, from its prefab Ingredient/&lt;type&gt;, with its own quantity) at the
/// next ingredient anchor; once they are shown the ingredients can be dragged and hint at themselves when the player
/// idles. An ingredient dropped over the bowl is poured into it: its quantity goes into the bowl and into the step's
/// added ingredients, the step counts it as added, and the other ingredients wait meanwhile. The next button shows
/// once every ingredient is in. Going back to the previous step empties the bowl.
/// </summary>
public class AddIngredientsStepView : RecipeStepView<AddIngredientsRecipeStep>
{
	#region Fields
	public const string INGREDIENT_PREFAB_PATH = "Ingredient";

	public Transform m_BowlAnchor;
	public Transform[] m_IngredientAnchors;

	protected Bowl m_Bowl;
	protected List<IngredientObject> m_IngredientObjects = new List<IngredientObject>();

	/// <summary>
	/// The ingredient dropped over the bowl and being poured.
	/// </summary>
	protected IngredientObject m_UniqueSelectedIngredientObject;
	#endregion

	#region MonoBehaviour Messages
	protected override void OnDestroy()
	{
		foreach (IngredientObject ingredientObject in m_IngredientObjects)
		{
			if (ingredientObject != null)
			{
				ingredientObject.UnregisterObserver(this);
				ingredientObject.m_OnAnimationOver -= OnIngredientAnimationOver;
			}
		}
		m_IngredientObjects.Clear();
		base.OnDestroy();
	}
	#endregion

	#region Recipe Step
	public override void LoadStep()
	{
		base.LoadStep();

		m_Bowl = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepBowl()) as Bowl;
		if (m_Bowl != null)
		{
			RegisterRecipeItem(m_Bowl, m_BowlAnchor.position, m_BowlAnchor.localScale);
		}
		LoadIngredients();
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		IngredientObject ingredientObject = subject as IngredientObject;
		if (ingredientObject == null || !(args is IngredientObject.eIngredientObjectEvent))
		{
			return;
		}
		switch ((IngredientObject.eIngredientObjectEvent)args)
		{
			case IngredientObject.eIngredientObjectEvent.DRAG_SUCCESSFUL:
				m_UniqueSelectedIngredientObject = ingredientObject;
				PausePrompt();
				foreach (IngredientObject other in m_IngredientObjects)
				{
					if (other != ingredientObject && other.TouchableObject != null)
					{
						other.TouchableObject.IsActive = false;
					}
				}
				break;

			case IngredientObject.eIngredientObjectEvent.ADD_INGREDIENTS_START:
				AddItem(ingredientObject.IngredientType, ingredientObject.RecipeIngredient.InitialQuantity);
				break;

			case IngredientObject.eIngredientObjectEvent.SEQUENCE_FINISHED:
				OnIngredientAdded(ingredientObject);
				break;
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Going back to the previous step resets the step left and the step reopened: each empties its bowl, which held
	/// what it had poured in.
	/// </summary>
	protected override void Reset()
	{
		base.Reset();

		Bowl bowl = RecipeManager.Instance.GetRecipeItem(m_RecipeStep.RecipeStepBowl()) as Bowl;
		if (bowl != null)
		{
			bowl.Reset();
		}
	}

	/// <summary>
	/// Once the items are shown, the ingredients can be dragged and their idle hints count down.
	/// </summary>
	protected override void OnDisplayCompleted()
	{
		foreach (IngredientObject ingredientObject in m_IngredientObjects)
		{
			ingredientObject.IsActive = true;
		}
		InactivityManager.Instance.StartInactivityObject();

		base.OnDisplayCompleted();
	}

	/// <summary>
	/// Called when an ingredient's pouring is over: it leaves the screen.
	/// </summary>
	protected virtual void OnIngredientAnimationOver(IngredientObject ingredientObject)
	{
		ingredientObject.m_OnAnimationOver -= OnIngredientAnimationOver;
		m_ItemPositionner.HideSingleItem(ingredientObject);
	}

	/// <summary>
	/// An ingredient is in: the others that wait can be dragged again, and the next button shows when all are in.
	/// </summary>
	protected virtual void OnIngredientAdded(IngredientObject ingredientObject)
	{
		if (m_UniqueSelectedIngredientObject == ingredientObject)
		{
			m_UniqueSelectedIngredientObject = null;
		}
		foreach (IngredientObject other in m_IngredientObjects)
		{
			if (other.CurrentState == IngredientObject.eIngredientObjectState.IDLE && other.TouchableObject != null)
			{
				other.TouchableObject.IsActive = true;
			}
		}
		InactivityManager.Instance.StartInactivityObject();
		ResumePrompt();

		if (m_RecipeStep.AreAllIngredientsAdded)
		{
			ShowNextButton();
		}
	}
	#endregion

	#region Private Methods
	private void LoadIngredients()
	{
		int anchorIndex = 0;
		foreach (KeyValuePair<string, List<RecipeIngredient>> ingredients in m_RecipeStep.ToAddIngredientsList)
		{
			foreach (RecipeIngredient recipeIngredient in ingredients.Value)
			{
				IngredientObject ingredientObject = RecipeAssetsLoader.LoadAssetItem<IngredientObject>(ingredients.Key, INGREDIENT_PREFAB_PATH);
				if (ingredientObject == null || anchorIndex >= m_IngredientAnchors.Length)
				{
					Debug.LogError("AddIngredientsStepView: no ingredient " + ingredients.Key + " or no anchor for it");
					continue;
				}
				ingredientObject.name = ingredients.Key;
				ingredientObject.transform.parent = transform;
				ingredientObject.InitIngredient(new RecipeIngredient(ingredients.Key, recipeIngredient.Quantity, recipeIngredient.QuantityUnit));
				ingredientObject.SetIngredientParameters(m_Bowl, m_RecipeStep);
				ingredientObject.RegisterObserver(this);
				ingredientObject.m_OnAnimationOver += OnIngredientAnimationOver;
				Transform anchor = m_IngredientAnchors[anchorIndex++];
				RegisterRecipeItem(ingredientObject, anchor.position, anchor.localScale, false);
				InactivityManager.Instance.AddInactivityObject(ingredientObject.gameObject);
				m_IngredientObjects.Add(ingredientObject);
			}
		}
	}
	#endregion
}
