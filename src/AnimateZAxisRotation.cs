/*
 * Rotates the GameObject's local Z Euler angle each frame, either without end or through a set
 * angle, and then calls the completion delegate if one is set. SetRotatingAngle turns the
 * serialized settings into a signed speed and a non-negative remaining angle. Update spends the
 * remaining angle by each frame's step and trims the last step so that the total comes out
 * exactly. Awake, Animate and the RotationAngle setter all recompute those two values, and the
 * last two first reset the speed to its absolute value because SetRotatingAngle negates it for
 * clockwise rotation. In fixed-time mode the speed is derived from m_AnimationTime instead of
 * m_AnimationSpeed.
 */
using UnityEngine;

/**
 * Animates the objects rotation over the Z Axis. 
 */
public class AnimateZAxisRotation : MonoBehaviour
{
    public delegate void RotationCompleteDelegate(GameObject animatedObject);

    public bool IsAnimating
    {
        get{ return m_IsAnimating; }
    }

    public float RotationAngle
    {
        get{ return m_RotationAngle; }

        set
        {
            m_RotationAngle = value;
            // Without this reset, a clockwise setup would flip the speed's sign again on every
            // call to SetRotatingAngle and reverse the direction.
            m_AnimationSpeed = Mathf.Abs( m_AnimationSpeed );
            // Returning to the starting angles first means absolute mode measures the new arc from
            // the start, not from wherever the last animation stopped.
            transform.localEulerAngles = m_StartingEulerAngle;
            SetRotatingAngle();
        }
    }

	[SerializeField] private bool		m_StartOnAwake			=	false;
	[SerializeField] private bool		m_Clockwise 			=   false;
	[SerializeField] private bool      	m_ContinuousRotation 	=   false;
    [SerializeField] private int      	m_NumbOfFullRotations   =   0;
	[SerializeField] private float 		m_RotationAngle 		=   0.0f;
    
    //useful so you don't have to think about the speed of the rotation, just how fast you want to rotate.
    [SerializeField] private bool		m_UseFixedTime			=   false;
    [SerializeField] private bool       m_RelativeRotation      =   true;
	[SerializeField] private float 		m_AnimationTime			=   1.0f;
	[SerializeField] private float 		m_AnimationSpeed 		=   1.0f;

    private bool m_IsAnimating = false;
	/// <summary>
	/// Degrees still to rotate; SetRotatingAngle keeps it non-negative and Update counts it down.
	/// </summary>
	private float m_CurrentRotationAngle = 0.0f;
	private Vector3 m_StartingEulerAngle = Vector3.zero;
    private RotationCompleteDelegate m_RotationCompleteDelegate = null;

	protected void Awake()
	{
		m_StartingEulerAngle = transform.localEulerAngles;
        if( m_StartOnAwake )
            m_IsAnimating = true;
		
		SetRotatingAngle();
	}

    protected void Update()
    {
        if(m_IsAnimating)
        {
            Vector3 current = transform.localEulerAngles;
            float rotationDelta = Time.deltaTime * m_AnimationSpeed;

			if( !m_ContinuousRotation )
			{
				// Abs is needed because a clockwise speed is negative while the remaining angle is
				// kept positive.
				m_CurrentRotationAngle -= Mathf.Abs( rotationDelta );
				if( m_CurrentRotationAngle <= 0.0f )
				{
					m_IsAnimating = false;

                    // Trims the last step to what was left: a remaining 10 and a step of 15 leave
                    // -5, so the step becomes 15 - 5 = 10; a step of -15 becomes -15 + 5 = -10.
                    if( rotationDelta >= 0.0f )
                        rotationDelta += m_CurrentRotationAngle;
                    else
                        rotationDelta -= m_CurrentRotationAngle;
				}
			}

            current.z += rotationDelta;
            transform.localEulerAngles = current;

            if( !m_IsAnimating )
                RotationObjectEnd( gameObject );
        }
    }

    public void Animate( RotationCompleteDelegate completeDelegate )
	{
        ShowAnimationStart();
        m_AnimationSpeed = Mathf.Abs( m_AnimationSpeed );
        SetRotatingAngle();
		m_IsAnimating = true;
        m_RotationCompleteDelegate = completeDelegate;
	}

    // Shows the stuffs at the end of the animation.
    public void ShowAnimationEnd()
    {
        transform.localEulerAngles = new Vector3( transform.localEulerAngles.x, transform.localEulerAngles.y, m_RotationAngle );
    }

    // Shows the starting position of the animation.
    public void ShowAnimationStart()
    {
        transform.localEulerAngles = m_StartingEulerAngle;
    }

    // Ensures that the angle is still correct and that animation will go
    // in the right direction or continue rotating in that direction
	private void SetRotatingAngle()
	{
		m_CurrentRotationAngle = m_RotationAngle;
		if( m_UseFixedTime )
		{
			if( m_ContinuousRotation )
				m_AnimationSpeed = 360 / m_AnimationTime;
			else
			{
                if( !m_RelativeRotation  )
                {
                    //account the previous angle
                    float previousAngle = transform.localEulerAngles.z;
                    // Wraps the target into 0 to 360, so -90 becomes 270 and 450 becomes 90.
                    while( m_CurrentRotationAngle < 0f || m_CurrentRotationAngle > 360f )
                    {
                        if( m_CurrentRotationAngle < 0f )
                            m_CurrentRotationAngle += 360f;
                        else
                            m_CurrentRotationAngle -= 360f;
                    }
                    float tempAngle = m_CurrentRotationAngle;

                    // Clockwise from 300 to a target of 30 gives 300 - 30 = 270 degrees;
                    // counter-clockwise, the same pair gives (360 - 300) + 30 = 90.
                    if( m_Clockwise )
                    {
                        if( tempAngle > previousAngle )
                            m_CurrentRotationAngle = previousAngle + (360-tempAngle);
                        else
                            m_CurrentRotationAngle = previousAngle - tempAngle;
                    }
                    else
                    {
                        if( previousAngle > tempAngle )
                            m_CurrentRotationAngle = (360 - previousAngle) + tempAngle;
                        else
                            m_CurrentRotationAngle = tempAngle - previousAngle;
                    }
                    //completing the full circle
                    m_CurrentRotationAngle += m_NumbOfFullRotations * 360f;
                }
                
                // The speed covers the whole arc in m_AnimationTime; for example, 270 degrees over
                // 1.5 seconds gives 180 per second.
                m_AnimationSpeed = m_CurrentRotationAngle / m_AnimationTime;
			}
		}

		if(m_Clockwise)
			m_AnimationSpeed *= -1;

        m_CurrentRotationAngle = Mathf.Abs( m_CurrentRotationAngle );
	}

	private void RotationObjectEnd( GameObject animatedObj )
	{
        if( null != m_RotationCompleteDelegate )
            m_RotationCompleteDelegate(animatedObj);
        // Clearing the delegate after the call makes each one fire at most once per Animate.
        m_RotationCompleteDelegate = null;
	}

}
