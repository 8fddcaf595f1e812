using UnityEngine;

/// <summary>
/// How an ingredient is poured into a bowl, in three animations of its Animation: "in" (it tips over the bowl),
/// "add" (it pours, again and again until the adding is completed) and "back to idle". The add animation's start
/// and end are told (m_OnAddAnimationStarted, m_OnAddAnimationEnded), and so is the end of the sequence
/// (m_OnAnimationSequenceEnded). An animation it lacks passes at once. It holds while the game is paused.
/// </summary>
public class IngredientAnimation : MonoBehaviour
{
	#region Types
	protected enum ePhase
	{
		NONE,
		IN,
		ADD,
		BACK_TO_IDLE
	}
	#endregion

	#region Fields
	public string m_InAnimationName = string.Empty;
	public string m_AddAnimationName = string.Empty;
	public string m_BackToIdleAnimationName = string.Empty;

	public System.Action m_OnAddAnimationStarted;
	public System.Action m_OnAddAnimationEnded;
	public System.Action m_OnAnimationSequenceEnded;

	[SerializeField]
	protected Animation m_Animation;

	protected Bowl m_Bowl;
	protected ePhase m_Phase = ePhase.NONE;
	#endregion

	#region Properties
	/// <summary>
	/// Set once the ingredient's whole quantity is in the bowl.
	/// </summary>
	public bool IsAddingCompleted { get; set; }
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Awake()
	{
		if (m_Animation == null)
		{
			m_Animation = GetComponent<Animation>();
		}
	}

	protected virtual void Update()
	{
		if (PauseManager.Instance.IsPaused)
		{
			return;
		}
		if ((m_Phase == ePhase.IN && !IsPlaying(m_InAnimationName)) || (m_Phase == ePhase.BACK_TO_IDLE && !IsPlaying(m_BackToIdleAnimationName)))
		{
			StartNextAnimation();
		}
		else if (m_Phase == ePhase.ADD && !IsAddingCompleted && !IsPlaying(m_AddAnimationName))
		{
			Play(m_AddAnimationName);
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Takes the bowl that the ingredient is poured into.
	/// </summary>
	public void InitAnimatedIngredient(Bowl bowl)
	{
		m_Bowl = bowl;
	}

	public virtual void StartAnimation()
	{
		IsAddingCompleted = false;
		m_Phase = ePhase.IN;
		Play(m_InAnimationName);
	}

	public virtual void StopAnimation()
	{
		m_Phase = ePhase.NONE;
		if (m_Animation != null)
		{
			m_Animation.Stop();
		}
	}

	/// <summary>
	/// Goes on to the next animation: from "in" to "add", from "add" (once the adding is completed) to "back to
	/// idle", and from there to the end of the sequence.
	/// </summary>
	public virtual void StartNextAnimation()
	{
		switch (m_Phase)
		{
			case ePhase.IN:
				StartAdding();
				break;
			case ePhase.ADD:
				if (IsAddingCompleted)
				{
					m_Phase = ePhase.BACK_TO_IDLE;
					Play(m_BackToIdleAnimationName);
					Raise(m_OnAddAnimationEnded);
				}
				break;
			case ePhase.BACK_TO_IDLE:
				m_Phase = ePhase.NONE;
				Raise(m_OnAnimationSequenceEnded);
				break;
		}
	}
	#endregion

	#region Protected Methods
	protected virtual void StartAdding()
	{
		m_Phase = ePhase.ADD;
		Play(m_AddAnimationName);
		Raise(m_OnAddAnimationStarted);
	}

	protected bool IsPlaying(string animationName)
	{
		return m_Animation != null && !string.IsNullOrEmpty(animationName) && m_Animation.IsPlaying(animationName);
	}

	protected static void Raise(System.Action action)
	{
		if (action != null)
		{
			action();
		}
	}
	#endregion

	#region Private Methods
	private void Play(string animationName)
	{
		if (m_Animation != null && !string.IsNullOrEmpty(animationName) && m_Animation[animationName] != null)
		{
			m_Animation.Play(animationName);
		}
	}
	#endregion
}
