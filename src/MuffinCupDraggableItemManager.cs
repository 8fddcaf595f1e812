using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Muffin cup draggable item manager.
/// </summary>
public class MuffinCupDraggableItemManager : SubjectObserver
{		
	/// <summary>
	/// Message notified when list is empty.
	/// </summary>
	public const string EMPTY_LIST = "EMPTYLIST";

	/// <summary>
	/// The max dragged cups allowed.
	/// </summary>
	private const int CUP_TO_DRAG = 2;

	/// <summary>
	/// Reference to the muffin cups.
	/// </summary>
	[SerializeField]
	private List<MuffinCupDraggableItem> m_MuffinCups = null;

	/// <summary>
	/// The hint reference.
	/// </summary>
	[SerializeField]
	private CurveHint m_Hint = null;

	/// <summary>
	/// Flag to verify if this instance has been initialized
	/// </summary>
	private bool m_Initialized = false;
	
	/// <summary>
	/// The ordered drop SFX.
	/// </summary>
	[SerializeField]
	private AudioClip[] m_OrderedDropSFX = null;

	/// <summary>
	/// The current ordered drop SFX.
	/// </summary>
	private int m_CurrentOrderedDropSFX = 0;

	#region MonoBehaviour Messages
	/// <summary>
	/// Use this for initialization
	/// </summary>
	private void Awake()
	{
		if( m_Hint != null )
		{
			m_Hint.StartAnimation();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public void Initialize()
	{
		if( !m_Initialized )
		{
			m_Initialized = true;
		
			Enable();
			ResetInitialPosition();
		}
	}
	
	/// <summary>
	/// Sets the target anchor.
	/// </summary>
	/// <param name="plate">Plate.</param>
	public void SetAnchorTarget( GameObject plate )
	{
		BoxCollider2D[] dropZones = plate.GetComponentsInChildren<BoxCollider2D>();
		foreach (MuffinCupDraggableItem cup in m_MuffinCups)
		{
			cup.m_TargetZones = new List<BoxCollider2D>(dropZones);
		}
	}
	
	/// <summary>
	/// Enable this instance.
	/// </summary>
	public void Enable()
	{
		foreach( MuffinCupDraggableItem cup in m_MuffinCups )
		{
			cup.Enable();
		}
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void ResetInitialPosition()
	{
		foreach( MuffinCupDraggableItem cup in m_MuffinCups )
		{
			cup.ResetInitialPosition();
		}
		
		m_CurrentOrderedDropSFX = 0;
	}
	
	
	/// <summary>
	/// Disable this instance.
	/// </summary>
	public void Disable()
	{
		foreach( MuffinCupDraggableItem cup in m_MuffinCups )
		{
			cup.Disable();
		}
	}
	
	/// <summary>
	/// Registers the cup observer to this muffin cup manager and the muffin cup elements
	/// </summary>
	/// <param name="observer">Observer.</param>
	public void RegisterCupObserver( IObserver observer )
	{
		foreach( MuffinCupDraggableItem cup in m_MuffinCups )
		{
			cup.RegisterObserver( observer );
			cup.RegisterObserver( this );	
		}
	}
	
	/// <summary>
	/// Remove idle and dragging cups.
	/// </summary>
	/// <param name="cup">Cup.</param>
	public void Remove( MuffinCupDraggableItem cup )
	{
		RemoveCupFromList( cup );
		CheckIfEnd( cup );
	}

	/// <summary>
	/// Cups started to be dragged from tray.
	/// </summary>
	/// <param name="trayItemDraggedPosition">Tray item dragged position.</param>
	public void DraggingFromTray( Vector3 trayItemDraggedPosition, bool touchBegin = false )
	{
		ToggleDraggedCupRenderers( false );
	}

	/// <summary>
	/// The drag touch ended.
	/// </summary>
	/// <param name="trayItemDraggedPosition">Tray item dragged position.</param>
	public void DragTouchEnded( Vector3 trayItemDraggedPosition)
	{		
		m_MuffinCups[CUP_TO_DRAG].transform.position = trayItemDraggedPosition;

		ToggleDraggedCupRenderers();
		
		m_MuffinCups[CUP_TO_DRAG].OnTouchEnded( default(TouchEvent) );
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Toggles the renderers recursively of the dragged cup.
	/// </summary>
	/// <param name="enable">If set to <c>true</c> enable.</param>
	public void ToggleDraggedCupRenderers( bool enable = true )
	{
		Renderer[] renderers = m_MuffinCups[CUP_TO_DRAG].GetComponentsInChildren<Renderer>();
		foreach( Renderer render in renderers )
		{
			render.enabled = enable;
		}
	}
	
	/// <summary>
	/// Checks if list is empty
	/// </summary>
	/// <param name="cup">Cup.</param>
	private void CheckIfEnd( MuffinCupDraggableItem cup )
	{
		if( m_MuffinCups.Count == 0 )
		{
			NotifyObservers( EMPTY_LIST );
		}		
	}

	/// <summary>
	/// Removes the cup from list.
	/// </summary>
	/// <param name="cup">Cup.</param>
	private void RemoveCupFromList( MuffinCupDraggableItem cup )
	{
		if( m_MuffinCups.Count > 0 )
		{
			m_MuffinCups.Remove( cup );
		}
	}

	/// <summary>
	/// Plays the SFX.
	/// </summary>
	private void PlaySFX()
	{
		if( m_OrderedDropSFX != null && m_OrderedDropSFX.Length > 0 )
		{
			AudioManager.Instance.PlaySFX( m_OrderedDropSFX[ Mathf.Min( m_OrderedDropSFX.Length - 1, m_CurrentOrderedDropSFX ) ] );
			m_CurrentOrderedDropSFX++;
		}
	}
	#endregion
	
	#region Overrided Methods
	/// <summary>
	/// Raises the subject notification event.
	/// </summary>
	/// <param name="subject">Subject.</param>
	/// <param name="args">Arguments.</param>
	public override void OnNotify (ISubject subject, object args)
	{
		base.OnNotify (subject, args);
		
		if( subject is MuffinCupDraggableItem && args is DraggableItem.eState )
		{
			switch( (DraggableItem.eState)args )
			{
			case DraggableItem.eState.BACK_TO_INITAL:
				m_Hint.StartAnimation();
				break;
			case DraggableItem.eState.DRAG_START:
				m_Hint.StopAnimation();
				break;
			case DraggableItem.eState.DRAG_ENDED_INSIDE_ZONE:
				PlaySFX();
				break;
			}
		}
	}
	#endregion
}
