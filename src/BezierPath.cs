using System.Collections.Generic;
using UnityEngine;
using TelraTia.Math;

/// <summary>
/// Represents a bezier path
/// </summary>
[ExecuteInEditMode]
public class BezierPath : MonoBehaviour
{
// C O N S T A N T S
	public const int MIN_POINT_COUNT = 4;	// Number of starting curve points
	public const int SEGMENT_COUNT = 50;
	public const int BEZIER_INCREMENT = 3;
	public const float RATIO_INCREMENT = 0.01f;
	public const float EXTEND_OFFSET = 1f;

// E N U M S

	/// <summary>
	/// Type of curve for mid points
	/// </summary>
	public enum eCurveType : int
	{
		SMOOTH = 0,
		BROKEN
	}

// P U B L I C   V A R S
	public eCurveType m_CurveType;

// S E R I A L I Z E D   F I E L D S
	[HideInInspector][SerializeField]
	protected float m_Length;
	public int m_SegmentCount = SEGMENT_COUNT;
	public float m_ExtendOffset = EXTEND_OFFSET;




// S E R I A L I Z E D   L I S T S
	[SerializeField]
	protected List<Vector3> m_Points = new List<Vector3>();		// These are the control points that make up the path.  Start and end + bezier control handles

	// USED TO STORE CALCULATED PATH
	[SerializeField][HideInInspector]
	protected List<Vector3> m_PathPoints = new List<Vector3>();	// The actual curve points that are represeted by a persistance of bezier control points.
	

// A C C E S S O R S
	public List<Vector3> Points
	{
		get { return m_Points; }
		set { m_Points = value; }
	}

	public List<Vector3> PathWorldPoints
	{
		get {
			List<Vector3> points = new List<Vector3>();
			foreach (var point in m_PathPoints) {
				points.Add(this.transform.TransformPoint(point));
			}
			return points;
		}
	}

	public float Length
	{
		get { return m_Length; }
	}

	public bool IsPreCalculated
	{
		get { return m_PathPoints.Count > 0; }
	}
	

// F U N C T I O N S __________________________________________________________

// M O N O
	protected virtual void Awake()
	{
		CreateDefaultControlPoints();
	}

	protected virtual void OnDestroy()
	{

	}


// P U B L I C

// Public function to pre-calculate points into an array instead of doing the math each time.
public void PreCalculatePoints ()
{
	m_PathPoints.Clear();

	m_PathPoints.Add(m_Points[0]);

	for (int i=0; i+BEZIER_INCREMENT<m_Points.Count; i+=BEZIER_INCREMENT) {
		for (int j=0; j<m_SegmentCount; ++j)
		{
			float ratio = (float)j / (float)m_SegmentCount;
			m_PathPoints.Add( Bezier.Cubic(ratio, m_Points[i], m_Points[i+1], m_Points[i+2], m_Points[i+3]) );
		}
	}

	m_PathPoints.Add(m_Points[m_Points.Count-1]);
}




	/// <summary>
	/// Gets the point along the path at ratio
	/// </summary>
	/// <param name="ratio">Percentage along the path, 0 = start, 1 = end</param>
	/// <returns>World space position</returns>
	public Vector3 GetPointOnPath(float ratio, Space space = Space.World)
	{
		if (ratio >= 1f)
		{
			Vector3 val1 = m_PathPoints[m_PathPoints.Count - 1];

			if(space == Space.World){
				val1 = transform.TransformPoint(val1);
			}

			return val1;
		}

		if (ratio == 0f)
		{
			Vector3 val2 = m_PathPoints[0];
			if(space == Space.World){
				val2 = transform.TransformPoint(val2);
			}
			return val2;
		}

		float percentPos = Length * Mathf.Clamp01(ratio);
		float totalDistance = 0f;

		//loop through the path until we find the points that contain the position we are looking for
		for (int i=0; i<m_PathPoints.Count-1; ++i)
		{
			Vector3 first = m_PathPoints[i];
			Vector3 last = m_PathPoints[i + 1];
			float d = Vector3.Distance(first, last);

			//found the right points, now find the position between the two points
			if (d + totalDistance >= percentPos)
			{
				Vector3 val = Vector3.Lerp(first, last, Mathf.Clamp01((percentPos - totalDistance) / d));
				if(space == Space.World){
					val = transform.TransformPoint(val);
				}
				return val;
			}
			totalDistance += d;
		}

		Vector3 val3 = m_PathPoints[m_PathPoints.Count-1];
		if(space == Space.World){
			val3 = transform.TransformPoint(val3);
		}
		return val3;
	}

