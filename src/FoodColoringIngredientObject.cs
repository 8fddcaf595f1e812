using UnityEngine;

/// <summary>
/// A food colouring dropper held over the bowl: each tap while it rests squeezes one drop, which splashes into the
/// bowl (its splash animation); it tells its observers when each splash has ended (SplashEnded) and, once it has given
/// the drops of its ingredient's quantity, that they are all tapped out (AllIngredientsTapped). A touch does not drag it.
/// </summary>
public class FoodColoringIngredientObject : IngredientObject
{
	#region Types
	public enum eEvents
	{
		SplashEnded,
		AllIngredientsTapped
	}
	#endregion

	#region Fields
	[SerializeField]
	protected Animation m_SplashAnimation;
	[SerializeField]
	protected string m_SplashAnimationName = string.Empty;

	protected int m_NumberOfTap;
	protected bool m_IsSplashing;
	#endregion

	#region MonoBehaviour Messages
	protected override void Update()
	{
		base.Update();
		if (m_IsSplashing && !PauseManager.Instance.IsPaused && (m_SplashAnimation == null || !m_SplashAnimation.IsPlaying(m_SplashAnimationName)))
		{
			OnSplashEnded();
		}
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Gives the dropper its drops again.
	/// </summary>
	public void ResetNumberOfTap()
	{
		m_NumberOfTap = 0;
	}

	/// <summary>
	/// Stops the splash under way; it does not end as a drop.
	/// </summary>
	public void StopSplash()
	{
		if (m_IsSplashing)
		{
			m_IsSplashing = false;
			if (m_SplashAnimation != null)
			{
				m_SplashAnimation.Stop(m_SplashAnimationName);
			}
		}
	}

	public void StartPulsing()
	{
		BakingPulseHint pulse = GetComponentInChildren<BakingPulseHint>();
		if (pulse != null)
		{
			pulse.StartPulsing(true);
		}
	}
	#endregion

	#region Protected Methods
	protected override void OnValidTouchBegan()
	{
	}

	protected override void OnTouchMoved()
	{
	}

	protected override void OnTouchEnd()
	{
		if (m_CurrentState == eIngredientObjectState.IDLE && !m_IsSplashing && m_RecipeIngredient != null && m_NumberOfTap < m_RecipeIngredient.InitialQuantity)
		{
			Squeeze();
		}
	}

	/// <summary>
	/// Squeezes one drop out.
	/// </summary>
	protected virtual void Squeeze()
	{
		m_NumberOfTap++;
		m_IsSplashing = true;
		InactivityManager.Instance.StopAllInactivityObjects();
		if (m_SplashAnimation != null)
		{
			m_SplashAnimation.Play(m_SplashAnimationName);
		}
	}

	protected virtual void OnSplashEnded()
	{
		m_IsSplashing = false;
		NotifyObservers(eEvents.SplashEnded);
		if (m_NumberOfTap >= m_RecipeIngredient.InitialQuantity)
		{
			IsActive = false;
			NotifyObservers(eEvents.AllIngredientsTapped);
		}
		else
		{
			InactivityManager.Instance.StartInactivityObject();
		}
	}
	#endregion
}
