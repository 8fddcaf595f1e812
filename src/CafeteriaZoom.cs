using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Cafeteria zoom.
/// </summary>
public class CafeteriaZoom : CafeteriaState 
{
    #region Constant variables
    private const float DEFAULT_SIZE = 384.0f;
    #endregion

    #region Zoom target structure
    /// <summary>
    /// Zoom targets structure.
    /// </summary>
    [System.Serializable]
    public struct ZoomTargetsStruct
    {
        public string m_ZoomId;
        public float m_Size;
        public Transform m_TargetLocation;
        public float m_TimeToZoom;
        [TypeSafeEnum(typeof(eCafeteriaStateId))]
        public string m_NextState;
        public InterpolationAnimation.EaseInOutType m_ZoomType;        
        public AudioClip m_AudioPlayed;
        public eZoomBlurState m_BlurType;
        public Renderer m_Renderer;
        public float Size { get { return m_Size; } }
    }
    #endregion

    #region Zoom type variable
    /// <summary>
    /// Zoom blur state.
    /// </summary>
    public enum eZoomBlurState
    {
        NONE = 0,
        IN,
        OUT
    }
    #endregion

    #region Exposed to inspector
    /// <summary>
    /// The zoom targets.
    /// </summary>
    public List<ZoomTargetsStruct> m_ZoomTargets = new List<ZoomTargetsStruct> (); 
    #endregion

    #region Variables
    /// <summary>
    /// The current zoom.
    /// </summary>
    private ZoomTargetsStruct m_CurrentZoom;
    /// <summary>
    /// The difference in size from the current default to the target.
    /// </summary>
    private float m_DifferenceInSize;
    /// <summary>
    /// The default value of the orthographic camera.
    /// </summary>
    private float m_InitialSize;
    /// <summary>
    /// The timer.
    /// </summary>
    private Timer m_ZoomTimer = new Timer (0.0f);
    /// <summary>
    /// The initial position where the camera was when zoom started.
    /// </summary>
    Vector3 m_InitialZoomPosition = Vector3.zero;
    #endregion

    #region Unity's life cycle
    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_ZoomTimer.m_OnUpdate += UpdateSize;
        m_ZoomTimer.m_OnDone += StartEndPhase;
    }

    /// <summary>
    /// OnDestroy this instance.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        m_ZoomTimer.m_OnDone -= StartEndPhase;
        m_ZoomTimer.m_OnUpdate -= UpdateSize;
    }
    #endregion

    #region Inherited from CafeteriaState
    /// <summary>
    /// Raises the begin event.
    /// </summary>
    public override void OnBegin()
    {
        base.OnBegin();

        // Initiate Zoom
        PerformZoom();
    }

    /// <summary>
    /// Handler for when the state is finished
    /// </summary>
    public override void OnEnd()
    {
        base.OnEnd();

        ForceCameraTo(m_CurrentZoom.Size, m_CurrentZoom.m_TargetLocation.position);

        m_CafeteriaContext.Zoom = string.Empty;
    }

    /// <summary>
    /// Retrieves the id of the next state to get
    /// </summary>
    /// <returns>The tate identifier</returns>
    public override string GetNextStateId()
    {
        return m_CurrentZoom.m_NextState;
    }

    /// <summary>
    /// Forces the camera to the given location and size
    /// </summary>
    /// <param name="size">Size</param>
    /// <param name="location">Location</param>
    public static void ForceCameraTo(float size, Vector3 location)
    {
        CameraManager.Instance.MainCamera.orthographicSize = size;
        CameraManager.Instance.MainCamera.gameObject.transform.position = new Vector3(location.x,
                                                                                      location.y,
                                                                                      -500.0f);
    }

    /// <summary>
    /// Updates the state
    /// </summary>
    public override void UpdateState()
    {
        base.UpdateState();
        m_ZoomTimer.Update();
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Performs the zoom.
    /// </summary>
    private void PerformZoom()
    {
        if (FindZoomId())
        {
            if (m_CurrentZoom.m_AudioPlayed != null)
            {
                AudioManager.Instance.PlaySFX(m_CurrentZoom.m_AudioPlayed);
            }
            SetTargetSize();
            Zoom();
        }
        else
        {
            Debug.LogError("Zoom id was not set comming from scene " + m_CafeteriaContext.FromStateId);
        }
    }

    /// <summary>
    /// Finds the zoom identifier from the list.
    /// </summary>
    /// <returns><c>true</c>, if zoom identifier was found, <c>false</c> otherwise.</returns>
    private bool FindZoomId()
    {
        foreach (ZoomTargetsStruct zoom in m_ZoomTargets)
        {
            if (zoom.m_ZoomId.Equals(m_CafeteriaContext.Zoom))
            {
                m_CurrentZoom = zoom;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Zoom.
    /// </summary>
    private void Zoom()
    {
        m_InitialZoomPosition = CameraManager.Instance.MainCamera.gameObject.transform.position;
        m_ZoomTimer.Start(m_CurrentZoom.m_TimeToZoom);
    }

    /// <summary>
    /// Sets the difference in size between the current and the target zoom.
    /// </summary>
    private void SetTargetSize()
    {
        m_InitialSize = CameraManager.Instance.MainCamera.orthographicSize;
        m_DifferenceInSize = m_InitialSize - m_CurrentZoom.Size;
    }

    /// <summary>
    /// Updates the size of the camera.
    /// </summary>
    private void UpdateSize()
    {
        float ratio = InterpolationAnimation.GetInterpolationRatio(0, 1.0f, m_ZoomTimer.Ratio, m_CurrentZoom.m_ZoomType);
        CameraManager.Instance.MainCamera.orthographicSize = CalculateSize(ratio);

        Vector3 targetPosition = new Vector3(m_CurrentZoom.m_TargetLocation.position.x,
                                             m_CurrentZoom.m_TargetLocation.position.y,
                                             CameraManager.Instance.MainCamera.gameObject.transform.position.z);
        CameraManager.Instance.MainCamera.gameObject.transform.position = Vector3.Lerp(m_InitialZoomPosition, targetPosition, ratio);

        Blur(ratio);
    }

    /// <summary>
    /// Calculates the size of the orthographic camera.
    /// </summary>
    /// <returns>Size of the orthographic camera</returns>
    /// <param name="ratio">Ratio</param>
    private float CalculateSize(float ratio)
    {
        float size = m_CurrentZoom.Size;
        if (m_DifferenceInSize > 0.0f)
        {
            size = Mathf.Abs(m_DifferenceInSize) * (1.0f - ratio) + m_CurrentZoom.Size;
        }
        else if (m_DifferenceInSize < 0.0f)
        {
            size = Mathf.Abs(m_DifferenceInSize) * ratio + m_InitialSize;
        }

        return size;
    }

    /// <summary>
    /// Blur the specified ratio.
    /// </summary>
    /// <param name="ratio">Ratio.</param>
    private void Blur(float ratio)
    {
        Color color = m_CurrentZoom.m_Renderer.material.color;

        switch (m_CurrentZoom.m_BlurType)
        {
        case eZoomBlurState.IN:
            color.a = ratio;
            break;
        case eZoomBlurState.OUT:
            color.a = 1.0f - ratio;
            break;
        }
        m_CurrentZoom.m_Renderer.material.color = color;
    }    
    #endregion
}
