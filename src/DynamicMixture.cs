using UnityEngine;
using System.Collections.Generic;
using TelraTia.Math;

/// <summary>
/// Dynamic mixture is the class for any pouring liquid.
/// </summary>
public class DynamicMixture : BowlContent, IPouring
{
    public enum ePouringEvent
    {
        POURING_IN_STARTED,
        POURING_OUT_STARTED,
        MIXTURE_RATIO_CHANGED,
        POURING_MIXTURE_RATIO_CHANGED
    }

    public enum ePouringState
    {
        IDLE,
        POURING_IN,
        POURING_OUT
    }

    #region Constants

    protected const float UNIQUE_SLOPE_DIFFERENCE_PERMITTED = 0.01f;
    protected const float ROTATION_SPEED_WHEN_NOT_POURING = 4.0f;
    protected const float LIQUID_FILL_TRESHOLD = 0.05f;
    protected const float FULL_BOWL_RATIO = 0.8f;
    protected const float DEFAULT_STOP_POURING_TIME = 0.1f;

    #endregion

    #region Inspector

     public Animation m_PouringAnimation;
    // The transform that will receive the rotation
    public Transform m_RotationComponent;
    public string m_PouringInAnimation = string.Empty;
    public string m_PouringOutAnimation = string.Empty;
    // checks if is the animation is pausable
    public bool m_Pausable = true;

    /// <summary>
    /// Particle system for the transfer of the liquid or dust
    /// </summary>
    public ParticleSystem m_TransferParticleSystem;
    /// <summary>
    /// The rotation speed of the mixture container when not pouring in
    /// </summary>
    public float m_RotationSpeedWhileNotPouring = ROTATION_SPEED_WHEN_NOT_POURING;
    /// <summary>
    /// The treshold when the object should fill up
    /// </summary>
    public float m_FillLiquidTreshold = LIQUID_FILL_TRESHOLD;
    /// <summary>
    /// The ratio of when the container is considered full
    /// </summary>
    public float m_LiquidFullRatio = FULL_BOWL_RATIO;
    /// <summary>
    /// The edge collider that is checking.
    /// </summary>
    public EdgeCollider2D m_RefPath;
	public EdgeCollider2D m_FacingPath;

	/// <summary>
	/// The pouring tilt for tilting the container
	/// </summary>
	public PouringTilt m_PouringTilt;

    #endregion

    #region Members

    // Unique segments that were found from the collider path
    protected List<Line> m_UniqueSegmentsOnRef = new List<Line>();
    protected List<Line> m_UniqueSegmentsOnFacingPath = new List<Line>();
    // The most updated lines based on rotation
    protected List<Line> m_UpdatedSegmentsRef = new List<Line>();
    protected List<Line> m_UpdatedSegmentsFacingPath = new List<Line>();

    // ratio of the current mixture
    protected float m_CurrentMixRatio = 0.0f;
    // The angle of the container
    protected float m_BowlSideAngle = 0.0f;
    //The reference distance from the curve
    protected float m_RefPathDistance = 0.0f;
    // is the container pouring out its contents
    protected bool m_IsContentPouringOut = false;
    // the ratio of how much of the mixture is availble to pour out
    protected float m_StartPouringRatio = 0.0f;
    // The minimum mixture ratio
    protected float m_MinimumMixtureRatio = 0.0f;
    // Current pouring state of the container
    protected ePouringState m_PouringState = ePouringState.IDLE;
    // An internal particle pouring timer
    protected float m_ParticlePouringTimer = 0.0f;
    // Children of the particles system
    protected ParticleSystem[] m_ParticleSystemChildren;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the current mixture ratio
    /// </summary>
    /// <value>The current mixture ratio.</value>
    public float CurrentMixtureRatio
    {
        get
        {
            return m_CurrentMixRatio;
        }
    }

    /// <summary>
    /// Gets or sets the minimum mixture ratio
    /// </summary>
    /// <value>The minimum ratio.</value>
    public float MinimumMixtureRatio
    {
        get
        {
            return m_MinimumMixtureRatio;
        }
        set
        {
            m_MinimumMixtureRatio = value;
        }
    }

    #endregion

    #region Methods

