using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Shows a special order's item requests (the recipe request left out), one in each request container, with
/// separators between them; the containers left over are hidden.
/// </summary>
public class SpecialOrderItem : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The containers that show the requests, in order.
	/// </summary>
	public List<SpecialOrderRequestItem> m_RequestContainers = new List<SpecialOrderRequestItem>();

	/// <summary>
	/// The frame around the request containers.
	/// </summary>
	public Transform m_RequestContainerSize;

	/// <summary>
	/// The separators between the containers: the first one stands between the first two requests.
	/// </summary>
	[SerializeField]
	protected List<GameObject> m_RequestSeparators = new List<GameObject>();

	/// <summary>
	/// The size a request's icon is fitted to; none leaves the icons as they are.
	/// </summary>
	[SerializeField]
	protected Vector2 m_CellSize = Vector2.zero;

	protected SpecialOrder m_SpecialOrder;
	protected int m_ShowCount;
	#endregion

	#region Properties
	/// <summary>
	/// The number of requests shown.
	/// </summary>
	public int ShowCount
	{
		get { return m_ShowCount; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Shows the item requests of the order; with updateStar, each request's completion star follows whether it is
	/// accomplished.
	/// </summary>
	public virtual void UpdateItem(SpecialOrder specialOrder, bool updateStar = false)
	{
		m_SpecialOrder = specialOrder;
		List<SpecialOrderRequest> requests = specialOrder.Requests.FilterItems().ToList();
		m_ShowCount = Mathf.Min(requests.Count, m_RequestContainers.Count);

		for (int i = 0; i < m_RequestContainers.Count; i++)
		{
			m_RequestContainers[i].gameObject.SetActive(i < m_ShowCount);
			if (i < m_ShowCount)
			{
				UpdateRequest(i, requests[i], m_CellSize, m_CellSize != Vector2.zero);
				if (updateStar)
				{
					m_RequestContainers[i].ShowCompletionStar();
				}
			}
		}
		for (int i = 0; i < m_RequestSeparators.Count; i++)
		{
			m_RequestSeparators[i].SetActive(i < m_ShowCount - 1);
		}
	}

	/// <summary>
	/// Pulses the requests shown that are not accomplished.
	/// </summary>
	public void PulseUnaccomplishedRequests()
	{
		for (int i = 0; i < m_ShowCount; i++)
		{
			m_RequestContainers[i].Pulse(!m_RequestContainers[i].Request.IsAccomplished);
		}
	}

	public void StopPulsingRequest()
	{
		foreach (SpecialOrderRequestItem container in m_RequestContainers)
		{
			container.Pulse(false);
		}
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Shows the request in the container of the index, its icon fitted to the cell size when resize is set.
	/// </summary>
	protected virtual void UpdateRequest(int index, SpecialOrderRequest request, Vector2 cellSize, bool resize)
	{
		m_RequestContainers[index].UpdateRequest(request, resize, cellSize);
	}
	#endregion
}
