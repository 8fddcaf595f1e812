/*
 * Keeps this object's local position matched to the orthographic camera's visible world size.
 * Awake caches the start position and the visible height (twice orthographicSize) and width, then
 * positions once. Update calls Refresh every frame, which repositions only when that size changes
 * or when forced. Each new position is an offset from the cached start position, so repeated moves
 * never build on each other.
 */
using UnityEngine;
using UnityEngine.UI;

public class RepositionToResizeCam : MonoBehaviour
{
    public enum eAxis
    {
        X_AND_Y = 0,
        X_ONLY = 1,
        Y_ONLY = 2,
    }

    /// <summary>
    /// 카메라. 지정하지 않을 경우 GUICamera가 사용된다.
    /// </summary>
    public Camera m_Camera = null;

    public eAxis m_RepositionAxis = eAxis.X_AND_Y;

    public float m_TweakOffset = 0;

    /// <summary>
    /// 기본 해상도와 동일하게 화면을 유지시킬것인지. X,Y축 모두.
    /// </summary>
    public bool m_UseAbsolutePosition = false;


    public Vector2 m_DefaultSize = new Vector2(1024, 768);

    /// <summary>
    /// 최초 위치
    /// </summary>
    Vector3 m_StartPosition;

    protected float m_ScreenHeight;
    protected float m_ScreenWidth;

    void Awake()
    {
        if (m_Camera == null)
        {
            m_Camera = CameraManager.Instance.GUICamera;
        }

        m_ScreenHeight = m_Camera.orthographicSize * 2;
        m_ScreenWidth = m_ScreenHeight * m_Camera.aspect;

        // Captured before the first Reposition, so every later offset is measured from the
        // position set in the scene.
        m_StartPosition = transform.localPosition;

        Reposition();
    }

    [ContextMenu("Force Refresh")]
    private void ForceRefresh()
    {
        Refresh(true);
    }

    public void Refresh(bool forceReposition = false)
    {
        var viewHeight = m_Camera.orthographicSize * 2;
        var viewWidth = viewHeight * m_Camera.aspect;

        // Exact float comparison: any change in orthographicSize or aspect triggers a move.
        if (forceReposition ||
            viewHeight != m_ScreenHeight ||
            viewWidth != m_ScreenWidth)
        {
            m_ScreenHeight = viewHeight;
            m_ScreenWidth = viewWidth;

            Reposition();
        }
    }

    void Update()
    {
        Refresh();
    }

    protected void Reposition()
    {
        Reposition(m_ScreenWidth, m_ScreenHeight);
    }
    protected void Reposition(float screenWidth, float screenHeight)
    {
        transform.localPosition = GetNewPosition(screenWidth, screenHeight);
    }

    protected Vector3 GetNewPosition(float screenWidth, float screenHeight)
    {
        var newPosition = Vector3.zero;
        if (m_UseAbsolutePosition)
        {
            // Y축이 아닌 경우.
            if (m_RepositionAxis != eAxis.Y_ONLY)
            {
                // Half the extra width pushes toward the element's own side; a start of exactly 0
                // counts as positive. Example: width 1280, default 1024 gives 128, negated for a
                // start x of -400, ending at -528.
                newPosition.x = (screenWidth - m_DefaultSize.x) / 2;
                if (m_StartPosition.x < 0)
                    newPosition.x *= -1;
            }

            // X축이 아닌 경우.
            if (m_RepositionAxis != eAxis.X_ONLY)
            {
                newPosition.y = (screenHeight - m_DefaultSize.y) / 2;
                if (m_StartPosition.y < 0)
                    newPosition.y *= -1;
            }
        }
        else
        {
            float ratioW = screenWidth / m_DefaultSize.x;
            float ratioH = screenHeight / m_DefaultSize.y;

            // Y축이 아닌 경우.
            if (m_RepositionAxis != eAxis.Y_ONLY)
            {
                // At the default size the offset is zero. Example: start x 300, tweak 0, width
                // 1280 gives ratio 1.25, offset 75, final x 375.
                newPosition.x = (m_StartPosition.x + m_TweakOffset) * (ratioW - 1);
            }

            // X축이 아닌 경우.
            if (m_RepositionAxis != eAxis.X_ONLY)
            {
                // The same m_TweakOffset is added on both axes.
                newPosition.y = (m_StartPosition.y + m_TweakOffset) * (ratioH - 1);
            }
        }

        return m_StartPosition + newPosition;
    }
}
