/*
 * Coordinates a set of threading laces and the draggable objects placed on them. It observes each
 * lace added to it and the objects, and puts a new object into the first lace with room. When an
 * object's drag state changes, it moves the object between laces or destroys it. Lace events and
 * object drag states arrive through OnNotify and are re-broadcast to this controller's own
 * observers as eThreadEvents values. The combined full/not-full state of all laces is broadcast as
 * eThreadState. InitializeThreadingLaces builds each lace's curves, which the closest-lace search
 * and the drag logic then query.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThreadController : SubjectObserver
{	
	public delegate void ThreadLaceEventDelegate(ThreadableObject threadableObject);
	/// <summary>
	/// Invoked with the object after it is placed in a lace, either by AddThreadableObject or by a
	/// release inside a lace's safe zone; null means no listener.
	/// </summary>
	public ThreadController.ThreadLaceEventDelegate m_OnThreadableObjectAdded;
	/// <summary>
	/// Invoked when a released object is outside every safe zone and is about to be destroyed, and
	/// also when an object that is not new is inserted into a lace on release.
	/// </summary>
	public ThreadController.ThreadLaceEventDelegate m_OnThreadableObjectRemoved;
	
	/// <summary>
	/// Used both as the Id of every lace's path and as the material resource path passed to
	/// SetMaterial.
	/// </summary>
	protected const string THREAD_PATH_ID = "ThreadPath"; 
	
	[SerializeField]
	protected List<ThreadingLace> m_ThreadingLaces;
	[SerializeField]
	protected Transform m_ThreadingLaceAnchor;
	
	/// <summary>
	/// The last full state that was broadcast; SendThreadingLaceState compares against it so FULL
	/// and NOT_FULL are sent only on transitions.
	/// </summary>
	protected bool m_ThreadingLaceWasPreviouslyFull = false;
	/// <summary>
	/// The width given to SetMaxThreadableObjectWidth; AddThreadableObject restores each lace's
	/// limit from it after its per-object override.
	/// </summary>
	private float m_BiggestThreadableObject;
	
	#region Properties
	public List<ThreadingLace> ThreadingLaces 	{ get { return m_ThreadingLaces; } }
	public Transform ThreadingLaceAnchor 		{ get { return m_ThreadingLaceAnchor; } set { m_ThreadingLaceAnchor = value; } }
	
	// Is full if all lace is full
	public bool ThreadingLaceIsFull 
	{ 
		get
		{ 
			// Starts true and ANDs in each lace, so with no laces at all the controller reports
			// full.
			bool isFull = true;
			
			foreach(ThreadingLace thread in m_ThreadingLaces)
			{
				isFull &= thread.ThreadingLaceFull;
			}
			
			return isFull;
		}
	}
	#endregion
	
	#region Initialization
	public ThreadController() : base()
	{
		m_ThreadingLaces = new List<ThreadingLace>();
	}
	#endregion
	
	#region Virtual Functions
	public virtual void AddThreadingLace(ThreadingLace threadingLace)
	{
		// Duplicates are ignored, so this method registers the controller on a given lace at most
		// once.
		if(!m_ThreadingLaces.Contains(threadingLace))
		{
			m_ThreadingLaces.Add(threadingLace);
			threadingLace.RegisterObserver(this);
		}
	}
	
	public virtual void ClearThreadingLaces()
	{
		// Unregisters before clearing so no removed lace keeps notifying this controller.
		foreach(ThreadingLace thread in m_ThreadingLaces)
		{
			thread.UnregisterObserver(this);
		}
		
		m_ThreadingLaces.Clear();
	}
	
	public virtual void AddThreadableObject(ThreadableObject threadableObject)
	{
		// Add the object in the first ThreadingLace where its available
		bool objectAdded = false;
		
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			// Each lace tried rescales the object to that lace's multiplier and sets the lace's
			// width limit to the object's world width, so the fullness checks below are measured
			// for this object.
			threadableObject.transform.localScale = Vector3.one * threadingLace.ThreadableObjectScaleMultiplier;
			threadingLace.MaxThreadableObjectWidth = threadableObject.Bounds.size.x * threadingLace.transform.lossyScale.x;
			
			// Remove last items added while thread is full
			while(ThreadingLaceIsFull)
			{
				// While every lace reports full, the most recently added object of the last lace
				// in the list is removed, freeing room before the placement check.
				ThreadingLace threadTmp = m_ThreadingLaces[m_ThreadingLaces.Count - 1];
				threadTmp.RemoveLastThreadableObjectAdded();
			}
			
			if(!threadingLace.ThreadingLaceFull)
			{
				// Passes false here, whereas a release onto an empty lace passes true.
				threadingLace.AddThreadableObject(threadableObject, false);
				objectAdded = true;
				
				// NEW fires only the first time an object is placed; the flag is then cleared so
				// later placements don't count as new.
				if(threadableObject.IsNewThreadableObject)
				{
					NotifyObservers(ThreadController.eThreadEvents.NEW);
					threadableObject.IsNewThreadableObject = false;	
				}
				
				if(m_OnThreadableObjectAdded != null)
					m_OnThreadableObjectAdded(threadableObject);
				
				break;
			}
		}
		
		// Destroy the object if it could not be added
		if(!objectAdded)
		{
			// An object that no lace accepted is detached from this observer and destroyed; with
			// an empty lace list this always happens.
			threadableObject.UnregisterObserver(this);
			GameObject.Destroy(threadableObject.gameObject);
		}
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			// Restores every lace's limit from the stored width; for example, width 40 and
			// lossyScale.x 0.5 give 40 / 2 * 0.5 = 10.
			threadingLace.MaxThreadableObjectWidth = m_BiggestThreadableObject / 2f * threadingLace.transform.lossyScale.x;
		}

		SendThreadingLaceState();
	}
	
	public virtual ThreadingLace FindClosestThreadingLace(Vector2 position)
	{
		ThreadingLace closestThread = null;
		// Starts at float.MaxValue so the first lace always wins the comparison; with no laces the
		// result is null, and on a tie the earlier lace is kept because the test is strict.
		float closestDistance = float.MaxValue;
		
		// Find ThreadingLace that is closest to the object's current position
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			Vector2 closestPointOnCurve = threadingLace.ThreadPath.Bezier.ClosestPointOnBezier(position);
			float distanceToThread = Vector2.Distance(position, closestPointOnCurve);
			
			if(distanceToThread < closestDistance)
			{
				closestDistance = distanceToThread;
				closestThread = threadingLace;
			}
		}
		
		return closestThread;
	}
	
	// Check if all laces are empty
	public virtual bool AreAllThreadingLacesEmpty()
	{
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			// Returns on the first non-empty lace; an empty lace list counts as all empty.
			if(threadingLace.ThreadableObjects.Count > 0)
				return false;
		}
		
		return true;
	}
	
	public virtual void EnableAllThreadableObjects()
	{
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			threadingLace.EnableAllThreadableObjects();
		}
	}
	
	public virtual void DisableAllThreadableObjects()
	{
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			threadingLace.DisableAllThreadableObjects();
		}
	}

	public virtual void InitializeThreadingLaces()
	{
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			threadingLace.ThreadPath.BuildBezier();
			
			// The decoration rail is optional and is built only when assigned.
			if(threadingLace.ThreadPath.DecorationRailBezier != null)
				threadingLace.ThreadPath.DecorationRailBezier.BuildBezier();
			
			threadingLace.ThreadPath.Id = THREAD_PATH_ID;
			threadingLace.ThreadPath.SetMaterial(THREAD_PATH_ID);
		}
	}
	
	public virtual void RebuildCurves()
	{
		// Rebuilds only the main curve of each lace, not the decoration rail.
		foreach(ThreadingLace threadingLace in m_ThreadingLaces)
		{
			threadingLace.ThreadPath.BuildBezier();
		}
	}
	
	public virtual void SetMaxThreadableObjectWidth(float width)
	{
		foreach(ThreadingLace threadingLace in ThreadingLaces)
		{
			// Half the width, scaled by the lace's world x scale; AddThreadableObject uses the
			// same formula afterwards.
			float scaleModifier = width / 2f * threadingLace.transform.lossyScale.x;
			threadingLace.MaxThreadableObjectWidth = scaleModifier;
		}
		m_BiggestThreadableObject = width;
	}
	#endregion
	
	#region Virtual Methods
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);
		
		if(subject is ThreadableObject)
		{
			ThreadableObject threadableObjectUpdated = (ThreadableObject)subject;

			// Object updates are handled only when they carry a dictionary and the object is
			// enabled; the closest lace is computed once from the object's position for both
			// states.
			if(args is Dictionary<string, object> && threadableObjectUpdated.IsEnabled)
			{
				Dictionary<string, object> dicArgs = (Dictionary<string, object>)args;
				
				if(dicArgs.ContainsKey("State"))
				{
					ThreadableObject.eThreadableObjectState state = (ThreadableObject.eThreadableObjectState)dicArgs["State"];
					ThreadingLace closestThread = FindClosestThreadingLace(threadableObjectUpdated.transform.position);
					
					// WHILE DRAGING
					if(state == ThreadableObject.eThreadableObjectState.DRAGGING)
					{
						// The object keeps this lace to aim its rotation at while dragged.
						threadableObjectUpdated.ClosestThreadingLace = closestThread;
						
						// Remove it from all other ThreadingLaces, then insert in the closest
						foreach(ThreadingLace thread in m_ThreadingLaces) 
						{
							// The object is taken out of every lace on each drag update, so it
							// belongs to no lace while held.
							thread.RemoveThreadableObject(threadableObjectUpdated);
						}
						
						bool dragCloseToEdge = false;
						
						// Inside the nearest lace's safe zone, that lace shifts its objects to
						// open a gap where the object would drop.
						if(closestThread.IsInSafeZone(threadableObjectUpdated.transform.position))
						{
							closestThread.ShiftThreadableObjectsAtClosestOpening(threadableObjectUpdated);
							dragCloseToEdge = true;
						}
						
						foreach(ThreadingLace thread in m_ThreadingLaces) 
						{
							// Clears the gap on every lace except the one just shifted, or on all
							// laces when the object is outside the safe zone.
							if(!dragCloseToEdge || thread != closestThread)
								thread.RemoveShift();
						}
					
						SendThreadingLaceState();
					}
					// WHEN TOUCH IS RELEASED 
					else if(state == ThreadableObject.eThreadableObjectState.IDLE)
					{						
						// Insert it in the closest 
						if(closestThread.IsInSafeZone(threadableObjectUpdated.transform.position))
						{
							if(!closestThread.ThreadableObjects.Contains(threadableObjectUpdated))
							{
								// Insert places the object among existing ones; an empty lace
								// receives it through AddThreadableObject with true.
								if(closestThread.ThreadableObjects.Count > 0)
									closestThread.InsertThreadableObject(threadableObjectUpdated);
								else
									closestThread.AddThreadableObject(threadableObjectUpdated, true);
								
								
								if(m_OnThreadableObjectAdded != null)
									m_OnThreadableObjectAdded(threadableObjectUpdated);
								
								if(threadableObjectUpdated.IsNewThreadableObject)
								{
									NotifyObservers(ThreadController.eThreadEvents.NEW);
									threadableObjectUpdated.IsNewThreadableObject = false;	
								}
								else if(m_OnThreadableObjectRemoved != null)
									m_OnThreadableObjectRemoved(threadableObjectUpdated);
							}
							else if(threadableObjectUpdated.transform.parent == null)
							{
								threadableObjectUpdated.transform.parent = closestThread.transform;
							}
						}
					}
					
					
					// Remove the threadable object from the threading lace if it was picked up from a spot
					if(state == ThreadableObject.eThreadableObjectState.IDLE)
					{
						// Runs after the insert step. The object is removed from every lace whose
						// safe zone does not contain it. If no safe zone contains it, it is
						// destroyed and DELETED is broadcast.
						bool objectStillOnAThread = false;
						
						foreach(ThreadingLace thread in m_ThreadingLaces)
						{
							if(!thread.IsInSafeZone(threadableObjectUpdated.transform.position))
								thread.RemoveThreadableObject(threadableObjectUpdated);
							else
								objectStillOnAThread = true;
						}
						
						// Dragged outside of thread tray, destroy object
						if(!objectStillOnAThread)
						{
							if(m_OnThreadableObjectRemoved != null)
								m_OnThreadableObjectRemoved(threadableObjectUpdated);
							
							GameObject.Destroy(threadableObjectUpdated.gameObject);
							
							NotifyObservers(ThreadController.eThreadEvents.DELETED);
						}
					}
				}
			}
		}
		else if(subject is ThreadingLace)
		{
			if(args is ThreadingLace.eThreadableObjectSlide)
			{
				ThreadingLace.eThreadableObjectSlide slideState = (ThreadingLace.eThreadableObjectSlide)args;
				
				// Slide states from a lace map one to one onto SLIDE_STARTED, SLIDE_ENDED and
				// INSERTED.
				switch(slideState)
				{
				case ThreadingLace.eThreadableObjectSlide.STARTED:
					NotifyObservers(ThreadController.eThreadEvents.SLIDE_STARTED);
					break;
				case ThreadingLace.eThreadableObjectSlide.ENDED:
					NotifyObservers(ThreadController.eThreadEvents.SLIDE_ENDED);
					break;
				
				case ThreadingLace.eThreadableObjectSlide.NO_SLIDE:
					NotifyObservers(ThreadController.eThreadEvents.INSERTED);
					break;
				}
			}
			else if(args is ThreadingLace.eThreadableObjectEvents)
			{
				ThreadingLace.eThreadableObjectEvents threadEvent = (ThreadingLace.eThreadableObjectEvents)args;
				
				switch(threadEvent)
				{
					case ThreadingLace.eThreadableObjectEvents.DELETED:
						NotifyObservers(ThreadController.eThreadEvents.DELETED);
						break;
					
					case ThreadingLace.eThreadableObjectEvents.SHIFTED:
						NotifyObservers(ThreadController.eThreadEvents.SHIFTED);
						break;
				}
				
				// Fullness is re-checked for any lace event except the enum's default value, after
				// the event itself has been forwarded.
				if(threadEvent != default(ThreadingLace.eThreadableObjectEvents))
				{
					SendThreadingLaceState();
				}
			}
		}
	}
	
	protected virtual void SendThreadingLaceState()
	{
		// Edge-triggered: going from not full to full sends FULL once, and further calls while
		// full send nothing until some lace frees room.
		if(ThreadingLaceIsFull == true && !m_ThreadingLaceWasPreviouslyFull)
		{
			m_ThreadingLaceWasPreviouslyFull = true;
			NotifyObservers(ThreadController.eThreadState.FULL);
		}
		else if(ThreadingLaceIsFull == false && m_ThreadingLaceWasPreviouslyFull)
		{
			m_ThreadingLaceWasPreviouslyFull = false;
			NotifyObservers(ThreadController.eThreadState.NOT_FULL);
		}
		
	}
	#endregion

	#region Helper Enums
	/// <summary>
	/// Passed as args to this controller's observers.
	/// </summary>
	public enum eThreadEvents
	{
		DELETED = 0,
		INSERTED = 1,
		NEW = 2,
		SHIFTED = 3,
		SLIDE_ENDED = 4,
		SLIDE_STARTED = 5
	}
	
	public enum eThreadState
	{
		FULL = 0,
		NOT_FULL = 1
	}
	#endregion
}