    protected virtual void Awake()
    {
        m_UniqueSegmentsOnRef = RetrieveUniqueSegments(m_RefPath);
        m_UniqueSegmentsOnFacingPath = RetrieveUniqueSegments(m_FacingPath);
        
		if (m_PouringTilt != null)
		{
			m_PouringTilt.PouringItem = this;
		}
        UpdateLines();

        m_BowlSideAngle = CalculateSideAngle();
        m_RefPathDistance = GetPathDistance(m_UpdatedSegmentsRef);
        if (m_TransferParticleSystem != null)
        {
            m_ParticleSystemChildren = m_TransferParticleSystem.gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_RefPath = null;
        m_FacingPath = null;
		m_PouringAnimation = null;
        m_RotationComponent = null;
        m_TransferParticleSystem = null;
		m_PouringTilt = null;

        if (m_UniqueSegmentsOnRef != null)
        {
            m_UniqueSegmentsOnRef.Clear();
            m_UniqueSegmentsOnRef = null;
        }
        if (m_UniqueSegmentsOnFacingPath != null)
        {
            m_UniqueSegmentsOnFacingPath.Clear();
            m_UniqueSegmentsOnFacingPath = null;
        }
        if (m_UpdatedSegmentsRef != null)
        {
            m_UpdatedSegmentsRef.Clear();
            m_UpdatedSegmentsRef = null;
        }
        if (m_UpdatedSegmentsFacingPath != null)
        {
            m_UpdatedSegmentsFacingPath.Clear();
            m_UpdatedSegmentsFacingPath = null;
        }
    }

    protected virtual void LateUpdate()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        if (m_PouringState != ePouringState.IDLE)
        {
            UpdatePouring();
        }
    }
    /// <summary>
    /// Resets the pouring item
    /// </summary>
    /// <param name="ratio">The new mixture ratio.</param>
    public virtual void Reset(float ratio = 0.0f)
    {
        SetMixtureRatio(ratio);
        EnablePouring(false);
    }

    /// <summary>
    /// Enables the pouring for the container
    /// </summary>
    /// <param name="enabled"></param>
    public virtual void EnablePouring(bool enabled)
    {
        if (enabled)
        {
            if (m_PouringTilt != null)
            {
                m_PouringTilt.IsActive = true;
                m_PouringTilt.ActivateHint();
            }
        }
        else
        {
            if (m_PouringTilt != null)
            {
                m_PouringTilt.IsActive = false;
				m_PouringTilt.DestroyTilt();
            }

            // If pouring in, call pause pouring
            if (m_PouringState == ePouringState.POURING_IN)
            {
                PausePouring();
            }
        }
    }

    /// <summary>
    /// This function sets the mixture ratio of the dynamic items probably used only for the start of the scene.
    /// Other pouring cases should use pouring functions that notify other observers.
    /// </summary>
    /// <param name="ratio">The new mixture ratio. Expects a normalized value</param>
    public virtual void SetMixtureRatio(float ratio)
    {
        // Updates lines
        UpdateLines();

        ratio *= this.m_RatioMultiplier;
        // Checks if there is a change in the ratio
        if (m_CurrentMixRatio != ratio)
        {
            // Clamps the new mixture
            m_CurrentMixRatio = Mathf.Clamp01(ratio);

            // Notify the observers
            NotifyObservers(ePouringEvent.MIXTURE_RATIO_CHANGED);
        }
    }

    /// <summary>
    /// Should start pouring in the dynamic mixture
    /// </summary>
    public virtual void BeginPouring()
    {
        // Sanity check
        if (m_PouringState != ePouringState.POURING_IN)
        {
            // Check if container has an assigned animation clip
            if (m_PouringAnimation != null)
            {
                // Check if the pouring out is still playing
                if (m_PouringAnimation.IsPlaying(m_PouringOutAnimation))
                {
                    // Blend the start and end animation
                    m_PouringAnimation[this.m_PouringInAnimation].time = m_PouringAnimation[m_PouringInAnimation].length - m_PouringAnimation[m_PouringOutAnimation].time;
                }

                // Play pouring in animation
                m_PouringAnimation[this.m_PouringInAnimation].speed = m_RotationSpeedWhileNotPouring;
                m_PouringAnimation.Play(this.m_PouringInAnimation);     
            }

            if (m_PouringTilt != null)
            {
                m_PouringTilt.DisableHint();
            }

            m_PouringState = ePouringState.POURING_IN;
            // Notify observers pouring in is starting
            NotifyObservers(ePouringEvent.POURING_IN_STARTED);
        }
    }

