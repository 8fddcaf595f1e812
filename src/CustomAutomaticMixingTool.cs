using UnityEngine;
using TelraTia.Extensions;

/// <summary>
/// Custom automatic mixer.
/// </summary>
public class CustomAutomaticMixingTool : AutomaticMixingTool
{
	#region Constants
	private const string ANIMATION_TO_LOOP = "MixerLoop";
	private const string PLAY_ANIMATION = "MixerStart";
	private const string STOP_ANIMATION = "MixerStop";
	private const float DELTA_ANGLE_MIXER_SPEED = 3000;
	#endregion

	#region public properties
	public static bool ToolBeingUsed = false;
	#endregion

	#region Inspector Fields
	public Animation m_MixerAnimation = null;
	public bool m_InvertedAnimation = false;
	#endregion

	#region Private properties
	private bool m_Mixing = false;
	#endregion

	#region MonoBehaviour Messages
	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override void Awake()
	{
		if(m_InvertedAnimation)
		{
			m_MixerAnimation[ ANIMATION_TO_LOOP ].speed = -m_MixerAnimation[ ANIMATION_TO_LOOP ].speed;
		}

		base.Awake();

		m_ExtraDegreesForExplosion = ConfigurationManager.Instance.GetFloatValue( "AutomaticMixingExtraAngleForExplosion", 4320.0f );
		m_MixOnMovement = false;
	}

	/// <summary>
	/// Lates the update.
	/// </summary>
	protected override void LateUpdate()
	{
		if( PauseManager.Instance.IsPaused )
		{
			return;
		}
	
		if( m_Mixing )
		{
			OnMixing ( DELTA_ANGLE_MIXER_SPEED * Time.deltaTime, Time.deltaTime );
			NotifyObservers( MixingToolController.eMixingEvent.Mixing );

			if( !AudioManager.Instance.IsLoopingSFXPlaying( ANIMATION_TO_LOOP ) )
			{
				AudioManager.Instance.PlayLoopingSFX(ANIMATION_TO_LOOP, m_MixingMoveSFX, 1.0f, true  );
			}
		}
		else if( AudioManager.Instance.IsLoopingSFXPlaying( ANIMATION_TO_LOOP ) )
		{
			AudioManager.Instance.StopLoopingSFX( ANIMATION_TO_LOOP, true );
		}

		base.LateUpdate();
	}
	#endregion

	#region Protected Methods
	/// <summary>
	/// Raises the tool touch began event.
	/// </summary>
	protected override void OnToolTouchBegan()
	{
		ToolBeingUsed = true;
		
		//play start of animation and also crossfade it to loop animation so when it reaches the end of animation, it will go the loop animation smoothly.
		m_MixerAnimation.Play( PLAY_ANIMATION );
		m_MixerAnimation.CrossFade( ANIMATION_TO_LOOP );
		m_MixerAnimation[ ANIMATION_TO_LOOP ].wrapMode = WrapMode.Loop;

		m_Mixing = true;

		base.OnToolTouchBegan();
	}

	/// <summary>
	/// Raises the tool touch ended event.
	/// </summary>
	protected override void OnToolTouchEnded()
	{
		ToolBeingUsed = false;

		m_MixerAnimation.CrossFade( STOP_ANIMATION );

		m_Mixing = false;

		base.OnToolTouchEnded();
	}

	/// <summary>
	/// when the tool mixes. avoids recalulating already recalculated movement.
	/// </summary>
	/// <param name="deltaAngle">Delta angle.</param>
	/// <param name="deltaTime">Delta time.</param>
	protected override void OnMixing( float deltaAngle, float deltaTime )
	{
		float speedDegreesPerSecond = deltaAngle / deltaTime;
	
		AddTotalAngle( Mathf.Abs( deltaAngle ) );
		m_Mixture.Mix( speedDegreesPerSecond, deltaAngle, MixedRatio );

		float highestVolume = m_Mixture.GetHighestVolumeSize();

		highestVolume = Mathf.Max( highestVolume, 100 );
		
		m_MaxMixingDistance = Mathf.Clamp( highestVolume - 60, 0, highestVolume );

		if( m_MaxMixingDistance > 0 && m_Tilt )
		{
			//tilt towards mixer tool
			float normalizedMovement = ( m_MixtureVolume.m_Volume.position.x - m_TouchableObject.transform.position.x ) / m_MaxMixingDistance;
			float rotationZ = Mathf.Lerp( 0, -20.0f, Mathf.Abs( normalizedMovement ) ) * ( normalizedMovement < 0? -1.0f : 1.0f );

			m_TouchableObject.transform.localEulerAngles = new Vector3( m_TouchableObject.transform.localEulerAngles.x, m_TouchableObject.transform.localEulerAngles.y, rotationZ );
		}
	}
	#endregion
}
