using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;


public class ThreadingController : ItemManager { 

	private const string DEFAULT_THREADING_LACE_PREFAB_PATH = "Prefabs/ThreadingLace"; 
    public delegate void OnScrollItemSelected(ScrollDataItem dataItem); 	/*!< \brief a delegate Item for selecting a scroll object*/ 
    public OnScrollItemSelected m_ScrollItemSelected; 
    public System.Action<ItemContainer> m_OnItemTouchDrag; 	/*!< an Action of ItemContainer for dragging*/ 
    public System.Action<ItemContainer> m_OnItemTouchDrop; 	/*!< an Action of ItemContainer for dropping*/ 
    public System.Action<ItemContainer> m_OnItemTouchTap; 	/*!< an Action of ItemContainer for tapping*/ 
    public delegate void ThreadingEventDelegate(); 	/*!< \brief a delegate for our Threading Controllers event system*/ 
    public ThreadingEventDelegate m_OnThreadableObjectCreation; 	/*!< // sent on ThreadableObject creation */ 
    public ThreadingEventDelegate m_OnThreadableObjectDeletion; 	/*!< // sent on ThreadableObject deletion */ 
    public ThreadingEventDelegate m_OnThreadableObjectInsertion; 	/*!< // sent on ThreadableObject insertion */ 
    public ThreadingEventDelegate m_OnThreadableObjectShifted; 	/*!< // sent on ThreadableObject shifting */ 
    public ThreadingEventDelegate m_OnThreadableObjectSlideEnded; 	/*!< // sent on ThreadableObject slide ended */ 
    public ThreadingEventDelegate m_OnThreadableObjectSlideStarted; 	/*!< // sent on ThreadableObject slide start (useful if the mechanism method uses the sliding like a belt) */ 
    public ThreadingEventDelegate m_OnThreadingLaceFull; 	/*!< // sent on ThreadingLace full (ex: thread is full and sends event to do something) */ 
    public ThreadingEventDelegate m_OnThreadingLaceNotFull; 	/*!< // sent on ThreadingLace NOT full */ 

    [SerializeField]
	protected AudioClip						m_ThreadableObjectInsertedSFX; /*!< audio clip for putting down an object*/ 
	[SerializeField]
	protected AudioClip						m_ThreadableObjectRemovedSFX; /*!< audio clip for removing object*/ 
	[SerializeField]
	protected List<AudioClip>				m_ThreadableObjectShiftSFX; /*!< List of audio clips for threadable object shifting sounds for random picking*/ 
	[SerializeField]
	protected List<AudioClip>				m_ThreadableObjectSlidingSFX; /*!< list of audio clips for threadable object sliding sounds play in order of list*/ 
	[SerializeField]
	protected AudioClip						m_ThreadableObjectSlideEndSFX; /*!< audio clip for the sound effect playing for when the audio clip stops sliding */ 
	[SerializeField]
	protected string						m_ThreadingLacePrefabPath = DEFAULT_THREADING_LACE_PREFAB_PATH; /*!< string path to the threading code prefab*/ 

	protected StoppableCoroutine				m_ThreadableObjectSlidingCoroutine; /*!< stoppable coroutine*/ 
    protected ThreadController m_ThreadController; /*!< class for thread controller that controls the threading interactions */ 
	protected bool m_IsDragging; /*!< has the object been grabbed and currently being moved */ 
	

	public ThreadController ThreadController
	{
		get
		{
			return m_ThreadController;
		}
		set
		{
			m_ThreadController = value;
		}
	}
		
	protected override void Start()
	{
		base.Start();
		LoadThreadController(m_ThreadingLacePrefabPath);	
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		if (m_ThreadController != null)
		{
			m_ThreadController.UnregisterObserver(this);
		}
		
		UnloadThreadController();
	}
	
	public virtual void LoadThreadController(string prefabPath)
	{
		if (string.IsNullOrEmpty(prefabPath))
		{
			return;
		}

		if (null == m_ThreadController)
		{
			GameObject prefab = Resources.Load(prefabPath) as GameObject;
			if (null != prefab)
			{
				GameObject instantiatedPrefab = GameObject.Instantiate(prefab) as GameObject;
				m_ThreadController = instantiatedPrefab.GetComponent<ThreadController>();
				if (m_ThreadController != null)
				{
					m_ThreadController.RegisterObserver(this);
				}
				else
				{
					Debug.LogError("Loaded prefab but failed to get ThreadControllerComponent.");
				}
			}
			else
			{
				Debug.LogError("Failed to load prefab.");
			}		
		}
	}

