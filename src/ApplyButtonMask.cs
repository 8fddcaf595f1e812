/*
 * Switches a button's visuals to a mask shader found by name, then adds a
 * WorldSpaceMaskApplianceIcons component set up with an anchor transform and the mask texture.
 * Start does this once when m_ApplyMask is set, and subclasses can override both steps.
 */
using UnityEngine;

public class ApplyButtonMask : MonoBehaviour 
{
	protected const string DEFAULT_MASK_SHADER_NAME = "TelraTia/World Space Mask";
	
	[SerializeField]
	protected Texture2D m_MaskTexture = null;
    [SerializeField]
	protected Transform m_MaskAnchor = null;
    [SerializeField]
	protected LandanoSprite m_ApplianceIcon = null;
	[SerializeField]
	protected Transform m_AnimationsContainer = null;
	[SerializeField]
	protected Animation m_Animation = null;

	public bool m_ApplyMask = true;
	[SerializeField]
	protected string m_MaskName = DEFAULT_MASK_SHADER_NAME;

    #region MonoBehaviour Messages
    /// <summary>
    /// Start this instance.
    /// </summary>
    protected virtual void Start()
    {
		if( m_ApplyMask )
		{
			SetMask();
		}
    }
    #endregion

	/// <summary>
	/// Sets the mask.
	/// </summary>
	protected virtual void SetMask()
	{
		Shader worldSpaceMask = Shader.Find( m_MaskName );

		// If the shader isn't found or no anchor is set, nothing changes, even on the container
		// path.
		if( worldSpaceMask != null &&  m_MaskAnchor != null )
		{
			// The icon wins: the child sprites are masked only when the icon has no usable
			// renderer material.
			if( m_ApplianceIcon != null && m_ApplianceIcon.GetComponent<Renderer>() != null && m_ApplianceIcon.GetComponent<Renderer>().material != null )
			{
				m_ApplianceIcon.GetComponent<Renderer>().material.shader = worldSpaceMask;

				WorldSpaceMaskApplianceIcons spaceMask =  m_ApplianceIcon.gameObject.AddComponent<WorldSpaceMaskApplianceIcons>();
				
				spaceMask.SetMask( m_MaskAnchor, m_MaskTexture );
			}
			else if( m_AnimationsContainer != null )
			{
				// Passing true also collects inactive children, so sprites that are hidden now are
				// masked too.
				LandanoSprite[] landanoSprites = m_Animation.GetComponentsInChildren<LandanoSprite>( true );

				foreach( LandanoSprite sprite in landanoSprites )
				{
					if( sprite.GetComponent<Renderer>() != null && sprite.GetComponent<Renderer>().material != null )
					{
						sprite.GetComponent<Renderer>().material.shader = worldSpaceMask;
						
						// Each sprite gets its own mask component, anchored to the container
						// rather than to m_MaskAnchor.
						WorldSpaceMaskApplianceIcons spaceMask =  sprite.gameObject.AddComponent<WorldSpaceMaskApplianceIcons>();
						
						spaceMask.SetMask( m_AnimationsContainer, m_MaskTexture );
					}
				}
			}
		}
	}
}
