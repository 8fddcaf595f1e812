using UnityEngine;

/// <summary>
/// A canvas that paints where a finger touches or drags it. It takes the touches that begin on its collider,
/// one finger at a time, without keeping them from what lies beneath (two canvases over one surface both
/// paint); the touch's screen point is taken through the main camera to the box of the renderer that shows the
/// texture, and from there to the texture. While it is disabled it takes no touches.
/// </summary>
public class TouchableCanvas : Canvas, ITouchable
{
	#region Fields
	[SerializeField]
	protected bool m_IsEnabled = true;

	private TouchableComponent m_TouchableComponent;
	private Vector2 m_LastTouchPoint;
	#endregion

	#region Properties
	/// <summary>
	/// Whether touches paint the canvas.
	/// </summary>
	public bool IsEnabled
	{
		get { return m_IsEnabled; }
		set { m_IsEnabled = value; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(TouchHandler.Priority.Lowest);
		m_TouchableComponent.getTouchHandler().m_swallowsTouches = false;
		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = false;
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

	#region Public Methods
	/// <summary>
	/// Lets touches paint the canvas shown on the target's renderer.
	/// </summary>
	public void Enable(GameObject target)
	{
		m_Renderer = target.GetComponent<Renderer>();
		m_Renderer.material.mainTexture = CanvasTexture;
		IsEnabled = true;
	}

	public void Disable()
	{
		IsEnabled = false;
	}
	#endregion

	#region ITouchable
	public virtual bool OnTouchBegan(TouchEvent evt)
	{
		if (!IsEnabled)
		{
			return false;
		}
		m_LastTouchPoint = ToTexturePoint(evt.position);
		PaintStroke(m_LastTouchPoint, m_LastTouchPoint);
		return true;
	}

	public virtual void OnTouchMoved(TouchEvent evt)
	{
		if (!IsEnabled)
		{
			return;
		}
		Vector2 point = ToTexturePoint(evt.position);
		PaintStroke(m_LastTouchPoint, point);
		m_LastTouchPoint = point;
	}

	public virtual void OnTouchEnded(TouchEvent evt)
	{
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// The point of the texture under a screen point: 0 to 1 across and up the renderer's box.
	/// </summary>
	private Vector2 ToTexturePoint(Vector2 screenPosition)
	{
		Vector3 world = CameraManager.Instance.MainCamera.ScreenToWorldPoint(screenPosition);
		Bounds bounds = m_Renderer.bounds;
		return new Vector2((world.x - bounds.min.x) / bounds.size.x, (world.y - bounds.min.y) / bounds.size.y);
	}
	#endregion
}