	public virtual void CalculateMaxThreadableObjectWidth(ScrollData scrollData)
	{
		float maxThreadableObjectWidth = float.MinValue;
		foreach (ScrollDataItem dataItem in scrollData.m_ComponentList)
		{
			ThreadableObject threadableObject = dataItem.m_ToBeDisplayed.GetComponent<ThreadableObject>();
			if (threadableObject != null)
			{			
				if (threadableObject.Bounds.size.x > maxThreadableObjectWidth)
				{
					maxThreadableObjectWidth = threadableObject.Bounds.size.x;
				}
			}
		}
		
		if (m_ThreadController != null)
		{
			m_ThreadController.SetMaxThreadableObjectWidth(maxThreadableObjectWidth);
		}
	}
	
	protected virtual void OnThreadableObjectCreation()
	{
		if (m_OnThreadableObjectCreation != null)
		{
			m_OnThreadableObjectCreation();
		}
	}
	
	protected virtual void OnThreadableObjectDeletion()
	{
		if (m_OnThreadableObjectDeletion != null)
		{
			m_OnThreadableObjectDeletion();
		}
		
		AudioManager.Instance.PlaySFX(m_ThreadableObjectRemovedSFX);
	}
	
	protected virtual void OnThreadableObjectInsertion()
	{
		if (m_OnThreadableObjectInsertion != null)
		{
			m_OnThreadableObjectInsertion();
		}

		AudioManager.Instance.PlaySFX(m_ThreadableObjectInsertedSFX);
	}
	
