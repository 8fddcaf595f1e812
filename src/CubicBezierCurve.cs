/*
 * Samples a cubic Bezier curve from four scene transforms into a list of 2D points and feeds the
 * same samples to a LineRenderer when the preview is on. DrawBezier refills m_Points and then
 * recomputes the cached length, and every query method reads those samples. Awake must run
 * BuildBezier first so the LineRenderer is cached and the samples exist. After that, Update
 * redraws on every frame in the editor, but only when the segment count has changed during play.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TelraTia.Math;

[ExecuteInEditMode()]
[RequireComponent(typeof(LineRenderer))]
public class CubicBezierCurve : MonoBehaviour
{
    [SerializeField]
    protected Transform m_StartPoint;                            //  Start of the curve

    [SerializeField]
    protected Transform m_EndPoint;                              //  End of the curve

    [SerializeField]
    protected Transform m_StartControlPoint;                     //  Control point of the start of the curve

    [SerializeField]
    protected Transform m_EndControlPoint;                       //  Control point of the end of the curve

    protected LineRenderer m_LineRenderer;                       //  Cached reference to the LineRenderer component

    protected float m_BezierLength;                              //  The calculated length of the Bezier curve

    [SerializeField]
    protected bool m_ShowPreview = true;                         //  Should the curve be drawn on screen?

    public float Length
    {
        get { return m_BezierLength; }
    }

    public bool ShowPreview
    {
        get { return m_ShowPreview; }
    }

    [SerializeField]
    protected int m_SegmentsCount = 100;                         //  Number of segments drawn when generating the curve

    protected List<Vector2> m_Points = new List<Vector2>();      //  Points of the curve that the line will connect

    protected int m_LastSegmentsCount = -1;                      //  Keeps track on whether or not the player changed the number of segments, so that we can redraw the line if necessary

    /// <summary>
    /// Runs in the editor as well because of ExecuteInEditMode, so the curve is sampled as soon as
    /// the component loads.
    /// </summary>
    protected virtual void Awake()
    {
        BuildBezier();
    }

    protected virtual void Update()
    {
        if(m_LastSegmentsCount != m_SegmentsCount || !Application.isPlaying)
        {
            DrawBezier();
        }
    }

    protected virtual void OnDestroy()
    {
        m_StartPoint = null;
        m_EndPoint = null;
        m_StartControlPoint = null;
        m_EndControlPoint = null;
    }

    /// <summary>
    /// Moves the curve by the offset: the samples, and the four transforms when they are all set,
    /// since BuildBezier then samples the points again from them once the line's vertices are
    /// cleared.
    /// </summary>
    public virtual void SetPosition(Vector3 position)
    {
        for(int i = 0; i < m_Points.Count; ++i)
        {
            m_Points[i] += (Vector2)position;
        }

        if(m_StartPoint != null && m_StartControlPoint != null && m_EndPoint != null && m_EndControlPoint != null)
        {
            m_StartPoint.position += position;
            m_StartControlPoint.position += position;
            m_EndControlPoint.position += position;
            m_EndPoint.position += position;
        }

        m_LineRenderer.SetVertexCount(0);
        BuildBezier();
    }

    /// <summary>
    /// Walks the segments, adding up their lengths until the total reaches ratio times the curve
    /// length, then steps back from the end of that segment by the overshoot. For example, with a
    /// length of 10 and a ratio of 0.5 the target is 5. If the total becomes 5.2 on a segment 0.4
    /// long, the lerp factor is 0.2/0.4, which gives the segment's midpoint.
    /// </summary>
    public virtual Vector3 PositionOnBezier(float ratio)
    {
        float sumDist = 0.0f;
        for(int i = 0; i < m_SegmentsCount; ++i)
        {
            float distFromPos = Mathf.Abs(Vector2.Distance(m_Points[i + 1], m_Points[i]));
            sumDist += distFromPos;
            if(sumDist >= m_BezierLength * ratio)
            {
                return Vector2.Lerp(m_Points[i + 1], m_Points[i], (sumDist - m_BezierLength * ratio) / distFromPos);
            }
        }

        // Reached only if the target is never met, as with a ratio above 1.
        return Vector3.zero;
    }

    /// <summary>
    /// Returns the index of the nearest sample divided by the segment count. For example, index 50 of
    /// 101 points gives 0.5. Because the test is strict, a tie keeps the earlier sample.
    /// </summary>
    public virtual float ClosestRatioOnBezier(Vector2 point)
    {
        float closestDistance = float.MaxValue;
        Vector2 closestPoint = m_Points[0];
        foreach(Vector2 p in m_Points)
        {
            if(Vector2.Distance(point, p) < closestDistance)
            {
                closestDistance = Vector2.Distance(point, p);
                closestPoint = p;
            }
        }

        return (float)m_Points.IndexOf(closestPoint) / (float)(m_Points.Count - 1);
    }

    /// <summary>
    /// Finds the nearest sample, then the nearest sample that has a different value, and projects
    /// the point onto the line through those two.
    /// </summary>
    public virtual Vector2 ClosestPointOnBezier(Vector2 point)
    {
        float closestDistance = float.MaxValue;
        int startIdx = 0;
        int endIdx = 0;
        for(int i = 0; i < m_Points.Count; ++i)
        {
            if(Vector2.Distance(point, m_Points[i]) < closestDistance)
            {
                closestDistance = Vector2.Distance(point, m_Points[i]);
                startIdx = i;
            }
        }

        closestDistance = float.MaxValue;
        for(int i = 0; i < m_Points.Count; ++i)
        {
            if(Vector2.Distance(point, m_Points[i]) < closestDistance && m_Points[i] != m_Points[startIdx])
            {
                closestDistance = Vector2.Distance(point, m_Points[i]);
                endIdx = i;
            }
        }
        
        Vector2 a = m_Points[startIdx];
        Vector2 b = m_Points[endIdx];
        Vector2 p = point;
        
        // d is the projection parameter along a to b, and Vector2.Lerp clamps it to 0..1, so the
        // result stays between the two samples.
        float d = ((p.x - a.x) * (b.x - a.x) + (p.y - a.y) * (b.y - a.y)) / (b - a).sqrMagnitude;
        
        return Vector2.Lerp(a, b, d);
    }

    public virtual void BuildBezier()
    {
        m_LineRenderer = GetComponent<LineRenderer>();
        m_LineRenderer.useWorldSpace = true;

        DrawBezier();
    }

    /// <summary>
    /// Only runs when all four transforms are set; otherwise m_Points keeps its old samples and the
    /// length is measured from them.
    /// </summary>
    protected void DrawBezier()
    {
        if(m_StartPoint != null && m_StartControlPoint != null && m_EndPoint != null && m_EndControlPoint != null)
        {
            m_LineRenderer.SetVertexCount(m_SegmentsCount + 1);
            m_LastSegmentsCount = m_SegmentsCount;

            m_Points.Clear();
            for(int i = 0; i <= m_SegmentsCount; i++)
            {
                // With 100 segments, i goes from 0 to 100, so 101 samples are taken at ratios 0,
                // 0.01, … 1.
                float ratio = (float)i / ((float)m_SegmentsCount);
                Vector3 pos = Bezier.Cubic(ratio, m_StartPoint.position, m_StartControlPoint.position, m_EndControlPoint.position, m_EndPoint.position);

                if(m_ShowPreview)
                {
                    m_LineRenderer.SetPosition(i, pos);
                }
                
                // The Vector3 is reduced to a Vector2 here, so the stored samples drop z while the
                // line keeps it.
                m_Points.Add(pos);
            }
        }

        if(!m_ShowPreview)
        {
            m_LineRenderer.SetVertexCount(0);
        }

        m_BezierLength = BezierLength();
    }

    /// <summary>
    /// Adds up the straight distances between neighbouring samples, which assumes m_Points holds
    /// m_SegmentsCount + 1 entries.
    /// </summary>
    protected float BezierLength()
    {
        float length = 0.0f;

        if(m_Points.Count > 0)
        {
            for(int i = 0; i <= m_SegmentsCount - 1; ++i)
            {
                length += Mathf.Abs(Vector2.Distance(m_Points[i + 1], m_Points[i]));
            }
        }

        return length;
    }
}
