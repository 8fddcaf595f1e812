using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A special order: a recipe asked for by a friend, with the requests (recipe and items) that fulfil it and the
/// reward it gives.
/// </summary>
public class SpecialOrder
{
	#region Fields
	/// <summary>
	/// The most requests that any order can hold.
	/// </summary>
	public static int MaxRequests;

	private string m_OrderName;
	private string m_Recipe;
	private string m_Friend;
	private bool m_IsCompleted;
	private List<string> m_Prerequisites;
	private string m_RewardName;
	private int m_Priority;
	private List<SpecialOrderRequest> m_Requests = new List<SpecialOrderRequest>();
	#endregion

	#region Constructor
	public SpecialOrder(string orderName, string recipe, string friend, bool isCompleted, List<string> prerequisites, string rewardName, int priority)
	{
		m_OrderName = orderName;
		m_Recipe = recipe;
		m_Friend = friend;
		m_IsCompleted = isCompleted;
		m_Prerequisites = prerequisites ?? new List<string>();
		m_RewardName = rewardName;
		m_Priority = priority;
	}
	#endregion

	#region Properties
	public string OrderName
	{
		get { return m_OrderName; }
	}

	public string Recipe
	{
		get { return m_Recipe; }
	}

	public string Friend
	{
		get { return m_Friend; }
	}

	public string RewardName
	{
		get { return m_RewardName; }
	}

	public List<SpecialOrderRequest> Requests
	{
		get { return m_Requests; }
	}

	public bool IsAllRequestsAccomplished
	{
		get { return m_Requests.All(request => request.IsAccomplished); }
	}

	public bool IsCompleted
	{
		get { return m_IsCompleted; }
		set { m_IsCompleted = value; }
	}
	#endregion

	#region Public Methods
	public void AddRequest(SpecialOrderRequest request)
	{
		m_Requests.Add(request);
	}

	/// <summary>
	/// Orders the requests by their sort key, keeping the order of equal keys.
	/// </summary>
	public void SortRequests()
	{
		m_Requests = m_Requests.OrderBy(request => request.SortKey).ToList();
	}

	/// <summary>
	/// The requests that the step can meet: those of the step's special order type.
	/// </summary>
	public List<SpecialOrderRequest> FindRequestsAccomplishable(RecipeStep step)
	{
		if (step == null || string.IsNullOrEmpty(step.SpecialOrderType))
		{
			return new List<SpecialOrderRequest>();
		}
		return m_Requests.FindAll(request => request.RequestType == step.SpecialOrderType);
	}

	/// <summary>
	/// Whether the requests before the first of the given ones are all accomplished.
	/// </summary>
	public bool IsPastRequestsAccomplished(List<SpecialOrderRequest> requests)
	{
		int first = requests.Count > 0 ? m_Requests.IndexOf(requests[0]) : m_Requests.Count;
		for (int i = 0; i < first; i++)
		{
			if (!m_Requests[i].IsAccomplished)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Refreshes the requests: the recipe request is accomplished while the recipe being made is the order's; while
	/// a recipe is made, an item request is accomplished when a step of the request's type has added the item.
	/// </summary>
	public void UpdateRequestAccomplishment()
	{
		bool isRecipeMade = !RecipeManager.IsInstanceNull && RecipeManager.Instance.LastRecipeName == m_Recipe;
		Recipe recipe = RecipeManager.IsInstanceNull ? null : RecipeManager.Instance.Recipe;
		List<SpecialOrderRequest> itemRequests = m_Requests.FilterItems().ToList();
		foreach (SpecialOrderRequest request in m_Requests)
		{
			if (!itemRequests.Contains(request))
			{
				request.IsAccomplished = isRecipeMade;
			}
			else if (recipe != null)
			{
				request.IsAccomplished = false;
				for (int i = 0; i < recipe.NbRecipeSteps; i++)
				{
					RecipeStep step = recipe.GetRecipeStep(i);
					if (step.SpecialOrderType == request.RequestType && step.AddedItems.ContainsKey(request.RequestValue))
					{
						request.IsAccomplished = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Marks every request as not accomplished, for the next time the recipe is made.
	/// </summary>
	public void ResetRequests()
	{
		m_Requests.ForEach(request => request.IsAccomplished = false);
	}
	#endregion
}
