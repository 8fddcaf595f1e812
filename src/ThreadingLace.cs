/*
 * Keeps an ordered chain of objects laid side by side along a Bezier thread path and animates each
 * one toward the ratio its place in the chain earns. Adding, inserting, removing or shifting an
 * object changes the linked list, then recomputes every goal ratio from the summed widths and the
 * path's alignment. Update then eases each object's current ratio toward its goal and tells
 * observers when slides start and end. While an object is dragged, an invisible placeholder opens
 * a gap in the list, and InsertThreadableObject later swaps the dropped object into that gap. An
 * optional centered spacer anchors a middle-aligned chain so objects are measured outward from
 * ratio 0.5.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ThreadingLace : Subject
{
    /// <summary>
    /// Speed given to every object when goals are recomputed; a newly added object is then switched
    /// to the falling speed instead.
    /// </summary>
    public const float THREADABLE_OBJECT_MOVING_SPEED = 0.5f;

    /// <summary>
    /// Default worst-case width of an incoming object, used by CanAddOnTheLeft and CanAddOnTheRight
    /// to decide if one more object still fits.
    /// </summary>
    protected const float BIGGEST_THREADABLE_OBJECT_WIDTH = 100f;
    protected const float THREADABLE_OBJECT_FALLING_SPEED = 1f;
    /// <summary>
    /// Base z offset from the path; DEPTH_BETWEEN_OBJECTS is added once per place so objects in the
    /// chain get distinct depths.
    /// </summary>
    protected const float THREADABLE_OBJECT_Z_DEPTH = -1f;
    protected const float DEPTH_BETWEEN_OBJECTS = -0.01f;

    protected const string EMPTY_THREADABLE_OBJECT_PREFAB_PATH = "Prefabs/EmptyThreadableObject";

    protected const string DEFAULT_LAYER_TYPE = "Default";

    /// <summary>
    /// Raised through NotifyObservers: SHIFTED when the placeholder gap moves, DELETED per
    /// overflowing object removed, NEW after an add or insert.
    /// </summary>
    public enum eThreadableObjectEvents { SHIFTED, DELETED, NEW };
    public enum eThreadableObjectSlide { STARTED, ENDED, NO_SLIDE };

    [SerializeField]
    protected ThreadPath m_ThreadPath = null;

    [SerializeField]
    private string m_ThreadableLayerType = DEFAULT_LAYER_TYPE;

    /// <summary>
    /// Placeholder whose collider is sized like the dragged object, so it reserves the gap where a
    /// drop will land; null when no drag gap is open.
    /// </summary>
    protected ThreadableObject m_EmptySpaceThreadableObject = null;
    /// <summary>
    /// Spacer pinned at ratio 0.5; while present it is counted in the list but hidden from
    /// ThreadableObjectsList and NumThreadableObjects.
    /// </summary>
    protected ThreadableObject m_CenteredSpacerThreadableObject = null;
    /// <summary>
    /// Order of the list is the order along the path, first node at the low-ratio end.
    /// </summary>
    protected LinkedList<ThreadableObject> m_ThreadableObjects = new LinkedList<ThreadableObject>();

    [SerializeField]
    protected float m_ThreadableObjectMovingSpeed = THREADABLE_OBJECT_MOVING_SPEED;

    [SerializeField]
    protected float m_ThreadableObjectFallingSpeed = THREADABLE_OBJECT_FALLING_SPEED;

    [SerializeField]
    protected float m_DepthBetweenObjects = DEPTH_BETWEEN_OBJECTS;

    [SerializeField]
    protected float m_ThreadableObjectScaleMultiplier = 1f;

    /// <summary>
    /// Added to the last or first object's half width when testing whether one more object can fit
    /// at that end.
    /// </summary>
    protected float m_MaxThreadableObjectWidth = BIGGEST_THREADABLE_OBJECT_WIDTH;
    /// <summary>
    /// Placeholder's index at the last SHIFTED notification; -1 means no gap, so the first gap
    /// opened always raises SHIFTED.
    /// </summary>
    protected int m_LastEmptyThreadableObjectIndex = -1;
    private ThreadableObject m_LastThreadableObjectAdded = null;

    public ThreadPath ThreadPath
    {
        get
        {
            return m_ThreadPath;
        }
    }

    /// <summary>
    /// Returns the live list, so callers that change it bypass goal recomputation.
    /// </summary>
    public LinkedList<ThreadableObject> ThreadableObjects
    {
        get
        {
            return m_ThreadableObjects;
        }
    }

    public List<ThreadableObject> ThreadableObjectsList
    {
        get
        {
            // Works on a copy, so removing the spacer leaves the real chain untouched.
            List<ThreadableObject> lThreadableObjectList = m_ThreadableObjects.ToList();
            if (lThreadableObjectList.Contains(m_CenteredSpacerThreadableObject))
            {
                lThreadableObjectList.Remove(m_CenteredSpacerThreadableObject);
            }

            return lThreadableObjectList;
        }
    }

    public float MaxThreadableObjectWidth
    {
        set
        {
            m_MaxThreadableObjectWidth = value;
        }
    }

    /// <summary>
    /// A chain anchored at one end can only grow at the other end, so only that end is tested; a
    /// middle-aligned chain is full only when neither end has room.
    /// </summary>
    public bool ThreadingLaceFull
    {
        get
        {
            switch (m_ThreadPath.Alignment)
            {
                case ThreadPath.eAlignment.LEFT_OR_TOP:
                    return !CanAddOnTheRight();
                case ThreadPath.eAlignment.RIGHT_OR_BOTTOM:
                    return !CanAddOnTheLeft();
                default:
                    return !CanAddOnTheLeft() && !CanAddOnTheRight();
            }
        }
    }

    public int NumThreadableObjects
    {
        get
        {
            if (null == m_CenteredSpacerThreadableObject)
            {
                return m_ThreadableObjects.Count;
            }
            else
            {
                return (m_ThreadableObjects.Count - 1);
            }
        }
    }

    public float ThreadableObjectScaleMultiplier
    {
        get
        {
            return m_ThreadableObjectScaleMultiplier;
        }
    }

    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        // Only objects whose current ratio differs from their goal move; settled objects are not
        // repositioned each frame.
        foreach (ThreadableObject lThreadableObject in m_ThreadableObjects)
        {
            if (lThreadableObject.GoalRatioOnThreadingLace != lThreadableObject.CurrentRatioOnThreadingLace)
            {
                // Objects stay disabled while moving and are re-enabled only once they reach their
                // goal.
                lThreadableObject.IsEnabled = false;

                bool isMovingRight = lThreadableObject.GoalRatioOnThreadingLace >= lThreadableObject.CurrentRatioOnThreadingLace;
                int directionMultiplier = (isMovingRight) ? 1 : -1;
                // The step is time-based, so with speed 0.5 and a speed modifier of 1 an object
                // covers 0.5 of the path ratio per second, signed toward its goal.
                float deltaSpeed = Time.deltaTime * lThreadableObject.Speed * m_ThreadPath.ThreadableObjectSpeedModifier * directionMultiplier;

                lThreadableObject.CurrentRatioOnThreadingLace += deltaSpeed;

                // SlideInitiated is set by the add and insert paths; it is turned into a single
                // STARTED notification on the first frame of motion.
                if (lThreadableObject.SlideInitiated)
                {
                    NotifyObservers(eThreadableObjectSlide.STARTED);
                    lThreadableObject.IsSliding = true;
                    lThreadableObject.SlideInitiated = false;
                }

                // The step can overshoot, so once the goal is passed in the moving direction the
                // ratio snaps exactly onto it; otherwise exact float equality might never be
                // reached.
                if ((lThreadableObject.CurrentRatioOnThreadingLace >= lThreadableObject.GoalRatioOnThreadingLace && isMovingRight) ||
                    (lThreadableObject.CurrentRatioOnThreadingLace <= lThreadableObject.GoalRatioOnThreadingLace && !isMovingRight))
                {
                    lThreadableObject.CurrentRatioOnThreadingLace = lThreadableObject.GoalRatioOnThreadingLace;
                    lThreadableObject.IsEnabled = true;

                    if (lThreadableObject.IsSliding)
                    {
                        NotifyObservers(eThreadableObjectSlide.ENDED);
                        lThreadableObject.IsSliding = false;
                    }
                }

                // Position is refreshed after the snap, so the last frame lands exactly on the
                // goal.
                SetThreadableObjectOnThreadingLace(lThreadableObject, lThreadableObject.CurrentRatioOnThreadingLace);
            }
        }
    }

    public virtual bool IsInSafeZone(Vector2 position)
    {
        return m_ThreadPath.IsInSafeZone(position);
    }

    public virtual void AddThreadableObject(ThreadableObject threadableObject, bool fromDrag)
    {
        // An object already in the chain skips all placement and only has its layer reset.
        if (!m_ThreadableObjects.Contains(threadableObject))
        {
            // The right end is tried first, so objects are appended whenever the last object
            // leaves room for a maximum-width newcomer; the left end is used only when the right
            // is full.
            if (CanAddOnTheRight())
            {
                if (fromDrag)
                {
                    // A dropped object starts from its clamped projection on the path and slides
                    // from there to its goal.
                    threadableObject.CurrentRatioOnThreadingLace = GetClosestRatio(threadableObject);
                }
                else
                {
                    // A non-dragged object is placed at the right end of the path at once, so its
                    // slide starts there.
                    threadableObject.CurrentRatioOnThreadingLace = m_ThreadPath.MaxRatio;
                    SetThreadableObjectOnThreadingLace(threadableObject, threadableObject.CurrentRatioOnThreadingLace);
                }
                m_ThreadableObjects.AddLast(threadableObject);
                threadableObject.transform.parent = transform;
            }
            else if (CanAddOnTheLeft())
            {
                if (fromDrag)
                {
                    threadableObject.CurrentRatioOnThreadingLace = GetClosestRatio(threadableObject);
                }
                else
                {
                    threadableObject.CurrentRatioOnThreadingLace = m_ThreadPath.MinRatio;
                    SetThreadableObjectOnThreadingLace(threadableObject, threadableObject.CurrentRatioOnThreadingLace);
                }

                m_ThreadableObjects.AddFirst(threadableObject);
                threadableObject.transform.parent = transform;
            }
            else
            {
                // No room at either end: the object is destroyed and none of the notifications
                // below are sent.
                Destroy(threadableObject.gameObject);
                return;
            }

            m_LastThreadableObjectAdded = threadableObject;
            // Makes Update raise eThreadableObjectSlide.STARTED on the first frame this object
            // moves.
            threadableObject.SlideInitiated = true;
            threadableObject.transform.localScale = Vector3.one * m_ThreadableObjectScaleMultiplier;

            // Recomputing goals gives every object, this one included, the moving speed; the line
            // below must stay after it so the new object keeps the falling speed.
            SetThreadableObjectsGoalRatio();

            // Objects whose new goal overflows the path ends are destroyed before NEW is sent.
            AutoDeleteExcessThreadableObjects(threadableObject);
            NotifyObservers(eThreadableObjectEvents.NEW);

            threadableObject.Speed = m_ThreadableObjectFallingSpeed;
        }

        SetLayerRecursively(threadableObject.transform, LayerMask.NameToLayer(m_ThreadableLayerType));
    }

    public virtual void InsertThreadableObject(ThreadableObject threadableObject)
    {
        if (threadableObject == null)
        {
            return;
        }

        // The placeholder's node value is swapped for the dropped object, so it takes the gap's
        // place in order without a new node.
        if (m_EmptySpaceThreadableObject != null && m_ThreadableObjects.Contains(m_EmptySpaceThreadableObject))
        {
            m_ThreadableObjects.Find(m_EmptySpaceThreadableObject).Value = threadableObject;
            m_LastThreadableObjectAdded = threadableObject;

            // Runs after the swap: the placeholder is no longer in the list, so only its game
            // object is destroyed and the object now in its node stays.
            DestroyEmptyThreadableObject();
            m_LastEmptyThreadableObjectIndex = -1;

            // An object dropped at an end may need to slide into place; one dropped between
            // neighbours is snapped because the gap already fits it.
            if (m_ThreadableObjects.First.Value == threadableObject || m_ThreadableObjects.Last.Value == threadableObject)
            {
                if ((ThreadPath.eAlignment.LEFT_OR_TOP == m_ThreadPath.Alignment && m_ThreadableObjects.First.Value == threadableObject) ||
                    (ThreadPath.eAlignment.RIGHT_OR_BOTTOM == m_ThreadPath.Alignment && m_ThreadableObjects.Last.Value == threadableObject) ||
                    (ThreadPath.eAlignment.MIDDLE == m_ThreadPath.Alignment && m_ThreadableObjects.First.Value != threadableObject
                    && m_ThreadableObjects.Last.Value != threadableObject))
                {
                    // At the end the alignment anchors, the goal matches where the gap was, so no
                    // slide is needed.
                    SetThreadableObjectOnThreadingLaceWithoutAnimation(threadableObject);
                    NotifyObservers(eThreadableObjectSlide.NO_SLIDE);
                }
                else
                {
                    // Otherwise the object starts from its projection on the path and slides to
                    // its goal.
                    threadableObject.CurrentRatioOnThreadingLace = GetClosestRatio(threadableObject);
                    threadableObject.SlideInitiated = true;
                }
            }
            else
            {
                SetThreadableObjectOnThreadingLaceWithoutAnimation(threadableObject);
                NotifyObservers(eThreadableObjectSlide.NO_SLIDE);
            }

            threadableObject.transform.parent = transform;
            threadableObject.transform.localScale = Vector3.one * m_ThreadableObjectScaleMultiplier;
        }

        // These steps run even when no placeholder was present, in which case the object was not
        // added to the list.
        SetThreadableObjectsGoalRatio();
        AutoDeleteExcessThreadableObjects(threadableObject);
        NotifyObservers(eThreadableObjectEvents.NEW);

        SetLayerRecursively(threadableObject.transform, LayerMask.NameToLayer(m_ThreadableLayerType));
    }

    public virtual void RemoveThreadableObject(ThreadableObject threadableObject)
    {
        // Only unlinks the object and re-spaces the rest; the game object is not destroyed.
        if (m_ThreadableObjects.Contains(threadableObject))
        {
            m_ThreadableObjects.Remove(threadableObject);
            SetThreadableObjectsGoalRatio();
        }
    }

    public virtual void RemoveLastThreadableObjectAdded()
    {
        // Once the last added object is gone, the tail goes, so each call frees room while any is left.
        ThreadableObject lLastThreadableObjectAdded = m_ThreadableObjects.Contains(m_LastThreadableObjectAdded) ? m_LastThreadableObjectAdded
            : (m_ThreadableObjects.Count > 0 ? m_ThreadableObjects.Last.Value : null);
        if (lLastThreadableObjectAdded == null)
        {
            return;
        }
        m_LastThreadableObjectAdded = null;
        RemoveThreadableObject(lLastThreadableObjectAdded);
        Destroy(lLastThreadableObjectAdded.gameObject);
    }

    public virtual void ShiftThreadableObjectsAtClosestOpening(ThreadableObject threadableObjectDragged)
    {
        if (m_ThreadableObjects.Count > 0)
        {
            // Projects the dragged object onto the path, then picks the chained object nearest
            // that point in 2D; the first object is the default.
            Vector2 closestOpening = m_ThreadPath.Bezier.ClosestPointOnBezier(threadableObjectDragged.transform.position);

            ThreadableObject threadableObjectTouched = m_ThreadableObjects.First.Value;
            float closestDistance = float.MaxValue;
            foreach (ThreadableObject threadableObject in m_ThreadableObjects)
            {
                if (Vector2.Distance(closestOpening, threadableObject.transform.position) < closestDistance)
                {
                    threadableObjectTouched = threadableObject;
                    closestDistance = Vector2.Distance(closestOpening, threadableObject.transform.position);
                }
            }

            // Edges are found in the object's local space as its BoxCollider center plus or minus
            // half its Bounds width, then moved to world space; a BoxCollider is expected on the
            // touched object.
            Vector3 threadableObjectTouchedLeftEdge = threadableObjectTouched.transform.TransformPoint((threadableObjectTouched.GetComponent<Collider>() as BoxCollider).center - new Vector3(threadableObjectTouched.Bounds.extents.x, 0));
            Vector3 threadableObjectTouchedRightEdge = threadableObjectTouched.transform.TransformPoint((threadableObjectTouched.GetComponent<Collider>() as BoxCollider).center + new Vector3(threadableObjectTouched.Bounds.extents.x, 0));
            // Ties count as a left touch, so the gap opens before the touched object.
            bool touchedLeft = Vector3.Distance(closestOpening, threadableObjectTouchedLeftEdge) <= Vector3.Distance(closestOpening, threadableObjectTouchedRightEdge);

            ShiftThreadableObjects(threadableObjectTouched, threadableObjectDragged, touchedLeft);
        }
    }

    public virtual void ShiftThreadableObjects(ThreadableObject threadableObjectTouched, ThreadableObject threadableObjectInserted, bool touchedLeft)
    {
        // The index is taken before the placeholder moves, so it matches the list
        // InsertEmptyThreadableObject indexes into.
        int lIndex = m_ThreadableObjects.ToList().IndexOf(threadableObjectTouched);

        InsertEmptyThreadableObject(lIndex, threadableObjectInserted, touchedLeft);

        SetThreadableObjectsGoalRatio();
        // SHIFTED is raised only if the gap ends up at a different index than last time.
        CheckForNewShift();
    }

    public virtual void RemoveShift()
    {
        if (m_EmptySpaceThreadableObject != null)
        {
            // Removing the gap closes it; CheckForNewShift then sees index -1 and reports a shift
            // if a gap had been reported.
            DestroyEmptyThreadableObject();

            SetThreadableObjectsGoalRatio();

            CheckForNewShift();
        }
    }

    public virtual void InsertCenteredSpacer(ThreadableObject centeredSpacer)
    {
        if (null != m_CenteredSpacerThreadableObject)
        {
            return; // already exists
        }

        // The spacer goes just before the object whose center first reaches half the chain's total
        // width.
        m_ThreadableObjects.AddBefore(m_ThreadableObjects.Find(GetMiddleThreadableObject()), centeredSpacer);
        centeredSpacer.CurrentRatioOnThreadingLace = 0.5f;
        centeredSpacer.GoalRatioOnThreadingLace = 0.5f;
        SetThreadableObjectOnThreadingLace(centeredSpacer, 0.5f);
        centeredSpacer.transform.parent = transform;
        m_CenteredSpacerThreadableObject = centeredSpacer;

        // Every object, the spacer included, is snapped to its new ratio without animation.
        CenterThreadableObjects();
    }

    public virtual void RemoveCenteredSpacer()
    {
        if (null != m_CenteredSpacerThreadableObject)
        {
            RemoveThreadableObject(m_CenteredSpacerThreadableObject);
            m_CenteredSpacerThreadableObject = null;

            CenterThreadableObjects();
        }
    }

    public virtual void CenterThreadableObjects()
    {
        // Any drag gap is dropped first so the snapped positions leave no hole.
        DestroyEmptyThreadableObject();
        foreach (ThreadableObject lThreadableObject in m_ThreadableObjects)
        {
            SetThreadableObjectOnThreadingLaceWithoutAnimation(lThreadableObject);
        }
    }

    public virtual void SwitchThreadPath(string strandId)
    {
        if (m_ThreadPath != null)
        {
            // The old path's game object is destroyed and the field is replaced by a new instance
            // built from the prefab at the given resource path.
            Destroy(m_ThreadPath.gameObject);
        }

        InstantiateThreadPath(strandId);

        // The Bezier must be built before recentering, since ratios and positions are read from
        // it.
        m_ThreadPath.BuildBezier();

        CenterThreadableObjects();
    }

    /// <summary>
    /// Sets the layer of the object and all its children to layer specified by layerName.
    /// </summary>
    /// <param name="layerName">Layer name (e.g. "UI", defined in the editor)</param>
    public virtual void SetLayer(string layerName)
    {
        int lLayer = LayerMask.NameToLayer(layerName);
        // Unlike SetLayerRecursively, this call leaves out inactive children.
        Transform[] lTransforms = GetComponentsInChildren<Transform>();

        foreach (Transform t in lTransforms)
        {
            t.gameObject.layer = lLayer;
        }
    }

    public virtual Vector2 ThreadingLaceDimensions()
    {
        // Extremes start at the opposite limits so the first bound checked replaces them.
        float widthMaxValue = float.MinValue;
        float widthMinValue = float.MaxValue;
        float heightMaxValue = float.MinValue;
        float heightMinValue = float.MaxValue;

        GetExtents(ref widthMaxValue, ref widthMinValue, ref heightMaxValue, ref heightMinValue);

        return new Vector2(widthMaxValue - widthMinValue, heightMaxValue - heightMinValue);
    }

    public virtual Vector2 ThreadingLaceCenter()
    {
        float widthMaxValue = float.MinValue;
        float widthMinValue = float.MaxValue;
        float heightMaxValue = float.MinValue;
        float heightMinValue = float.MaxValue;

        GetExtents(ref widthMaxValue, ref widthMinValue, ref heightMaxValue, ref heightMinValue);

        // Center is the midpoint of the combined box; for x from 2 to 6 and y from -1 to 3 it is
        // (4, 1).
        return new Vector2(widthMinValue + (widthMaxValue - widthMinValue) / 2, heightMinValue + (heightMaxValue - heightMinValue) / 2);
    }

    public virtual void EnableAllThreadableObjects()
    {
        foreach (ThreadableObject lThreadableObject in m_ThreadableObjects)
        {
            lThreadableObject.IsEnabled = true;
        }
    }

    public virtual void DisableAllThreadableObjects()
    {
        foreach (ThreadableObject lThreadableObject in m_ThreadableObjects)
        {
            lThreadableObject.IsEnabled = false;
        }
    }

    protected virtual void SetLayerRecursively(Transform item, int layerMask)
    {
        // Passing true includes inactive children, so hidden parts of an object also change layer.
        Transform[] lChildren = item.GetComponentsInChildren<Transform>(true);

        foreach (Transform t in lChildren)
        {
            t.gameObject.layer = layerMask;
        }
    }

    protected virtual void SetThreadableObjectOnThreadingLaceWithoutAnimation(ThreadableObject threadableObject)
    {
        // Snapping sets goal and current ratio to the same value, so Update leaves the object
        // alone afterwards.
        float lRatio = GetThreadableObjectRatio(threadableObject);
        SetThreadableObjectOnThreadingLace(threadableObject, lRatio);
        threadableObject.GoalRatioOnThreadingLace = lRatio;
        threadableObject.CurrentRatioOnThreadingLace = lRatio;
        threadableObject.IsEnabled = true;
    }

    protected virtual void SetThreadableObjectOnThreadingLace(ThreadableObject threadableObject, float ratio)
    {
        // An object under drag is left where the pointer put it.
        if (threadableObject.State != ThreadableObject.eThreadableObjectState.DRAGGING)
        {
            Vector3 threadableObjectPosition = GetThreadPathPosition(ratio);
            // Depth grows with distance from the end of the list: with 3 objects and -0.01
            // spacing, index 0 gets path z -1.03 and index 2 gets -1.01; an object not yet in the
            // list (index -1) gets -1.04.
            threadableObjectPosition.z = m_ThreadPath.transform.position.z + THREADABLE_OBJECT_Z_DEPTH + (m_ThreadableObjects.Count - m_ThreadableObjects.ToList().IndexOf(threadableObject)) * m_DepthBetweenObjects;
            threadableObject.transform.position = threadableObjectPosition;

            // Orientation comes from the direction between the path points 0.01 ratio before and
            // after this ratio.
            Vector3 normal = (GetThreadPathPosition(ratio + .01f) - GetThreadPathPosition(ratio - .01f)).normalized;
            threadableObject.SetPerpendicularToTangent(normal);
        }
    }

    protected virtual void SetThreadableObjectGoalRatio(ThreadableObject threadableObject)
    {
        // Every recompute resets speed to the moving speed, so any falling speed set earlier is
        // lost here.
        threadableObject.Speed = m_ThreadableObjectMovingSpeed;
        threadableObject.GoalRatioOnThreadingLace = GetThreadableObjectRatio(threadableObject);
    }

    protected virtual float GetThreadableObjectRatio(ThreadableObject threadableObject)
    {
        // Distance along the chain from its start edge to this object's center, or from the
        // spacer's center when the spacer is used.
        float lObjectPosition = GetThreadableObjectPosition(threadableObject);

        // With a spacer in a middle-aligned chain, objects before it sit below 0.5 and those after
        // it above, by their distance from the spacer divided by the path length.
        if (null != m_CenteredSpacerThreadableObject && m_ThreadPath.Alignment == ThreadPath.eAlignment.MIDDLE)
        {
            List<ThreadableObject> lThreadableObjects = m_ThreadableObjects.ToList();
            if (threadableObject == m_CenteredSpacerThreadableObject)
            {
                return 0.5f;
            }
            else if (lThreadableObjects.IndexOf(m_CenteredSpacerThreadableObject) > lThreadableObjects.IndexOf(threadableObject))
            {
                return 0.5f - lObjectPosition / GetThreadPathLength();
            }
            else
            {
                return 0.5f + lObjectPosition / GetThreadPathLength();
            }
        }

        switch (m_ThreadPath.Alignment)
        {
            case ThreadPath.eAlignment.LEFT_OR_TOP:
                // Left-aligned: chain starts at MinRatio; with MinRatio 0.1, path length 10 and a
                // first object 2 wide, its center goal is 0.1 + 1/10 = 0.2.
                return m_ThreadPath.MinRatio + lObjectPosition / GetThreadPathLength();
            case ThreadPath.eAlignment.RIGHT_OR_BOTTOM:
                // Right-aligned: chain ends at MaxRatio, so each object is placed by the width
                // still to its right.
                return m_ThreadPath.MaxRatio - (GetThreadingLaceLength(0, m_ThreadableObjects.Count) - lObjectPosition) / GetThreadPathLength();
            default:
                // Middle-aligned: chain's midpoint sits at 0.5; for widths 2, 4, 2 on a path of
                // length 10, the first object gets 0.5 + (1 - 4)/10 = 0.2 and the second 0.5.
                return 0.5f + (lObjectPosition - GetThreadingLaceLength(0, m_ThreadableObjects.Count) / 2) / GetThreadPathLength();
        }
    }

    /// <summary>
    /// Sums full widths over the half-open index range; the placeholder and spacer are counted like
    /// any other object.
    /// </summary>
    protected virtual float GetThreadingLaceLength(int startIndex, int endIndexExclusive)
    {
        List<ThreadableObject> lThreadableObjectList = m_ThreadableObjects.ToList();
        float lLength = 0f;
        for (int i = startIndex; i < endIndexExclusive; ++i)
        {
            lLength += lThreadableObjectList[i].Bounds.size.x;
        }

        return lLength;
    }

    protected virtual ThreadableObject GetMiddleThreadableObject()
    {
        float lMiddleOfThread = GetThreadingLaceLength(0, m_ThreadableObjects.Count) / 2f;
        float lCurrentPointLength = 0f;
        ThreadableObject lMiddleThreadableObject = null;

        // Walks centers: for widths 2, 4, 2 the half length is 4, the first center is at 1, the
        // second at 4, so the second object is returned; an empty list gives null.
        for (int i = 0; i < m_ThreadableObjects.Count; ++i)
        {
            lCurrentPointLength += m_ThreadableObjects.ElementAt(i).Bounds.extents.x;
            if (lCurrentPointLength >= lMiddleOfThread)
            {
                lMiddleThreadableObject = m_ThreadableObjects.ElementAt(i);
                break;
            }

            lCurrentPointLength += m_ThreadableObjects.ElementAt(i).Bounds.extents.x;
        }

        return lMiddleThreadableObject;
    }

    protected virtual Vector2 GetThreadPathPosition(float ratio)
    {
        return m_ThreadPath.Bezier.PositionOnBezier(ratio);
    }

    protected virtual float GetThreadPathLength()
    {
        return m_ThreadPath.Bezier.Length;
    }

    protected virtual float GetThreadableObjectPosition(ThreadableObject threadableObject)
    {
        float lLength = 0;

        if (null != m_CenteredSpacerThreadableObject && m_ThreadPath.Alignment == ThreadPath.eAlignment.MIDDLE)
        {
            // Measurement starts at the spacer's edge, since the spacer itself is centered on 0.5.
            lLength += m_CenteredSpacerThreadableObject.Bounds.extents.x;

            int lCenterIndex = m_ThreadableObjects.ToList().IndexOf(m_CenteredSpacerThreadableObject);
            int lIndex = m_ThreadableObjects.ToList().IndexOf(threadableObject);

            if (lCenterIndex > lIndex)
            {
                // Walks outward from the spacer toward the start, adding full widths of objects
                // passed and half of the target's.
                for (int i = lCenterIndex - 1; i >= 0; --i)
                {
                    AddToLength(m_ThreadableObjects.ToList()[i], threadableObject, ref lLength);
                    if (m_ThreadableObjects.ToList()[i] == threadableObject)
                    {
                        break;
                    }
                }
            }
            else
            {
                for (int i = lCenterIndex + 1; i < m_ThreadableObjects.Count; ++i)
                {
                    AddToLength(m_ThreadableObjects.ToList()[i], threadableObject, ref lLength);
                    if (m_ThreadableObjects.ToList()[i] == threadableObject)
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            // Full widths of every object before the target plus half the target's width; for
            // widths 2, 4, 2 the third object is at 2 + 4 + 1 = 7.
            foreach (ThreadableObject item in m_ThreadableObjects)
            {
                AddToLength(item, threadableObject, ref lLength);

                if (item == threadableObject)
                {
                    break;
                }
            }
        }

        return lLength;
    }

    protected virtual void AddToLength(ThreadableObject threadableObjectOnThreadingLace, ThreadableObject threadableObject, ref float currentLength)
    {
        // The target counts only to its center, since ratios place object centers.
        if (threadableObjectOnThreadingLace == threadableObject)
        {
            currentLength += threadableObjectOnThreadingLace.Bounds.extents.x;
        }
        else
        {
            currentLength += threadableObjectOnThreadingLace.Bounds.size.x;
        }
    }

    protected virtual void InsertEmptyThreadableObject(int index, ThreadableObject threadableObjectInserted, bool touchLeft)
    {
        if (m_EmptySpaceThreadableObject == null)
        {
            // The placeholder is made once and reused across shifts until destroyed.
            m_EmptySpaceThreadableObject = InstantiatePrefab<ThreadableObject>(EMPTY_THREADABLE_OBJECT_PREFAB_PATH);
            m_EmptySpaceThreadableObject.transform.parent = transform;
        }

        (m_EmptySpaceThreadableObject.GetComponent<Collider>() as BoxCollider).size = threadableObjectInserted.Bounds.size;

        // The old node is found before the new one is added; Find returns the first match, so
        // searching later could pick the wrong node.
        LinkedListNode<ThreadableObject> lCurrentEmptySpace = m_ThreadableObjects.Find(m_EmptySpaceThreadableObject);
        LinkedListNode<ThreadableObject> lTouchedThreadableObjectNode = m_ThreadableObjects.Find(m_ThreadableObjects.ElementAt(index));

        if (touchLeft)
        {
            // The placeholder is briefly in the list twice; the old node is removed below, leaving
            // one gap at the new place.
            m_ThreadableObjects.AddBefore(lTouchedThreadableObjectNode, m_EmptySpaceThreadableObject);
        }
        else
        {
            m_ThreadableObjects.AddAfter(lTouchedThreadableObjectNode, m_EmptySpaceThreadableObject);
        }

        if (lCurrentEmptySpace != null)
        {
            m_ThreadableObjects.Remove(lCurrentEmptySpace);
        }

        // The gap snaps straight to its ratio; other objects get new goals from the caller.
        SetThreadableObjectOnThreadingLaceWithoutAnimation(m_EmptySpaceThreadableObject);
    }

    protected virtual void InstantiateThreadPath(string threadPathPrefabPath)
    {
        m_ThreadPath = InstantiatePrefab<ThreadPath>(threadPathPrefabPath);
        m_ThreadPath.transform.parent = transform;
        m_ThreadPath.transform.localPosition = Vector3.zero;
    }

    protected virtual void SetThreadableObjectsGoalRatio()
    {
        foreach (ThreadableObject threadableObject in m_ThreadableObjects)
        {
            SetThreadableObjectGoalRatio(threadableObject);
        }
    }

    protected virtual void DestroyEmptyThreadableObject()
    {
        if (m_EmptySpaceThreadableObject != null)
        {
            if (m_ThreadableObjects.Contains(m_EmptySpaceThreadableObject))
            {
                m_ThreadableObjects.Remove(m_EmptySpaceThreadableObject);
            }
            Destroy(m_EmptySpaceThreadableObject.gameObject);
            m_EmptySpaceThreadableObject = null;
        }
    }

    protected virtual void GetExtents(ref float widthMaxValue, ref float widthMinValue, ref float heightMaxValue, ref float heightMinValue)
    {
        // The union covers the path sprite, every chained object and, when present, the decoration
        // sprites.
        Renderer[] spriteRenderers = m_ThreadPath.Sprite.GetComponentsInChildren<Renderer>();
        foreach (Renderer sprite in spriteRenderers)
        {
            if (sprite.bounds.max.x > widthMaxValue)
            {
                widthMaxValue = sprite.bounds.max.x;
            }
            if (sprite.bounds.min.x < widthMinValue)
            {
                widthMinValue = sprite.bounds.min.x;
            }
            if (sprite.bounds.max.y > heightMaxValue)
            {
                heightMaxValue = sprite.bounds.max.y;
            }
            if (sprite.bounds.min.y < heightMinValue)
            {
                heightMinValue = sprite.bounds.min.y;
            }
        }

        foreach (ThreadableObject threadableObject in m_ThreadableObjects)
        {
            if (threadableObject.Bounds.max.x > widthMaxValue)
            {
                widthMaxValue = threadableObject.Bounds.max.x;
            }
            if (threadableObject.Bounds.min.x < widthMinValue)
            {
                widthMinValue = threadableObject.Bounds.min.x;
            }
            if (threadableObject.Bounds.max.y > heightMaxValue)
            {
                heightMaxValue = threadableObject.Bounds.max.y;
            }
            if (threadableObject.Bounds.min.y < heightMinValue)
            {
                heightMinValue = threadableObject.Bounds.min.y;
            }
        }

        if (m_ThreadPath.DecorationAnchor != null)
        {
            Renderer[] decoSpriteRenderers = m_ThreadPath.DecorationAnchor.GetComponentsInChildren<Renderer>();
            foreach (Renderer sprite in decoSpriteRenderers)
            {
                if (sprite.bounds.max.x > widthMaxValue)
                {
                    widthMaxValue = sprite.bounds.max.x;
                }
                if (sprite.bounds.min.x < widthMinValue)
                {
                    widthMinValue = sprite.bounds.min.x;
                }
                if (sprite.bounds.max.y > heightMaxValue)
                {
                    heightMaxValue = sprite.bounds.max.y;
                }
                if (sprite.bounds.min.y < heightMinValue)
                {
                    heightMinValue = sprite.bounds.min.y;
                }
            }
        }
    }

    // Gets the closest ratio on Bezier relative to the currently dragged TObject
    protected virtual float GetClosestRatio(ThreadableObject threadableObject)
    {
        // Used when an object arrives by drag, so it starts from where it was dropped rather than
        // from an end.
        float newGoalRatio = m_ThreadPath.Bezier.ClosestRatioOnBezier(threadableObject.transform.position);

        // Clamped to the path's usable range, so a drop beyond either end starts at that end.
        if (newGoalRatio < m_ThreadPath.MinRatio)
        {
            newGoalRatio = m_ThreadPath.MinRatio;
        }
        else if (newGoalRatio > m_ThreadPath.MaxRatio)
        {
            newGoalRatio = m_ThreadPath.MaxRatio;
        }

        return newGoalRatio;
    }

    protected virtual bool CanAddOnTheRight()
    {
        if (m_ThreadableObjects.Count > 0)
        {
            // Tests the last object as if a maximum-width object were added beside it: with path
            // length 10, MaxRatio 0.9, a goal of 0.8, half width 0.5 and max width 1, 0.8 + 1.5/10
            // = 0.95 exceeds 0.9, so the right is full.
            return (!IsThreadableObjectExceedingRight(m_ThreadableObjects.Last.Value, (float)m_MaxThreadableObjectWidth));
        }
        else
        {
            return true;
        }
    }

    private bool CanAddOnTheLeft()
    {
        if (m_ThreadableObjects.Count > 0)
        {
            // Same test on the first object against MinRatio.
            return (!IsThreadableObjectExceedingLeft(m_ThreadableObjects.First.Value, (float)m_MaxThreadableObjectWidth));
        }
        else
        {
            return true;
        }
    }

    protected virtual void AutoDeleteExcessThreadableObjects(ThreadableObject lastThreadableObjectAdded)
    {
        // Iterates a copy because objects are removed during the loop; goals are recomputed after
        // each removal, so later checks see the re-spaced chain.
        List<ThreadableObject> threadableObjects = m_ThreadableObjects.ToList();
        foreach (ThreadableObject threadableObject in threadableObjects)
        {
            if (IsThreadableObjectExceedingLeft(threadableObject) || IsThreadableObjectExceedingRight(threadableObject))
            {
                RemoveThreadableObject(threadableObject);
                SetThreadableObjectsGoalRatio();
                Destroy(threadableObject.gameObject);
                NotifyObservers(eThreadableObjectEvents.DELETED);
            }
        }
    }

    protected virtual bool IsThreadableObjectExceedingLeft(ThreadableObject threadableObject, float newThreadableObjectToAddWidth = 0)
    {
        // Goal ratios are used, so the test judges where the object will settle, not where it is
        // mid-slide; the 1e-05 margin ignores float rounding.
        return m_ThreadPath.MinRatio - (threadableObject.GoalRatioOnThreadingLace - (threadableObject.Bounds.extents.x + newThreadableObjectToAddWidth) / GetThreadPathLength()) > 1e-05f;
    }

    protected virtual bool IsThreadableObjectExceedingRight(ThreadableObject threadableObject, float newThreadableObjectToAddWidth = 0)
    {
        return threadableObject.GoalRatioOnThreadingLace + (threadableObject.Bounds.extents.x + newThreadableObjectToAddWidth) / GetThreadPathLength() - m_ThreadPath.MaxRatio > 1e-05f;
    }

    protected virtual void CheckForNewShift()
    {
        // With no placeholder the search finds no match and gives -1, which matches the stored
        // no-gap value.
        int lIndex = m_ThreadableObjects.ToList().IndexOf(m_EmptySpaceThreadableObject);
        if (lIndex != m_LastEmptyThreadableObjectIndex)
        {
            NotifyObservers(eThreadableObjectEvents.SHIFTED);
            m_LastEmptyThreadableObjectIndex = lIndex;
        }
    }

    private T InstantiatePrefab<T>(string path) where T : Component
    {
        if (string.IsNullOrEmpty(path))
        {
            Debug.LogWarning("Could instantiate prefab (invalid path)", gameObject);
            return null;
        }

        // Resources.Load reads from the project's Resources folders; each failure below logs a
        // warning and returns null.
        GameObject lPrefab = Resources.Load(path) as GameObject;

        if (lPrefab == null)
        {
            Debug.LogWarning(string.Format("Could instantiate prefab at \"{0}\".", path), gameObject);
            return null;
        }

        GameObject lGo = Instantiate(lPrefab) as GameObject;
        if (lGo == null)
        {
            Debug.LogWarning(string.Format("Instantiated prefab at \"{0}\", but it's null...", path), gameObject);
            return null;
        }

        // Gives null if the prefab lacks a component of type T.
        return lGo.GetComponent<T>();
    }
}
