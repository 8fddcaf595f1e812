/*
 * Controls a cocktail pick that the player pushes down into a dessert. Snapping to the anchor
 * comes from SnapToAnchorAssembleController. This class adds an idle hover and shadow, lets the
 * pick move only downward while it is dragged, and fades in an indent sprite as the pick nears its
 * assembled anchor. Most overrides act only when this object or its children have active
 * renderers, which the class treats as the pick having been added to an anchor.
 */
using UnityEngine;

public class CocktailPickAssembleController : SnapToAnchorAssembleController
{
    #region Constants

    /// <summary>
    /// Default indent sprite alpha.
    /// </summary>
    private const float DEFAULT_INDENT_SPRITE_ALPHA = 0f;

    /// <summary>
    /// Minimum distance.
    /// </summary>
    private const float MINIMUM_DISTANCE = 1f;

    #endregion

    #region Serialized private data fields

    [SerializeField]
    protected HoverAnimation m_HoverAnimation;

    [SerializeField]
    protected HoverShadow m_Shadow;

    /// <summary>
    /// Landano sprite.
    /// </summary>
    [SerializeField]
    private LandanoSprite m_IndentSprite;

    #endregion

    #region Private data fields

    /// <summary>
    /// Original distance;
    /// </summary>
    private float m_OriginalDistance;

    /// <summary>
    /// Previous y.
    /// </summary>
    private float m_PreviousY;

    #endregion

    #region Unity methods

    /// <summary>
    /// Awake this instance.
    /// </summary>
    protected override void Awake()
    {
        // The indent sprite starts fully transparent and only becomes visible as
        // OnAssemblingUpdate raises its alpha.
        base.Awake();

        SetIndentSpriteAlpha(DEFAULT_INDENT_SPRITE_ALPHA);
    }

    #endregion

    #region Overriden methods

    /// <summary>
    /// Reset this instance.
    /// </summary>
    public override void Reset()
    {
        // With a pick present, this runs the full base reset and restores the idle look: no
        // indent, hovering, and a faint animated shadow. Without a pick, the base reset is skipped
        // and only the top layer and the assembly flags are restored.
        if (IsCocktailPickAddedToAnchor())
        {
            base.Reset();

            SetIndentSpriteAlpha(0f);

            Hover(true);
            if (m_Shadow != null)
            {
                // These are the same idle shadow values as in OnEnable: 0.1 alpha, animated.
                m_Shadow.SetShadowAlpha(0.1f);
                m_Shadow.Animate = true;
            }
        }
        else
        {
            // Set topLayer's position here since Awake may have happened after
            // SetToAnchor() or even Reset() which would set the incorrect position.
            m_TopLayer.transform.position = m_TopLayerSeparatedAnchor.transform.position;
            m_IsAssembled = false;
            m_IsAssembling = false;
            SetTopLayerActive(true);
        }
    }

    /// <summary>
    /// Called by Unity whenever this instance is activated.
    /// </summary>
    protected override void OnEnable()
    {
        // The base enable and disable logic runs only when a pick is present, so a controller
        // without a pick stays inert when toggled.
        if (IsCocktailPickAddedToAnchor())
        {
            base.OnEnable();

            Hover(true);
            if (m_Shadow != null)
            {
                m_Shadow.SetShadowAlpha(0.1f);
                m_Shadow.Animate = true;
            }
        }
    }

    /// <summary>
    /// Called by Unity whenever this instance is deactivated.
    /// </summary>
    protected override void OnDisable()
    {
        if (IsCocktailPickAddedToAnchor())
        {
            base.OnDisable();

            Hover(false);
            if (m_Shadow != null)
            {
                m_Shadow.SetShadowAlpha(0f);
            }
        }
    }

