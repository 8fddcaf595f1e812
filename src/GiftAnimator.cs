using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gift animator.
/// </summary>
public class GiftAnimator : HKAnimator
{
    #region Exposed to inspector
    /// <summary>
    /// The instantiate anchor.
    /// </summary>
    public GameObject m_InstantiateAnchor;
    /// <summary>
    /// The instantiate anchors.
    /// </summary>
    public List<GameObject> m_InstantiateAnchors;
    #endregion
    
    #region Exposed to inspector
    /// <summary>
    /// The bow anchor.
    /// </summary>
    [Header("Closed Box")]
    public LandanoSprite m_BowAnchor;
    /// <summary>
    /// The box anchor.
    /// </summary>
    public LandanoSprite m_BoxAnchor;
    /// <summary>
    /// The line1.
    /// </summary>
    public LandanoSprite m_Line1;
    /// <summary>
    /// The line2.
    /// </summary>
    public LandanoSprite m_Line2;
    #endregion

    #region Exposed to inspector
    /// <summary>
    /// The bow anchor.
    /// </summary>
    [Header("Open Box")]
    public LandanoSprite m_BowAnchor2;
    /// <summary>
    /// The box anchor.
    /// </summary>
    public LandanoSprite m_BoxAnchor2;
    /// <summary>
    /// The line1.
    /// </summary>
    public LandanoSprite m_Line12;
    /// <summary>
    /// The line2.
    /// </summary>
    public LandanoSprite m_Line22;
    #endregion
}