    /// <summary>
    /// Pauses the pouring in of the dynamic item
    /// </summary>
    public virtual void PausePouring()
    { 
        // Sanity check
        if (m_Pausable == true && m_PouringState == ePouringState.POURING_IN)
        {
            // Check if the mixture ratio is above the fill treshold or is the lowest value possible
            if (m_CurrentMixRatio >= m_FillLiquidTreshold || m_CurrentMixRatio <= m_MinimumMixtureRatio)
            {
                // Check if container has an assigned animation clip
                if (m_PouringAnimation != null)
                {
                    // Check if pouring in animation is still playing
                    if (m_PouringAnimation.IsPlaying(m_PouringInAnimation))
                    {
                        // Blend the start and end animation
                        m_PouringAnimation[m_PouringOutAnimation].time = m_PouringAnimation[m_PouringOutAnimation].length - m_PouringAnimation[m_PouringInAnimation].time;
                    }
                    // Play reverse animation
                    m_PouringAnimation.Play(this.m_PouringOutAnimation);
                    m_PouringAnimation[m_PouringOutAnimation].speed = m_RotationSpeedWhileNotPouring;

                    if (m_TransferParticleSystem != null)
                    {
                        m_TransferParticleSystem.enableEmission = false;
                        if (m_ParticleSystemChildren != null)
                        {
                            for (int i = 0; i < m_ParticleSystemChildren.Length; ++i)
                            {
                                m_ParticleSystemChildren[i].enableEmission = false;
                            }
                        }
                    }
                }


                if (m_PouringTilt != null && m_CurrentMixRatio != m_MinimumMixtureRatio)
                {
                    m_PouringTilt.ActivateHint();
                }
                m_PouringState = ePouringState.POURING_OUT;
                // Notify observers that pouring out has begun
                NotifyObservers(ePouringEvent.POURING_OUT_STARTED);
            }
        }
    }

    /// <summary>
    /// Checks if the container is currently pouring in or out.
    /// </summary>
    /// <returns>true if the pouring state is not idle, false otherwise</returns>
    public virtual bool IsPouring()
    {
        return m_PouringState != ePouringState.IDLE;
    }

