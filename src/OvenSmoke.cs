using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The smoke that rises in an oven: its sprites grow more opaque as the dessert bakes.
/// </summary>
public class OvenSmoke : MonoBehaviour
{
	#region Fields
	[SerializeField]
	private List<Renderer> m_Renderers = new List<Renderer>();
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets the alpha of each smoke sprite, from 0 (clear) to 1.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		foreach (Renderer smokeRenderer in m_Renderers)
		{
			Color color = smokeRenderer.material.color;
			color.a = alpha;
			smokeRenderer.material.color = color;
		}
	}
	#endregion
}