	/// <summary>
	/// Extends this path by 3 points from the end
	/// </summary>
	public void Extend()
	{
		if (m_Points.Count >= BezierPath.MIN_POINT_COUNT)	// if we don't have at least 4 points the path becomes a wierd loop
		{
			Vector3 d = (m_Points[m_Points.Count-1] - m_Points[m_Points.Count-2]); 	// direction and magnitude from last point to first control handle
			d.Normalize();
															// add two new control points continuing the same direction as the end line
			m_Points.Add(m_Points[m_Points.Count-1] + d + new Vector3(-m_ExtendOffset, 0f, 0f)); // 1st control handle
			m_Points.Add(m_Points[m_Points.Count-1] + d);										// actual bezier point
			m_Points.Add(m_Points[m_Points.Count-1] + d + new Vector3(-m_ExtendOffset, 0f, 0f)); // 2nd control handle
			OnPathUpdated();
		}
	}

	/// <summary>
	/// Extends this path by 3 points at the given ratio, does not work on preceeding and ending control points
	/// </summary>
	/// <param name="distance">Ratio along the path where the path is extended</param>
	public void Extend(float distance)
	{
		if (m_Points.Count >= BezierPath.MIN_POINT_COUNT)	// if we don't have at least 4 points the path becomes a wierd loop
		{
			Vector3 ratioPos = GetPointOnPath(distance, Space.Self);
			m_Points.Insert(m_Points.Count-2, ratioPos + new Vector3(-m_ExtendOffset, 0f, 0f));
			m_Points.Insert(m_Points.Count-2, ratioPos);
			m_Points.Insert(m_Points.Count-2, ratioPos + new Vector3(m_ExtendOffset, 0f, 0f));
			OnPathUpdated();
		}
	}

	/// <summary>
	/// Reduces the path by 3 points from the end
	/// </summary>
	public void Reduce()
	{
		if ((m_Points.Count - 3) >= BezierPath.MIN_POINT_COUNT)
		{
			m_Points.RemoveRange(m_Points.Count - 3, 3);
			OnPathUpdated();
		}
	}

	/// <summary>
	/// Calculates the length of the spline
	/// </summary>
	public void UpdateLength()
	{
		m_Length = 0;
		for (int i=0; i+3<m_Points.Count; i+=3)
		{
			Vector3 start = m_Points[i];
			for (int e=1; e<=m_SegmentCount; ++e)
			{
				float ratio = (float)e / (float)m_SegmentCount;
				Vector3 newPos = Bezier.Cubic(ratio, m_Points[i], m_Points[i + 1], m_Points[i + 2], m_Points[i + 3]);

				m_Length += Vector3.Distance(start, newPos);
				start = newPos;
			}
		}
	}

	public virtual void OnPathUpdated()
	{
		UpdateLength();
	}


	public virtual float GetNearestPoint(Vector3 point)
	{	
		float closest = -1;
		float ratio = 0f;

		for (float percent = 0f; percent <= 1f; percent += RATIO_INCREMENT)
		{
			Vector3 pos = GetPointOnPath(percent);
			float dis = Vector3.Distance(point, pos);

			if (dis < closest || closest == -1)
			{
				closest = dis;
				ratio = percent;
			}
		}
		return ratio;
	}

	public virtual float GetPointDistance(float ratio)
	{
		float result = 0f;

		for (float i = 0f; i <= ratio; i += RATIO_INCREMENT)
		{
			if (i > 0f)
			{
				Vector3 curr = GetPointOnPath(i);
				Vector3 prev = GetPointOnPath(i - RATIO_INCREMENT);
				result += Vector3.Distance(prev, curr);
			}
		}
		return result;
	}

// P R O T E C T E D

	/// <summary>
	/// Generates default control points for this path
	/// </summary>
	protected virtual void CreateDefaultControlPoints()
	{
		if (m_Points.Count == 0)
		{
			m_Points.Add(new Vector3(0,0,0));
			m_Points.Add(new Vector3(0.25f,1,0));
			m_Points.Add(new Vector3(0.75f,1,0));
			m_Points.Add(new Vector3(1,0,0));
			UpdateLength();
		}
	}
}
