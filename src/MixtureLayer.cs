using UnityEngine;

/// <summary>
/// Mixture Layer used by Dynamic Mixture. Holds information of a layer of mixture content that will be attached to the object.
/// </summary>
public class MixtureLayer : MonoBehaviour
{
    #region Inspector

    public float m_LightnessAmount;

    /// <summary>
    /// Whether tint change can work on this layer
    /// </summary>
    public bool m_CanTintChange = true;
    public float m_RotationScale = 1.0f;

    #endregion

    #region Members

    public string m_ID = string.Empty;

    protected Renderer m_Renderer;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the tint of the mixture layer
    /// </summary>
    public Color Tint
    {
        get
        {
            return m_Renderer == null || m_Renderer.material == null || m_Renderer.material.HasProperty("_BaseColor") == false
                ? Color.white : m_Renderer.material.GetColor("_BaseColor");
        }

        set
        {
            if (m_Renderer != null)
            {
                if (m_Renderer.material.HasProperty("_BaseColor"))
                {
                    m_Renderer.material.SetColor("_Color", new Color(1, 1, 1, value.a));
                    m_Renderer.material.SetColor("_BaseColor", value);
                    m_Renderer.material.SetColor("_HighlightColor", value.Lighten(0.2f));
                    m_Renderer.material.SetColor("_OutlineColor", value.Darken(0.2f));
                }
                else if (m_Renderer.material.HasProperty("_Color"))
                {
                    m_Renderer.material.SetColor("_Color", value);
                }

            }
        }
    }
    #endregion

    #region Methods

    protected virtual void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
    }

    #endregion
}
