using UnityEngine;

/// <summary>
/// Tilts a container to pour what it holds: while it is active, holding its touchable tilts the pouring item
/// (BeginPouring) and letting go sets it back up (PausePouring). Its hint shows the player to tilt it.
/// </summary>
public class PouringTilt : SubjectObserver
{
	#region Fields
	public BakingTouchableObject m_TouchableObject;
	public HintAnimation m_HintAnimation;

	private IPouring m_PouringItem;
	private bool m_IsActive;
	private bool m_IsTilted;
	#endregion

	#region Properties
	public IPouring PouringItem
	{
		set { m_PouringItem = value; }
	}

	/// <summary>
	/// Whether a hold tilts the container.
	/// </summary>
	public bool IsActive
	{
		get { return m_IsActive; }
		set
		{
			m_IsActive = value;
			if (m_TouchableObject != null)
			{
				m_TouchableObject.IsActive = value;
			}
			if (!value)
			{
				DisableHint();
			}
		}
	}
	#endregion

	#region MonoBehaviour Messages
	protected override void Start()
	{
		base.Start();
		if (m_TouchableObject != null)
		{
			m_TouchableObject.RegisterObserver(this);
			m_TouchableObject.IsActive = m_IsActive;
		}
	}
	#endregion

	#region Public Methods
	public void ActivateHint()
	{
		if (m_HintAnimation != null && m_IsActive)
		{
			m_HintAnimation.StartAnimation();
		}
	}

	public void DisableHint()
	{
		if (m_HintAnimation != null)
		{
			m_HintAnimation.StopAnimation();
		}
	}

	/// <summary>
	/// Ends the tilt under way, if any, without setting the container back up, and stops the hint.
	/// </summary>
	public void DestroyTilt()
	{
		m_IsTilted = false;
		DisableHint();
	}

	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (subject != m_TouchableObject || !(args is TouchableComponent.TouchableComponentState) || m_PouringItem == null)
		{
			return;
		}
		switch ((TouchableComponent.TouchableComponentState)args)
		{
			case TouchableComponent.TouchableComponentState.TouchBegan:
				if (m_IsActive)
				{
					m_IsTilted = true;
					m_PouringItem.BeginPouring();
				}
				break;
			case TouchableComponent.TouchableComponentState.TouchEnded:
			case TouchableComponent.TouchableComponentState.TouchCancelled:
				if (m_IsTilted)
				{
					m_IsTilted = false;
					m_PouringItem.PausePouring();
				}
				break;
		}
	}
	#endregion
}