	// Gets the lowest point of the bowl where the liquid comes in
  	public Vector2 GetLowestPoint()
	{
  		if (m_UpdatedSegmentsRef != null && m_UpdatedSegmentsRef.Count > 0)
  		{
  			Line line = m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1];
  			return new Vector2( line.P2.x, line.P2.y );
  		}
  		return Vector2.zero;
	}

	// Gets the lowest point of the bowl where the liquid comes in plus its z position
	public override Vector3 GetBottomPosition()
	{
		Vector2 localBottomPos = GetLowestPoint();
		
		return new Vector3(localBottomPos.x, localBottomPos.y, this.transform.position.z);
	}

	// Gets the bowl minimum width by using the lowset point and finding the closest line in x to it
	public override float GetBowlMinWidth()
	{   
		Vector2 bowlPosInBowlSpace = m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1].P2;
		Line foundSegment = FindSegment(m_UpdatedSegmentsFacingPath, bowlPosInBowlSpace.y);
		
		float facingSegmentX = bowlPosInBowlSpace.x;
		if (foundSegment != null)
		{
			facingSegmentX = foundSegment.GetX(bowlPosInBowlSpace.y);
		}
		
		return Mathf.Abs(facingSegmentX - bowlPosInBowlSpace.x);
	}
	
    /// <summary>
    /// Retrieves the unique segments from a 2d edge collider
    /// </summary>
    /// <param name="path">The 2d edge collider that will be retrieved from</param>
    /// <returns>List containing unique lines from the 2d edge collider</returns>
    protected virtual List<Line> RetrieveUniqueSegments(EdgeCollider2D path)
    {
        List<Line> lineList = new List<Line>();;
        int previousLineIndex = -1;
        float currentSlope = 0.0f;

        // Loop points
        for(int i = 0; i < path.pointCount - 1; ++i)
        {
            float xDistance = Mathf.Abs(path.points[i + 1].x - path.points[i].x) < UNIQUE_SLOPE_DIFFERENCE_PERMITTED ? 0.0f : (path.points[i + 1].x - path.points[i].x);
            float newSlope = xDistance != 0.0f ? ((path.points[i + 1].y - path.points[i].y) / xDistance) : 0.0f;

            // This is not the first segment
            if (previousLineIndex >= 0)
            {
                // If slope is not the same, then compare lines
                if (newSlope != currentSlope && Mathf.Abs(newSlope - currentSlope) > UNIQUE_SLOPE_DIFFERENCE_PERMITTED)
                {
                    previousLineIndex = i;
                    lineList.Add(new Line(path.points[i], path.points[i + 1]));
                }
                else
                {
                    lineList[lineList.Count - 1].P2 = path.points[i + 1];
                }
            }
            else
            {
                previousLineIndex = 0;
                lineList.Add(new Line(path.points[i], path.points[i + 1]));
            }
            currentSlope = newSlope;
        }
        return lineList;
    }

    /// <summary>
    /// Finds a segment in the list of lines
    /// </summary>
    /// <param name="lines">The limes to search in</param>
    /// <param name="y">The y to compare to</param>
    /// <returns></returns>
    protected virtual Line FindSegment(List<Line> lines, float y)
    {
        foreach (Line line in lines)
        {
            if (IsWithinSegmentY(line.P1, line.P2, y))
            {
                return line;
            }
        }
        return null;
    }

    /// <summary>
    /// Checks if the point is within the segment based on its y.
    /// </summary>
    /// <param name="start">The start point of the segment.</param>
    /// <param name="end">The end point of the segment.</param>
    /// <param name="yPosition">The y position to compare to.</param>
    /// <returns>True if the point is within the y limits of the segment, false otherwise</returns>
    protected virtual bool IsWithinSegmentY(Vector2 start, Vector2 end, float yPosition)
    {
        // Retrieve the lowest and highest position between start and end
        Vector2 lowestPoint = Vector2.Min(start, end);
        Vector2 highestPoint = Vector2.Max(start, end);

        // Check if y is within the range
        if (yPosition >= lowestPoint.y && yPosition <= highestPoint.y)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Calculates the side angle.
    /// </summary>
    /// <returns>The calculated side angle</returns>
    protected virtual float CalculateSideAngle()
    {
        Vector2 start = m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1].P2;
        Vector2 end = m_UpdatedSegmentsRef[0].P1;

        float xDistance = (end.x - start.x);
        float yDistance = (end.y - start.y);

        return Mathf.Abs(180 / Mathf.PI * Mathf.Atan2(xDistance, yDistance));
    }

    /// <summary>
    /// Updates the pouring in and out of the dynamic mixture
    /// </summary>
    protected virtual void UpdatePouring()
    {
        // Calls set mixture ratio so the lines get updated, with the ratio before its multiplier
        SetMixtureRatio(m_CurrentMixRatio / m_RatioMultiplier);

        if (m_IsContentPouringOut)
        {
            OnContentPouringOut();
        }
        else
        {
            DisableParticleEmission();
        }

        if (m_PouringState == ePouringState.POURING_IN)
        {
            // Check if container is completed playing its animation
            if (m_PouringAnimation != null && m_PouringAnimation.IsPlaying(m_PouringInAnimation) == false)
            {
                m_CurrentMixRatio = m_MinimumMixtureRatio;
                PausePouring();
            }
        }
        else if (m_PouringState == ePouringState.POURING_OUT)
        {
            // Check if container is completed playing its animation
            if (m_PouringAnimation == null || m_PouringAnimation.IsPlaying(m_PouringOutAnimation) == false)
            {
                m_PouringState = ePouringState.IDLE;
                
                if (m_CurrentMixRatio == m_MinimumMixtureRatio && m_PouringTilt != null)
                {
                    m_PouringTilt.IsActive = false;
                }
            }
        }

    }

    protected virtual void DisableParticleEmission()
    {
        m_ParticlePouringTimer -= Time.deltaTime;
        if (m_ParticlePouringTimer <= 0.0f && m_TransferParticleSystem != null && m_TransferParticleSystem.isPlaying)
        {
            m_TransferParticleSystem.enableEmission = false;
            if (m_ParticleSystemChildren != null)
            {
                for (int i = 0; i < m_ParticleSystemChildren.Length; ++i)
                {
                    m_ParticleSystemChildren[i].enableEmission = false;
                }
            }
        }
    }

    /// <summary>
    /// Handles when the container is pouring out its items
    /// </summary>
    protected virtual void OnContentPouringOut()
    {
        // Set pouring animation to normal speed
        m_PouringAnimation[m_PouringInAnimation].speed = 1.0f;
        m_CurrentMixRatio = Mathf.Clamp01(m_CurrentMixRatio - Time.deltaTime / ((m_PouringAnimation[m_PouringInAnimation].length * (1.0f)) - m_FillLiquidTreshold));

        // Notify the observers that the pouring out mixture ratio changed
        NotifyObservers(ePouringEvent.POURING_MIXTURE_RATIO_CHANGED);
    }

    /// <summary>
    /// Updates the line positions.
    /// </summary>
    /// <param name="refObject">The object to calculate with</param>
    /// <param name="standardLines">The rest state lines of the object</param>
    /// <param name="updatedLines">The updated position that needs to be filled up</param>
    /// <param name="currentAngle">The object's z angle</param>
    protected virtual void UpdateLinePositions(GameObject refObject, List<Line> standardLines, ref List<Line> updatedLines, float currentAngle)
    {
        updatedLines.Clear();

        foreach (Line line in standardLines)
        {
            Vector3 updatedP1 = refObject.transform.TransformPoint(new Vector3(line.P1.x, line.P1.y, 0.0f));
            Vector3 updatedP2 = refObject.transform.TransformPoint(new Vector3(line.P2.x, line.P2.y, 0.0f));

            updatedLines.Add(new Line(new Vector2(updatedP1.x, updatedP1.y), new Vector2(updatedP2.x, updatedP2.y)));
        }
    }

    /// <summary>
    /// Updates all lines of the object with the latest position and angles
    /// </summary>
    protected virtual void UpdateLines()
    {
        // Note the local euler angle is used because when the parent is flipped around the z
        float currentAngle = m_RotationComponent.localEulerAngles.z;

        UpdateLinePositions(m_RefPath.gameObject, m_UniqueSegmentsOnRef, ref m_UpdatedSegmentsRef, currentAngle);
        UpdateLinePositions(m_FacingPath.gameObject, m_UniqueSegmentsOnFacingPath, ref m_UpdatedSegmentsFacingPath, currentAngle);
    }
	
    /// <summary>
    /// Gets the path distance from a group of lines
    /// </summary>
    /// <param name="lineList">List of lines to get the distance from</param>
    /// <returns>The total distance</returns>
    protected virtual float GetPathDistance(List<Line> lineList)
    {
        float totalDistance = 0.0f;
        foreach(Line line in lineList)
        {
            totalDistance += Vector2.Distance(line.P2, line.P1);
        }
        return totalDistance;
    }

    /// <summary>
    /// Gets the position at a ratio of a path of lines
    /// </summary>
    /// <param name="ratio">The time on the curve</param>
    /// <returns>The position of the ratio</returns>
    protected virtual Vector2 GetPositionAtRatio(float ratio)
    {
        // Clamp ratio
        ratio = Mathf.Clamp01(ratio);

        // No need to update positions
        if (ratio >= 1.0f)
        {
            if (m_PouringState == ePouringState.POURING_IN && m_CurrentMixRatio > m_MinimumMixtureRatio)
            {
                // Play pouring effect
                if (m_TransferParticleSystem != null && m_TransferParticleSystem.isPlaying == false)
                {
                    m_TransferParticleSystem.Play();
                }

                if (m_TransferParticleSystem != null && m_TransferParticleSystem.enableEmission == false)
                {
                    m_TransferParticleSystem.enableEmission = true;
                    if (m_ParticleSystemChildren != null)
                    {
                        for (int i = 0; i < m_ParticleSystemChildren.Length; ++i)
                        {
                            m_ParticleSystemChildren[i].enableEmission = true;
                        }
                    }
                }

                m_ParticlePouringTimer = DEFAULT_STOP_POURING_TIME;
                m_IsContentPouringOut = true;
            }
            else if (m_TransferParticleSystem != null)
            {
                m_TransferParticleSystem.enableEmission = false;
                if (m_ParticleSystemChildren != null)
                {
                    for (int i = 0; i < m_ParticleSystemChildren.Length; ++i)
                    {
                        m_ParticleSystemChildren[i].enableEmission = false;
                    }
                }
            }

            return new Vector2(m_UpdatedSegmentsRef[0].P1.x, m_UpdatedSegmentsRef[0].P1.y);
        }

        m_IsContentPouringOut = false;
        float currentDistance = ratio * m_RefPathDistance;

        for (int i = m_UpdatedSegmentsRef.Count - 1 ; i >= 0 ; --i)
        {
            float pieceLengths = Vector2.Distance(m_UpdatedSegmentsRef[i].P1, m_UpdatedSegmentsRef[i].P2);
            if (currentDistance > pieceLengths && i != 0)
            {
                currentDistance -= pieceLengths;
            }
            else
            {
                float tInPiece = currentDistance / pieceLengths;
                return Vector2.Lerp(m_UpdatedSegmentsRef[i].P2, m_UpdatedSegmentsRef[i].P1, tInPiece);
            }
        }

        return Vector2.zero;
    }

    #endregion
}
