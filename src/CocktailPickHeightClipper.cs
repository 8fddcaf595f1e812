/*
 * Clips a cocktail pick's rendering to a vertical band using a height-clipping shader. On Awake
 * the renderer's shader is replaced by the one found by name, and the band is widened to plus or
 * minus the camera's pixel height, so nothing is clipped until an Anchor is set. After that,
 * UpdateClipPositions runs every frame and writes the anchor's y as the bottom and a top derived
 * from the object's position and bounds into the material floats.
 */
using UnityEngine;

/// <summary>
/// Cocktail pick height clipper.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class CocktailPickHeightClipper : MonoBehaviour
{
    #region Constants

    /// <summary>
    /// The shader Id for the height clipper.
    /// </summary>
    private const string CLIP_HEIGHT_SHADER_ID = "Landano Studios/Clip Height";

    /// <summary>
    /// The bottom position property.
    /// </summary>
    private const string BOTTOM_POSITION_PROPERTY_NAME = "_PositionBottom";

    /// <summary>
    /// The top position property.
    /// </summary>
    private const string TOP_POSITION_PROPERTY_NAME = "_PositionTop";

    #endregion

    #region Private data fields

    /// <summary>
    /// The renderer.
    /// </summary>
    private Renderer m_Renderer;

    /// <summary>
    /// The anchor.
    /// </summary>
    private Transform m_Anchor;

    #endregion

    #region Public properties

    /// <summary>
    /// Gets or sets the anchor.
    /// </summary>
    /// <value>The anchor.</value>
    public Transform Anchor
    {
        get
        {
            return m_Anchor;
        }

        set
        {
            m_Anchor = value;
        }
    }

    /// <summary>
    /// Sets the bottom position.
    /// </summary>
    /// <value>The bottom position.</value>
    public float BottomPosition
    {
        // This property can only be written, and it writes straight into the material. TopPosition
        // works the same way.
        set
        {
            SetMaterialFloat(BOTTOM_POSITION_PROPERTY_NAME, value);
        }
    }

    /// <summary>
    /// Sets the top position.
    /// </summary>
    /// <value>The top position.</value>
    public float TopPosition
    {
        set
        {
            SetMaterialFloat(TOP_POSITION_PROPERTY_NAME, value);
        }
    }

    #endregion

    #region Unity methods

    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // RequireComponent guarantees a Renderer. It is cached first because both calls below use
        // it.
        m_Renderer = this.gameObject.GetComponent<Renderer>();
        SetClipHeightShader();
        // A very wide band means the pick is drawn unclipped until an anchor is assigned.
        SetMaxPositions();
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update()
    {
       // The band is recalculated every frame so it follows the anchor and the pick as they move.
       UpdateClipPositions();
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Updates the clip positions.
    /// </summary>
    public void UpdateClipPositions()
    {
        if (m_Anchor != null)
        {
            // Example: object y 1, bounds max y 3 and anchor y 0.5 give a top of 1 + 3 - 0.5 = 3.5
            // and a bottom of 0.5.
            TopPosition = this.gameObject.transform.position.y + m_Renderer.bounds.max.y - m_Anchor.position.y;
            BottomPosition = m_Anchor.position.y;
        }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Sets the clip height shader.
    /// </summary>
    private void SetClipHeightShader()
    {
        // If the shader is not found, the material keeps its current shader.
        Shader shader = Shader.Find(CLIP_HEIGHT_SHADER_ID);
        if (m_Renderer.material != null && shader != null)
        {
            m_Renderer.material.shader = shader;
        }
    }

    /// <summary>
    /// Sets the max positions.
    /// </summary>
    private void SetMaxPositions()
    {
        BottomPosition = -Camera.main.pixelHeight;
        TopPosition = Camera.main.pixelHeight;
    }

    /// <summary>
    /// Sets the material float.
    /// </summary>
    /// <param name="propertyName">Property name.</param>
    /// <param name="value">Value.</param>
    private void SetMaterialFloat(string propertyName, float value)
    {
        if (m_Renderer.material != null)
        {
            m_Renderer.material.SetFloat(propertyName, value);
        }
    }

    #endregion
}
