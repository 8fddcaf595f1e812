using UnityEngine;

/// <summary>
/// Swallows the touches that begin on its enabled collider, so that the touchable parts of lower priority beneath it do
/// not get them.
/// </summary>
public class TouchBlocker : MonoBehaviour, ITouchable
{
	#region Fields
	public TouchHandler.Priority m_TouchPriority = TouchHandler.Priority.Interface6;

	private TouchableComponent m_TouchableComponent;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Start()
	{
		m_TouchableComponent = new TouchableComponent(this, true);
		m_TouchableComponent.RegisterTouchComponent(m_TouchPriority);
	}

	protected virtual void OnDestroy()
	{
		if (m_TouchableComponent != null)
		{
			m_TouchableComponent.UnregisterTouchComponent();
		}
	}
	#endregion

	#region ITouchable
	public bool OnTouchBegan(TouchEvent evt)
	{
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
	}

	public void OnTouchEnded(TouchEvent evt)
	{
	}
	#endregion
}
