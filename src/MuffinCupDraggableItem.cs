using UnityEngine;

public class MuffinCupDraggableItem : DraggableItem
{
	private BoxCollider2D m_LandedInCollider;
	private bool m_NeedReset = true;

	public bool m_HandleMultiTouch;
	private int m_NumberofTouches;

	// Properties
	public BoxCollider2D CupHole
	{
		get{ return m_LandedInCollider; }
	}

	// Monobehaviour functions
	protected override void Start()
	{
		base.Start ();

		m_TouchableComponent.getTouchHandler().m_HandleMultipleTouch = m_HandleMultiTouch;
	}

	public void Enable()
	{
		GetComponent<BoxCollider2D>().enabled = true;
	}

	public void Disable()
	{
		GetComponent<BoxCollider2D>().enabled = false;
	}

	// DraggableItem functions
	public override void ResetInitialPosition()
	{
		if (m_NeedReset)
		{
			m_NeedReset = false;
			m_InitialPosition = transform.position;
		}
	}

	/// <summary>
	/// Occurs when touch began event called for this object.
	/// </summary>
	/// <param name='evt'>
	/// Evt.
	/// </param>
	public override bool OnTouchBegan(TouchEvent evt)
	{
		m_NumberofTouches++;

		return base.OnTouchBegan (evt);
	}
	
	/// <summary>
	/// Occurs when this object receives a touch end event.
	/// </summary>
	/// <param name='evt'>
	/// Evt.
	/// </param>
	public override void OnTouchEnded(TouchEvent evt)
	{
		if (m_NumberofTouches > 0)
			m_NumberofTouches--;

		if (m_NumberofTouches == 0) 
		{
			base.OnTouchEnded(evt);
		}
	}

	/// <summary>
	/// Occurs when our item's drop has been dragged inside a zone successfully.
	/// </summary>
	protected override void OnItemDropInsideZone()
	{
		if( m_TargetZones != null)
		{
			foreach( BoxCollider2D collider in m_TargetZones)
			{
				if(collider.OverlapPoint(transform.position))
				{
					collider.enabled = false;
					m_LandedInCollider = collider;
					break;
				}
			}
		}
		
		base.OnItemDropInsideZone();
	}
}
