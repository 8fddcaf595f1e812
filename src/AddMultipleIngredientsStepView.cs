/*
 * Extends the add-ingredients step so several ingredients can be dropped on the bowl in turn. A
 * dragged ingredient is tracked in a list until its sequence finishes, then its name is recorded
 * as added. Touch input is switched on or off for the other ingredients so added ones stay
 * untouchable. While any ingredient is tracked, back-to-idle events are handled here instead of by
 * the base view; all other events reach the base first.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddMultipleIngredientsStepView : AddIngredientsStepView
{
	/// <summary>
	/// Ingredients dropped on the bowl whose sequence has not finished yet; each leaves the list on
	/// its SEQUENCE_FINISHED event.
	/// </summary>
	private List<IngredientObject> m_ObjectsOverBowl = new List<IngredientObject>();
	/// <summary>
	/// Names of ingredients whose sequence finished; matching is by object name, so objects sharing
	/// a name share this status.
	/// </summary>
	private List<string> m_IngredientAdded = new List<string>();

	// Observer Functions
	public override void OnNotify(ISubject subject, object args)
	{
		// Back-to-idle only takes this path while something is over the bowl; otherwise it falls
		// through to the base handler.
		if (subject is IngredientObject && args is IngredientObject.eIngredientObjectEvent
			&& (IngredientObject.eIngredientObjectEvent)args == IngredientObject.eIngredientObjectEvent.BACK_TO_IDLE
			&& m_ObjectsOverBowl.Count != 0)
		{
			IngredientObject idleIngredientObject = subject as IngredientObject;
			idleIngredientObject.m_OnAnimationOver -= OnIngredientAnimationOver;
			// The early return skips the base handler for this event.
			ResumePrompt();

			foreach (IngredientObject ingredientObject in m_ObjectsOverBowl)
			{
				if (ingredientObject.m_TouchableObject != null)
				{
					ingredientObject.m_TouchableObject.IsActive = !m_IngredientAdded.Contains(ingredientObject.name);
				}
			}
			return;
		}

		base.OnNotify(subject, args);

		if (subject is IngredientObject && args is IngredientObject.eIngredientObjectEvent)
		{
			IngredientObject selectedIngredientObject = subject as IngredientObject;
			switch ((IngredientObject.eIngredientObjectEvent)args)
			{
				case IngredientObject.eIngredientObjectEvent.DRAG_SUCCESSFUL:
				{
					// Pouring and non-melting tappable ingredients are never tracked here, so they
					// keep the base behaviour.
					if (m_UniqueSelectedIngredientObject != null
						&& m_UniqueSelectedIngredientObject == selectedIngredientObject
						&& !(selectedIngredientObject is IPouring)
						&& !(selectedIngredientObject is NonMeltingTappableIngredientObject))
					{
						m_ObjectsOverBowl.Add(selectedIngredientObject);

						foreach (IngredientObject ingredientObject in m_IngredientObjects)
						{
							if (ingredientObject.m_TouchableObject != null
								&& ingredientObject != m_UniqueSelectedIngredientObject
								&& ingredientObject.CurrentState != IngredientObject.eIngredientObjectState.NONE
								&& !(ingredientObject is IPouring)
								&& !(ingredientObject is NonMeltingTappableIngredientObject))
							{
								// Other ingredients stay touchable during the drop unless already
								// added; excluded or stateless ones have their animation stopped
								// instead.
								ingredientObject.m_TouchableObject.IsActive = !m_IngredientAdded.Contains(ingredientObject.name);
							}
							else
							{
								ingredientObject.StopAnimation();
							}
						}
					}

					// Runs on every successful drag, even untracked ones, so no tracked ingredient
					// keeps a hint animation.
					foreach (IngredientObject ingredientObject in m_ObjectsOverBowl)
					{
						if (ingredientObject.m_HintAnimation != null)
						{
							ingredientObject.m_HintAnimation.StopAnimation();
						}
					}
				}
				break;
				case IngredientObject.eIngredientObjectEvent.SEQUENCE_FINISHED:
				{
					int index = m_ObjectsOverBowl.FindIndex(ing => ing.GetInstanceID() == selectedIngredientObject.GetInstanceID());
					int previousCount = m_ObjectsOverBowl.Count;

					if (index >= 0)
					{
						m_IngredientAdded.Add(m_ObjectsOverBowl[index].name);
						m_ObjectsOverBowl.RemoveAt(index);
					}

					// Touch is restored only when this event removed the last tracked ingredient;
					// the count comparison keeps an unrelated event on an empty list from doing
					// it.
					if (previousCount != m_ObjectsOverBowl.Count && m_ObjectsOverBowl.Count == 0)
					{
						foreach (IngredientObject ingredientObject in m_IngredientObjects)
						{
							if (ingredientObject.m_TouchableObject != null)
							{
								// The currently selected ingredient and those in the NONE state
								// stay inactive, as do added ones.
								ingredientObject.m_TouchableObject.IsActive = !m_IngredientAdded.Contains(ingredientObject.name)
									&& ingredientObject != m_UniqueSelectedIngredientObject
									&& ingredientObject.CurrentState != IngredientObject.eIngredientObjectState.NONE;
							}
						}
					}
				}
				break;
			}
		}
	}
}
