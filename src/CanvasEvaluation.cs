using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Judges the strokes painted on a canvas against checkpoints laid on a grid over the canvas's texture, which it
/// reads back (a canvas's texture is readable: it makes its own). It follows the touches that begin on its object's
/// collider (the canvas's own) while the canvas is enabled, beside the canvas; each time one ends, a stroke is
/// painted: it counts the checkpoints that the strokes have covered and tells its observers. It is completed once the
/// share covered reaches the completion ratio.
/// </summary>
public class CanvasEvaluation : Subject, ITouchable
{
	#region Fields
	// A checkpoint counts as covered from this alpha of the canvas up.
	private const float COVERED_ALPHA = 0.5f;

	/// <summary>
	/// The canvas whose strokes are judged.
	/// </summary>
	[SerializeField]
	private TouchableCanvas m_Canvas;

	/// <summary>
	/// Canvas pixels between two checkpoints, across and up.
	/// </summary>
	[SerializeField]
	private int m_CheckpointSpacing = 16;

	/// <summary>
	/// The share of the checkpoints that the strokes must cover.
	/// </summary>
	[SerializeField]
	private float m_CompletionRatio = 0.9f;

	private List<Vector2> m_Checkpoints = new List<Vector2>();
	private bool m_IsCompleted;
	private TouchableComponent m_TouchableComponent;
	#endregion

	#region Properties
	public bool IsCompleted
	{
		get { return m_IsCompleted; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Lowest);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
			m_TouchableComponent = null;
		}
	}
	#endregion

	#region ITouchable
	public bool OnTouchBegan(TouchEvent evt)
	{
		return m_Canvas.IsEnabled;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		m_IsCompleted = m_Checkpoints.Count > 0 && CoveredCheckpoints() >= m_CompletionRatio * m_Checkpoints.Count;
		NotifyObservers();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Lays the checkpoints on the grid over the canvas's texture as it is now.
	/// </summary>
	public void GenerateReadableTextureCheckpoints()
	{
		Texture2D texture = m_Canvas.CanvasTexture;
		m_Checkpoints.Clear();
		for (int y = m_CheckpointSpacing / 2; y < texture.height; y += m_CheckpointSpacing)
		{
			for (int x = m_CheckpointSpacing / 2; x < texture.width; x += m_CheckpointSpacing)
			{
				m_Checkpoints.Add(new Vector2(x, y));
			}
		}
	}

	/// <summary>
	/// Judges the canvas anew: no longer completed until the next stroke says so.
	/// </summary>
	public void Reset()
	{
		m_IsCompleted = false;
	}
	#endregion

	#region Private Methods
	private int CoveredCheckpoints()
	{
		Texture2D texture = m_Canvas.CanvasTexture;
		return m_Checkpoints.FindAll(point => texture.GetPixel((int)point.x, (int)point.y).a >= COVERED_ALPHA).Count;
	}
	#endregion
}
