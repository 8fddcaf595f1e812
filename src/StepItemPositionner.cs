using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Brings a step's recipe items on and off the screen. The step view registers its items; DisplayItems shows them
/// all (ItemDisplayStarted, then ItemsDisplayed once every one is in place), and OnStepChange, when the step ends,
/// tells them the step changes, waits until each is ready to exit, and hides them (ItemsHidden once every one is
/// hidden). Items move at m_ItemMovementVelocity units a second. Single items can be shown and hidden on their own.
/// </summary>
public class StepItemPositionner : Subject
{
	#region Types
	public enum eEvents
	{
		ItemDisplayStarted,
		ItemsDisplayed,
		ItemsHidden
	}
	#endregion

	#region Fields
	public float m_ItemMovementVelocity = 2000.0f;

	private List<RecipeItem> m_Items = new List<RecipeItem>();
	private int m_PendingItems;
	private bool m_IsWaitingToHide;
	private bool m_HidesToNextStep;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Update()
	{
		if (m_IsWaitingToHide && m_Items.TrueForAll(item => item == null || item.IsReadyToExit()))
		{
			m_IsWaitingToHide = false;
			HideItems();
		}
	}
	#endregion

	#region Public Methods
	public void RegisterItem(RecipeItem item)
	{
		if (item != null && !m_Items.Contains(item))
		{
			m_Items.Add(item);
		}
	}

	public void UnregisterItem(RecipeItem item)
	{
		m_Items.Remove(item);
	}

	/// <summary>
	/// Shows every registered item.
	/// </summary>
	public void DisplayItems()
	{
		NotifyObservers(eEvents.ItemDisplayStarted);
		List<RecipeItem> items = m_Items.FindAll(item => item != null);
		m_PendingItems = items.Count;
		if (m_PendingItems == 0)
		{
			NotifyObservers(eEvents.ItemsDisplayed);
			return;
		}
		foreach (RecipeItem item in items)
		{
			item.Display(m_ItemMovementVelocity, () => OnItemMoved(eEvents.ItemsDisplayed));
		}
	}

	/// <summary>
	/// The step ends: the items are told, then hidden once they are all ready to exit.
	/// </summary>
	public void OnStepChange(bool isNextStep)
	{
		m_HidesToNextStep = isNextStep;
		foreach (RecipeItem item in m_Items.ToArray())
		{
			if (item != null)
			{
				item.OnStepChange();
			}
		}
		m_IsWaitingToHide = true;
	}

	public void DisplaySingleItem(RecipeItem item, System.Action onDisplayed = null)
	{
		item.Display(m_ItemMovementVelocity, onDisplayed);
	}

	/// <summary>
	/// Hides the item out of the screen.
	/// </summary>
	public void HideSingleItem(RecipeItem item, System.Action onHidden = null)
	{
		item.Hide(m_ItemMovementVelocity, true, onHidden);
	}
	#endregion

	#region Private Methods
	private void HideItems()
	{
		List<RecipeItem> items = m_Items.FindAll(item => item != null);
		m_PendingItems = items.Count;
		if (m_PendingItems == 0)
		{
			NotifyObservers(eEvents.ItemsHidden);
			return;
		}
		foreach (RecipeItem item in items)
		{
			item.Hide(m_ItemMovementVelocity, m_HidesToNextStep, () => OnItemMoved(eEvents.ItemsHidden));
		}
	}

	private void OnItemMoved(eEvents doneEvent)
	{
		m_PendingItems--;
		if (m_PendingItems == 0)
		{
			NotifyObservers(doneEvent);
		}
	}
	#endregion
}