	protected virtual void OnThreadableObjectShifted()
	{
		if (m_OnThreadableObjectShifted != null)
		{
			m_OnThreadableObjectShifted();
		}
		//play random sound effect	
		if(m_ThreadableObjectShiftSFX.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, m_ThreadableObjectShiftSFX.Count);
			AudioManager.Instance.PlaySFX(m_ThreadableObjectShiftSFX[index]); 
		} 
	}
	
	protected virtual void OnThreadableObjectSlideStarted()
	{
		if (m_OnThreadableObjectSlideStarted != null)
		{
			m_OnThreadableObjectSlideStarted();
		}
		
		// This is a gradual sound, so we want to make sure it's stopped if it's already playing (as a coroutine).
		if (m_ThreadableObjectSlidingCoroutine != null)
		{
			m_ThreadableObjectSlidingCoroutine.Stop();
		}	
		
		m_ThreadableObjectSlidingCoroutine = this.StartStoppableCoroutine(ThreadableObjectSlidingSFXCoroutine(), true);
	}
	
	protected virtual void OnThreadableObjectSlideEnded()
	{
		if (m_OnThreadableObjectSlideEnded != null)
		{
			m_OnThreadableObjectSlideEnded();
		}
		
		if (m_ThreadableObjectSlidingCoroutine != null)
		{
			m_ThreadableObjectSlidingCoroutine.Stop();
			m_ThreadableObjectSlidingCoroutine = null;
		}
		
		if(null != m_ThreadableObjectSlideEndSFX) 
		{
			AudioManager.Instance.PlaySFX(m_ThreadableObjectSlideEndSFX);
		}
	}
	
	protected virtual void OnThreadingLaceFull()
	{
		if (m_OnThreadingLaceFull != null)
		{
			m_OnThreadingLaceFull();
		}
	}
	
	protected virtual void OnThreadingLaceNotFull()
	{
		if (m_OnThreadingLaceNotFull != null)
		{
			m_OnThreadingLaceNotFull();
		}
	}
	
	protected virtual void HandleThreadingLaceEvent(ThreadController.eThreadEvents threadingLaceEvent)
	{
		switch (threadingLaceEvent)
		{
		case ThreadController.eThreadEvents.DELETED:
			OnThreadableObjectDeletion();
			break;
		case ThreadController.eThreadEvents.INSERTED:
			OnThreadableObjectInsertion();
			break;
		case ThreadController.eThreadEvents.NEW:
			OnThreadableObjectCreation();
			break;
		case ThreadController.eThreadEvents.SHIFTED:
			OnThreadableObjectShifted();
			break;
		case ThreadController.eThreadEvents.SLIDE_STARTED:
			OnThreadableObjectSlideStarted();
			break;
		case ThreadController.eThreadEvents.SLIDE_ENDED:
			OnThreadableObjectSlideEnded();
			break;
		}
	}
	
	protected virtual void HandleThreadState(ThreadController.eThreadState threadingLaceState)
	{
		switch (threadingLaceState)
		{
		case ThreadController.eThreadState.FULL:
			OnThreadingLaceFull();
			break;
		case ThreadController.eThreadState.NOT_FULL:
			OnThreadingLaceNotFull();
			break;
		}
	}
	
	protected virtual IEnumerator ThreadableObjectSlidingSFXCoroutine()
	{
		foreach (AudioClip soundEffect in m_ThreadableObjectSlidingSFX)
		{
			if (soundEffect != null)
			{
				AudioManager.Instance.PlaySFX(soundEffect);
				yield return new WaitForSeconds(soundEffect.length);
			}
		}
		
		m_ThreadableObjectSlidingCoroutine = null;
	}
	
	protected virtual void UnloadThreadController()
	{
		if (m_ThreadController != null)
		{
			GameObject.Destroy(m_ThreadController.gameObject);
			m_ThreadController = null;
		}
	}
	
	protected virtual void SetMaxThreadableObjectWidth(float width)
	{
		if (m_ThreadController != null)
		{
			m_ThreadController.SetMaxThreadableObjectWidth(width);
		}
	}
	
	protected override void OnItemTouchDrag(ItemContainer itemContainer)
	{
		base.OnItemTouchDrag (itemContainer);
		if (m_OnItemTouchDrag != null) 
		{
			m_OnItemTouchDrag(itemContainer);
		}
		
		// There must be a thread to add a threadable object to.
		if (null == m_ThreadController || m_ThreadController.ThreadingLaces.Count == 0 || m_IsDragging)
		{
			return;	
		} 
			
		ThreadableObject threadableObject = itemContainer.Item.GetComponent<ThreadableObject>();
		if (threadableObject != null)
		{				
			threadableObject.RegisterObserver(m_ThreadController);
			threadableObject.IsEnabled = true;

			if (FlowManager.Instance.CurrentView.transform != null)
			{
				threadableObject.transform.parent = FlowManager.Instance.CurrentView.transform;
			}
			else
			{
				threadableObject.transform.parent = null;
			}
		}
		m_IsDragging = true;
	}
	
	protected override void OnItemTouchDrop(ItemContainer itemContainer)
	{
		base.OnItemTouchDrop(itemContainer);
		if (m_OnItemTouchDrop != null) 
		{
			m_OnItemTouchDrop(itemContainer);
		}
		if (m_ThreadController == null)
		{						
			Destroy(itemContainer.gameObject);
			return;		
		}

		m_IsDragging = false;
	}

	protected override void OnItemTouchTap(ItemContainer itemContainer)
	{
		base.OnItemTouchTap(itemContainer);
		if (m_OnItemTouchTap != null)
		{
			m_OnItemTouchTap(itemContainer);
		}

		// There must be a thread to add a threadable object to.
		if (null == m_ThreadController)
		{
			return;
		}
		
		if (itemContainer != null)
		{
			ThreadableObject threadableObject = itemContainer.Item.GetComponent<ThreadableObject>();
			
			if (threadableObject != null)
			{
				// when the item is touched, clone the threadable object. the clone is responsible for dragging around.
				ThreadableObject newThreadableObject = GameObject.Instantiate(threadableObject) as ThreadableObject;
				threadableObject.Clone(ref newThreadableObject);
				m_ThreadController.AddThreadableObject(newThreadableObject);
				newThreadableObject.RegisterObserver(m_ThreadController);
				newThreadableObject.IsEnabled = true;
			}
		}
		
		m_IsDragging = false;

	}
	
	protected override void OnScrollSelectItem(ScrollDataItem dataItem)
	{
		base.OnScrollSelectItem(dataItem);
		
		if (m_ScrollItemSelected != null)
		{
			m_ScrollItemSelected(dataItem);
		}
	}
	
	public override void OnNotify(ISubject subject, System.Object args)
	{
		base.OnNotify(subject, args);
		if (subject is ThreadController)
		{
			if (args is ThreadController.eThreadEvents)
			{
				HandleThreadingLaceEvent((ThreadController.eThreadEvents)args);	
			}
			else if (args is ThreadController.eThreadState)
			{
				HandleThreadState((ThreadController.eThreadState)args);
			}
		}
	}
}
