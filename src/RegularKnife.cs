using UnityEngine;

/// <summary>
/// A knife that the player drags over the food (its touchable part among the subjects it watches). It slices while it
/// is held and moves: each move plays the slicing sound, which stops when the touch ends.
/// </summary>
public class RegularKnife : ApplianceTool
{
	#region Fields
	private const string SLICING_SFX_KEY = "KnifeSlicing";

	[SerializeField]
	protected AudioClip m_SlicingSFX;

	/// <summary>
	/// Whether the held knife has moved since the frame before.
	/// </summary>
	protected bool m_IsSlicing;
	protected bool m_IsPlayingSLicingSFX;

	private bool m_IsHeld;
	private Vector3 m_LastPosition;
	#endregion

	#region MonoBehaviour Messages
	protected virtual void Update()
	{
		m_IsSlicing = m_IsHeld && transform.position != m_LastPosition;
		m_LastPosition = transform.position;
	}

	protected override void OnDestroy()
	{
		if (m_IsPlayingSLicingSFX && !AudioManager.IsInstanceNull)
		{
			StopSlicingSFX();
		}
		base.OnDestroy();
	}
	#endregion

	#region IObserver
	public override void OnNotify(ISubject subject, object args)
	{
		base.OnNotify(subject, args);

		if (args is TouchableComponent.TouchableComponentState)
		{
			switch ((TouchableComponent.TouchableComponentState)args)
			{
				case TouchableComponent.TouchableComponentState.TouchBegan:
					m_IsHeld = true;
					m_LastPosition = transform.position;
					break;

				case TouchableComponent.TouchableComponentState.TouchMoved:
					OnToolMoved();
					break;

				case TouchableComponent.TouchableComponentState.TouchEnded:
				case TouchableComponent.TouchableComponentState.TouchCancelled:
					m_IsHeld = false;
					m_IsSlicing = false;
					StopSlicingSFX();
					break;
			}
		}
	}
	#endregion

	#region Protected Methods
	protected virtual void OnToolMoved()
	{
		PlaySlicingSFX();
	}

	/// <summary>
	/// Plays the slicing sound in a loop, unless it plays already.
	/// </summary>
	protected void PlaySlicingSFX()
	{
		if (!m_IsPlayingSLicingSFX && m_SlicingSFX != null)
		{
			AudioManager.Instance.PlayLoopingSFX(SLICING_SFX_KEY, m_SlicingSFX, 1.0f);
			m_IsPlayingSLicingSFX = true;
		}
	}

	protected void StopSlicingSFX()
	{
		AudioManager.Instance.StopLoopingSFX(SLICING_SFX_KEY);
		m_IsPlayingSLicingSFX = false;
	}
	#endregion
}
