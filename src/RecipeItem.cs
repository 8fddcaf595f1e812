using UnityEngine;

/// <summary>
/// An object of a recipe (bowl, dessert, appliance tool, ingredient ...) that the recipe manager keeps from step to
/// step under the ID of its recipe component. A step view sets it up with where it stands in the step and whether it
/// comes in and goes out with the step; the step's item positionner then displays and hides it: it slides in from the
/// side of the screen (or moves from where the step before left it) at the positionner's speed, and slides out when
/// the step changes, telling its observers when it is DISPLAYED and HIDDEN.
/// </summary>
public class RecipeItem : SubjectObserver
{
	#region Types
	public enum eItemState
	{
		HIDDEN,
		DISPLAYED
	}
	#endregion

	#region Fields
	/// <summary>
	/// The item's shadow on the table, if it has one.
	/// </summary>
	public ItemShadow m_Shadow;

	protected string m_ItemID = string.Empty;
	protected string m_CopyFromID = string.Empty;

	/// <summary>
	/// Set while the item slides out of the screen.
	/// </summary>
	protected bool m_IsMarkedAsHiding;

	private Vector3 m_DisplayPosition;
	private Vector3 m_DisplayScale = Vector3.one;
	private bool m_FromLeftSide = true;
	private bool m_EntersWithStep = true;
	private bool m_ExitsWithStep = true;
	private bool m_ShouldMove = true;
	private InterpolationAnimation m_Movement;
	private System.Action m_OnMovementEnded;
	#endregion

	#region Properties
	public string ItemID
	{
		get { return m_ItemID; }
		set { m_ItemID = value; }
	}

	/// <summary>
	/// The ID of the component this item copies, if any.
	/// </summary>
	public string CopyFromID
	{
		get { return m_CopyFromID; }
		set { m_CopyFromID = value; }
	}

	public bool MarkedAsHiding
	{
		get { return m_IsMarkedAsHiding; }
	}
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
	}

	protected override void OnDestroy()
	{
		StopMovement();
		base.OnDestroy();
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Sets where the item stands in the step (world position and scale), the side it comes in from, whether it slides
	/// in with the step (the step before did not use it) and out after it (the step after does not use it), and
	/// whether it moves to its place or is put there.
	/// </summary>
	public void SetupRecipeItem(Vector3 displayPosition, Vector3 displayScale, bool fromLeftSide, bool entersWithStep, bool exitsWithStep, bool shouldMove)
	{
		m_DisplayPosition = displayPosition;
		m_DisplayScale = displayScale;
		m_FromLeftSide = fromLeftSide;
		m_EntersWithStep = entersWithStep;
		m_ExitsWithStep = exitsWithStep;
		m_ShouldMove = shouldMove;
	}

	/// <summary>
	/// Shows the item at its place: it slides in from its side when it enters with the step, moves there from where it
	/// is when it should move, else is put there; then it is DISPLAYED and onDisplayed is called.
	/// </summary>
	public virtual void Display(float velocity, System.Action onDisplayed)
	{
		m_IsMarkedAsHiding = false;
		gameObject.SetActive(true);
		transform.localScale = m_DisplayScale;
		if (m_EntersWithStep)
		{
			transform.position = OffScreenPosition(m_FromLeftSide);
		}
		MoveTo(m_EntersWithStep || m_ShouldMove ? m_DisplayPosition : transform.position, velocity, () =>
		{
			transform.position = m_DisplayPosition;
			NotifyObservers(eItemState.DISPLAYED);
			OnItemDisplayed();
			if (onDisplayed != null)
			{
				onDisplayed();
			}
		});
	}

	/// <summary>
	/// Hides the item when its step ends: it slides out to the left when the recipe goes on (to the right when it goes
	/// back) and is deactivated, unless the step it goes to uses it too; then it is HIDDEN and onHidden is called.
	/// </summary>
	public virtual void Hide(float velocity, bool toNextStep, System.Action onHidden)
	{
		bool exits = toNextStep ? m_ExitsWithStep : m_EntersWithStep;
		m_IsMarkedAsHiding = exits;
		MoveTo(exits ? OffScreenPosition(toNextStep) : transform.position, velocity, () =>
		{
			if (exits)
			{
				gameObject.SetActive(false);
			}
			NotifyObservers(eItemState.HIDDEN);
			if (onHidden != null)
			{
				onHidden();
			}
		});
	}

	/// <summary>
	/// Called once the item is displayed.
	/// </summary>
	public virtual void OnItemDisplayed()
	{
	}

	/// <summary>
	/// Called when the step changes, before the item hides: the item ends what the player was doing with it.
	/// </summary>
	public virtual void OnStepChange()
	{
	}

	/// <summary>
	/// Whether the item may hide: nothing the player started with it is under way.
	/// </summary>
	public virtual bool IsReadyToExit()
	{
		return true;
	}

	/// <summary>
	/// Puts the item back as it was when the recipe began.
	/// </summary>
	public virtual void Reset()
	{
		m_IsMarkedAsHiding = false;
		ActivateShadow();
	}

	/// <summary>
	/// Takes on what its kind copies from the item of CopyFromID (a bowl copies the content).
	/// </summary>
	public virtual void Copy()
	{
	}

	/// <summary>
	/// Moves the item to the state of the index, for items that go through states.
	/// </summary>
	public virtual void UpdateState(int stateIndex = 0)
	{
	}

	public void ActivateShadow()
	{
		if (m_Shadow != null)
		{
			m_Shadow.gameObject.SetActive(true);
		}
	}

	public void DesactivateShadow()
	{
		if (m_Shadow != null)
		{
			m_Shadow.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Stops the item's idle hint for good.
	/// </summary>
	public void DisableInactivityAnimation()
	{
		InactivityManager.Instance.RemoveInactivityObject(gameObject);
	}
	#endregion

	#region Private Methods
	private Vector3 OffScreenPosition(bool left)
	{
		return new Vector3(left ? -Screen.width : Screen.width, m_DisplayPosition.y, m_DisplayPosition.z);
	}

	/// <summary>
	/// Moves the item to the position at the velocity (units a second), then calls onArrived; at once when it is there.
	/// </summary>
	private void MoveTo(Vector3 position, float velocity, System.Action onArrived)
	{
		StopMovement();
		float duration = velocity > 0f ? Vector3.Distance(transform.position, position) / velocity : 0f;
		if (duration <= 0f)
		{
			onArrived();
			return;
		}
		m_OnMovementEnded = onArrived;
		m_Movement = InterpolationAnimation.InterpolateObject(gameObject, position, transform.eulerAngles, transform.localScale, duration, InterpolationAnimation.EaseInOutType.Quad, OnMovementEnded, true);
		m_Movement.StartAnimation();
	}

	private void OnMovementEnded(GameObject movedObject)
	{
		m_Movement = null;
		System.Action onArrived = m_OnMovementEnded;
		m_OnMovementEnded = null;
		onArrived();
	}

	private void StopMovement()
	{
		if (m_Movement != null)
		{
			m_Movement.m_InterpolationCompleteDelegate = null;
			m_Movement.StopAnimation();
			m_Movement = null;
		}
	}
	#endregion
}
