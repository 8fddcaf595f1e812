using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tool that greases an item in a grease step: the item's canvases, once given to it, paint with its brush.
/// </summary>
public class GreaseTool : ApplianceTool
{
	#region Fields
	[SerializeField]
	protected Texture2D m_BrushTexture;
	[SerializeField]
	protected float m_BrushScale = 1.0f;
	#endregion

	#region Properties
	/// <summary>
	/// The canvases that the tool greases: each takes the tool's brush.
	/// </summary>
	public List<RevealingCanvas> Canvas
	{
		set
		{
			foreach (RevealingCanvas canvas in value)
			{
				canvas.BrushTexture = m_BrushTexture;
				canvas.BrushScale = m_BrushScale;
			}
		}
	}
	#endregion
}
