/*
 * Holds one lace's path data: the main cubic Bezier curve, an optional decoration rail curve, the
 * collider used as a drop safe zone, the sprite whose material can be swapped, and the ratio range
 * along the curve. The controller builds the curve and sets the material and Id through this
 * class. It also asks whether a point lies inside the safe zone.
 */
using UnityEngine;

public class ThreadPath : MonoBehaviour
{
	public const string MATERIAL_PATH = "Materials/ThreadStrands/{0}";
	
	protected const float MIN_RATIO = 0f;
	protected const float MAX_RATIO = 1f;
	protected const float BEAD_SPEED_MODIFIER = 1f;
	
	[SerializeField]
	protected CubicBezierCurve m_Bezier;

	[SerializeField]
	protected CubicBezierCurve m_DecorationRailBezier;

	[SerializeField]
	protected Transform m_DecorationAnchorPoint;
	
	[SerializeField]
	protected LandanoSprite m_Sprite;

	[SerializeField]
	protected Collider2D m_SafeZone;
	
	[SerializeField]
	protected eAlignment m_Alignment = eAlignment.MIDDLE;
	
	/// <summary>
	/// Ratios are positions along the curve, from 0 to 1 by default; the editor gizmo marks both
	/// ends.
	/// </summary>
	[SerializeField]
	protected float m_MaxRatio = MAX_RATIO;
	[SerializeField]
	protected float m_MinRatio = 0f;
	[SerializeField]
	protected float m_ThreadableObjectSpeedModifier = BEAD_SPEED_MODIFIER;
	
	[SerializeField]
	protected string m_Id;
	
	public enum eAlignment
	{
		LEFT_OR_TOP,
		MIDDLE,
		RIGHT_OR_BOTTOM
	}
	
	#region Properties
	public LandanoSprite Sprite { get { return m_Sprite; } }
	
	public CubicBezierCurve Bezier { get { return m_Bezier; } }
	
	public CubicBezierCurve DecorationRailBezier { get { return m_DecorationRailBezier; } }
	
	public Transform DecorationAnchor { get { return m_DecorationAnchorPoint; } }
	
	public eAlignment Alignment { get { return m_Alignment; } }

	
	public float ThreadableObjectSpeedModifier { get { return m_ThreadableObjectSpeedModifier; } }
	public float MaxRatio						{ get { return m_MaxRatio; } }
	public float MinRatio						{ get { return m_MinRatio; } }
	public string Id							{ get { return m_Id; } set { m_Id = value; } }
	#endregion
	
	protected virtual void OnDestroy()
	{
		// Drops references to serialized components once the object is destroyed.
		m_Bezier = null;
		m_SafeZone = null;
		m_Sprite = null;
	}
	
	#region DEBUG
	private void OnDrawGizmos()
	{
		// Sphere radius in world units for the editor markers at the min and max ratio positions,
		// drawn only when the curve's preview is enabled.
		float size = 5;
		
		// MIN & MAX
		if(m_Bezier != null && m_Bezier.ShowPreview)
		{
			Gizmos.color = Color.yellow;
			
			Gizmos.DrawSphere(m_Bezier.PositionOnBezier(m_MinRatio), size);
			Gizmos.DrawSphere(m_Bezier.PositionOnBezier(m_MaxRatio), size);
		}
	}
	#endregion
	
	public virtual void BuildBezier()
	{
		// Builds only the main curve; the controller builds the decoration rail separately.
		m_Bezier.BuildBezier();
	}
	
	public virtual bool IsInSafeZone(Vector2 position)
	{
		// Without a safe-zone collider no point counts as inside, so nothing can be dropped onto
		// this path.
		if(m_SafeZone != null)
			return m_SafeZone.OverlapPoint(position);
		
		return false;
	}
	
	public virtual void SetMaterial(string materialPath)
	{
		if(m_Sprite != null && !string.IsNullOrEmpty(materialPath))
		{
			// The argument is a Resources path; when the sprite or the loaded material is missing,
			// the current material is kept.
			Material material = Resources.Load(materialPath) as Material;
			
			if(material != null)
			{
				Renderer lacePath = m_Sprite.GetComponent<Renderer>();
				// The old main texture is read before the swap and reapplied, so the new material
				// keeps the sprite's image.
				Texture texture = lacePath.material.mainTexture;

	            lacePath.material = material;
	            lacePath.material.mainTexture = texture; 
			}
		}
	}
}
