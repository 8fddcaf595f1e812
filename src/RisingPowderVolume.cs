/*
 * Drives a powder volume's look in a bowl: UpdateRising scales and moves the volume between the
 * empty and full transforms by a fill ratio. CopyFrom takes another Volume's colors and hides it.
 * SetColor starts a timed colour fade that Update advances each unpaused frame. Awake records the
 * starting colour so ResetColor can restore it.
 */
using UnityEngine;

/// <summary>
/// Rising powder volume. This class handles the rising of powder in bowls.
/// </summary>
public class RisingPowderVolume : Volume 
{
    #region Members

    private Color m_OriginalColor = new Color(0, 0, 0, 0);
    private Color m_CurrentColor = new Color(0, 0, 0, 0);
    private Color m_NewColor = new Color(0, 0, 0, 0);
    private bool m_UpdateColor = false;
    private float m_CurrentLerpT = 0.0f;
    private float m_ColorChangeTime = 1.0f;
    
    #endregion

    #region Methods

    protected override void Awake()
    {
        base.Awake();
        // Captured after base.Awake so ResetColor has a colour to return to.
        m_OriginalColor = m_Volume.GetComponent<Renderer>().material.color;
    }

    protected virtual void Update()
    {
        if (PauseManager.Instance.IsPaused)
        {
            return;
        }

        UpdateColor();
    }
    public virtual void CopyFrom(Volume volume)
    {
        if (m_Volume != null && volume != null)
        {
            // Each of the three colours is copied only when both materials define it. After
            // copying, the other volume's renderer is turned off so only this one is seen.
            Material other = volume.m_Volume.GetComponent<Renderer>().material;
            if (m_Volume.GetComponent<Renderer>().material.HasProperty("_BaseColor") && other.HasProperty("_BaseColor"))
            {
                m_Volume.GetComponent<Renderer>().material.SetColor("_BaseColor", other.GetColor("_BaseColor"));
            }
            if (m_Volume.GetComponent<Renderer>().material.HasProperty("_HighlightColor") && other.HasProperty("_HighlightColor"))
            {
                m_Volume.GetComponent<Renderer>().material.SetColor("_HighlightColor", other.GetColor("_HighlightColor"));
            }
            if (m_Volume.GetComponent<Renderer>().material.HasProperty("_OutlineColor") && other.HasProperty("_OutlineColor"))
            {
                m_Volume.GetComponent<Renderer>().material.SetColor("_OutlineColor", other.GetColor("_OutlineColor"));
            }
            volume.m_Volume.GetComponent<Renderer>().enabled = false;
        }
    }

    public virtual void UpdateRising(float ratio)
    {
        if (m_Volume != null)
        {
            // Vector3.Lerp clamps ratio to 0..1, so a ratio of 1.3 shows the full pose, and 0.5
            // gives halfway scale and position.
            m_Volume.localScale = Vector3.Lerp(m_Empty.localScale, m_Full.localScale, ratio);
            m_Volume.position = Vector3.Lerp(m_Empty.position, m_Full.position, ratio);
        }
    }

    public virtual void SetColor(Color newColor, float changeTime)
    {
        m_ColorChangeTime = changeTime;
        m_CurrentLerpT = 0.0f;
        // The fade starts from the colour showing now, not from the original colour.
        m_CurrentColor = m_Volume.GetComponent<Renderer>().material.color;
        m_NewColor = newColor;
        m_UpdateColor = true;
    }

    public void ResetColor()
    {
        m_Volume.GetComponent<Renderer>().material.color = m_OriginalColor;
    }

    private void UpdateColor()
    {
        if (m_UpdateColor)
        {
            // With changeTime 2 at 60 frames per second, each frame adds about 0.0083, so the fade
            // ends after 2 seconds. Mathf.Lerp clamps t, so the last frame lands on the target.
            m_CurrentLerpT += Time.deltaTime / m_ColorChangeTime;
            // Only red, green and blue are faded; the current alpha is kept.
            Color oldCache = m_Volume.GetComponent<Renderer>().material.color;
            m_Volume.GetComponent<Renderer>().material.color = new Color(Mathf.Lerp(m_CurrentColor.r, m_NewColor.r, m_CurrentLerpT),
                Mathf.Lerp(m_CurrentColor.g, m_NewColor.g, m_CurrentLerpT),
                Mathf.Lerp(m_CurrentColor.b, m_NewColor.b, m_CurrentLerpT),
                oldCache.a);

            if (m_CurrentLerpT >= 1.0f)
            {
                m_UpdateColor = false;
                m_CurrentLerpT = 0.0f;
            }
        }
    }
    #endregion
}
