using System.Collections.Generic;

/// <summary>
/// Holds the special orders on offer.
/// </summary>
public class SpecialOrderManager
{
	#region Fields
	/// <summary>
	/// Whether the orders' saved keys go through the encrypted store.
	/// </summary>
	public static bool m_UseEncryptionSaving = true;

	private static SpecialOrderManager m_Instance;

	private List<SpecialOrder> m_SpecialOrders = new List<SpecialOrder>();
	#endregion

	#region Constructor
	private SpecialOrderManager()
	{
	}

	public static SpecialOrderManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SpecialOrderManager();
			}
			return m_Instance;
		}
	}
	#endregion

	#region Properties
	public List<SpecialOrder> SpecialOrders
	{
		get { return m_SpecialOrders; }
	}
	#endregion

	#region Public Methods
	public void AddSpecialOrder(SpecialOrder order)
	{
		if (order != null)
		{
			m_SpecialOrders.Add(order);
		}
	}

	/// <summary>
	/// The first order that is not completed, of the recipe being made when there is one; null when none is left.
	/// </summary>
	public SpecialOrder FindFirstIncompleteSpecialOrder()
	{
		if (!RecipeManager.IsInstanceNull && RecipeManager.Instance.Recipe != null)
		{
			return FindFirstIncompleteSpecialOrder(RecipeManager.Instance.Recipe.RecipeName);
		}
		return m_SpecialOrders.Find(order => !order.IsCompleted);
	}

	/// <summary>
	/// The first order on offer for the recipe that is not yet completed, or null.
	/// </summary>
	public SpecialOrder FindFirstIncompleteSpecialOrder(string recipeName)
	{
		return m_SpecialOrders.Find(order => order.Recipe == recipeName && !order.IsCompleted);
	}

	/// <summary>
	/// Removes the orders that carry the same name as the given one.
	/// </summary>
	public void RemoveSpecialOrder(SpecialOrder order)
	{
		if (order != null)
		{
			m_SpecialOrders.RemoveAll(held => held.OrderName == order.OrderName);
		}
	}
	#endregion
}