    /// <summary>
    /// Start assembling.
    /// </summary>
    protected override void StartAssembling()
    {
        base.StartAssembling();

        Hover(false);

        // The drag starts at the separated anchor's height. SetPositionY compares each new y with
        // this value.
        m_PreviousY = m_TopLayerSeparatedAnchor.transform.position.y;

        // This distance is the denominator of the indent fade. It is clamped to at least 1 so it
        // is never zero or negative; for example, anchors at y 3 and 2.5 give 0.5, which becomes
        // 1.
        m_OriginalDistance = m_TopLayerSeparatedAnchor.transform.position.y - m_TopLayerAssembledAnchor.transform.position.y;
        m_OriginalDistance = Mathf.Clamp(m_OriginalDistance, MINIMUM_DISTANCE, float.MaxValue);
    }

    /// <summary>
    /// When the user is assembling.
    /// </summary>
    protected override void OnAssemblingUpdate()
    {
        base.OnAssemblingUpdate();

        if (m_IndentSprite == null)
        {
            Debug.LogWarning("m_IndentSprite is null.", this.gameObject);
            return;
        }

        float distanceFromTopLayerAssembledAnchor = (transform.position.y - m_TopLayerAssembledAnchor.transform.position.y);
        // Alpha grows as the pick nears the assembled anchor. Example: with an original distance
        // of 2 and the pick 0.5 above the anchor, alpha is 1 - 0.5 / 2 = 0.75. At the anchor it is
        // 1, and farther away than the original distance it drops below 0.
        float newAlpha = 1.0f - Mathf.Abs(distanceFromTopLayerAssembledAnchor) / Mathf.Abs(m_OriginalDistance);

        if (IsCocktailPickAddedToAnchor())
        {
            SetIndentSpriteAlpha(newAlpha);
        }
    }

    /// <summary>
    /// Assembling completed.
    /// </summary>
    protected override void OnAssemblingCompleted()
    {
        base.OnAssemblingCompleted();

        if (m_Shadow != null)
        {
            // Once the pick is assembled, the shadow stops animating and is hidden.
            m_Shadow.Animate = false;
            m_Shadow.SetShadowAlpha(0f);
        }
    }

    /// <summary>
    /// Sets the position y.
    /// </summary>
    /// <param name="y">The y coordinate.</param>
    protected override void SetPositionY(float y)
    {
        // Only lower positions are accepted, so the pick can be pushed down but never pulled back
        // up. Example: after y 3, a drag to 3.2 is ignored, and a drag to 2.8 is applied and
        // becomes the new limit.
        if (y < m_PreviousY)
        {
            base.SetPositionY(y);
            m_PreviousY = y;
        }
    }

    #endregion

    #region New methods

    /// <summary>
    /// Sets the alpha of the indent sprite material to some value.
    /// </summary>
    /// <param name="alpha">Alpha.</param>
    private void SetIndentSpriteAlpha(float alpha)
    {
        // Renderer.material returns this renderer's own material instance, so only this indent
        // sprite changes colour.
        Material indentSpriteMaterial = m_IndentSprite.GetComponent<Renderer>().material;

        if (indentSpriteMaterial == null)
        {
            Debug.LogWarning("indentSpriteMaterial is null.", this.gameObject);
            return;
        }

        Color color = indentSpriteMaterial.color;
        color.a = alpha;
        indentSpriteMaterial.color = color;
    }

    /// <summary>
    /// Returns <c>true</c>, if the cocktail pick is added to an anchor.
    /// </summary>
    /// <returns><c>true</c>.</returns>
    private bool IsCocktailPickAddedToAnchor()
    {
        // GetComponentsInChildren also checks this object itself, and by default it counts only
        // active renderers.
        Renderer[] topLayerRenderers = GetComponentsInChildren<Renderer>();
        return topLayerRenderers.Length > 0;
    }

    /// <summary>
    /// Hover the specified enable.
    /// </summary>
    /// <param name="enable">If set to <c>true</c> enable.</param>
    private void Hover(bool enable)
    {
        if (m_HoverAnimation != null)
        {
            if (enable)
            {
                m_HoverAnimation.StartHovering(false);
            }
            else
            {
                m_HoverAnimation.StopHovering();
            }
        }
    }

    #endregion
}
