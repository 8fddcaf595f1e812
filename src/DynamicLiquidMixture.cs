/*
 * Drives the visible liquid surface of a tiltable container from a fill ratio. The fill ratio and
 * the container's z rotation choose a point along the reference path, and the top object is moved
 * there. The top sprite is then centred and stretched between that point and the facing wall.
 * SetMixtureRatio is the entry point and runs these steps in order: it moves the top object, sizes
 * the top sprite from the new position, then passes the top's world height to the liquid body
 * materials, so each step reads what the previous one wrote. UpdateContentAverageTint sets the
 * ratio and the colours together.
 */
using UnityEngine;
using UnityEngine.UI;
using TelraTia.Math;

public class DynamicLiquidMixture : DynamicMixture {
	
	/// <summary>
	/// Smallest y scale factor of the top sprite, reached once the tilt reaches 90 minus
	/// m_BowlSideAngle; at zero tilt the factor is 1.
	/// </summary>
	protected const float LIQUID_TOP_Y_SCALE_MIN = 0.04f;
	
	protected const float EXCEEDING_DEGRES_TO_COMPLETE = 4f;
	
	public GameObject m_LiquidTopObject;
	public LandanoSprite m_LiquidTopAsset;
	public LandanoSprite m_LiquidAsset;
	
	public LandanoSprite m_BackLiquidTopAsset;
	public LandanoSprite m_BackLiquidAsset;
	
	[SerializeField]
	protected float m_MixtureStartRatio;
		
	public bool m_ResetMixtureOnStart = true;
	
	/// <summary>
	/// Degrees of tilt past 90 minus m_BowlSideAngle over which the top sprite slides toward the
	/// rim before it is hidden.
	/// </summary>
	public float m_ExceedingDegreesToComplete = EXCEEDING_DEGRES_TO_COMPLETE;
	
	/// <summary>
	/// World half-width of the top sprite taken in Awake; it is the reference for sizing below the
	/// fill threshold, and a zero is measured again at 185.
	/// </summary>
	protected float m_InitialLiquidTopExtentsX = 1f;
	
	[SerializeField]
	protected bool m_UpdateLiquidColors = true;
	
	[SerializeField]
	private bool m_ColourLiquidAsset = true;
	[SerializeField]
	private bool m_ColourLiquidTopAsset = true;
	[SerializeField]
	private bool m_ColourLiquidBackTopAsset = true;
	[SerializeField]
	private bool m_ColourLiquidBackAsset = true;
	
	/// <summary>
	/// Written by this class and by the solid subclass, so it holds whichever top was sized last.
	/// </summary>
	protected float m_DistanceBetweenEdges;
	
	public float MixtureStartRatio {
		get
		{
			return m_MixtureStartRatio;
		}
		
		set
		{
			m_MixtureStartRatio = value;
		}
	}
	
	
	/// <summary>
	/// Measures the top sprite's bounds half-width times its local x scale once, before any ratio
	/// is applied.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		if (m_LiquidTopAsset != null) {
			m_InitialLiquidTopExtentsX = m_LiquidTopAsset.GetComponent<Renderer>().bounds.extents.x * m_LiquidTopAsset.transform.localScale.x;
		}
	}
	
	/// <summary>
	/// With m_ResetMixtureOnStart the container starts empty and m_MixtureStartRatio is ignored.
	/// </summary>
	protected override void Start() {
		base.Start();
		if(m_ResetMixtureOnStart) {
			SetMixtureRatio(0f);
		}
		else {
			SetMixtureRatio(m_MixtureStartRatio);
		}
	}
	
	protected override void OnDestroy () {
		base.OnDestroy();
		m_LiquidTopObject = null;
		m_LiquidTopAsset = null;
		m_LiquidAsset = null;
	}
	
	/// <summary>
	/// While paused the base LateUpdate is skipped entirely.
	/// </summary>
	protected override void LateUpdate() {
		if(PauseManager.Instance.IsPaused) {
			return;
		}
		base.LateUpdate();
	}
	
	/// <summary>
	/// The base receives the raw ratio, while the top is placed with a clamped copy; UpdateLiquid
	/// must run after UpdateLiquidTop because it reads the top object's new height.
	/// </summary>
	public override void SetMixtureRatio(float ratio) {
		base.SetMixtureRatio(ratio);
		UpdateLiquidTop(Mathf.Clamp01(ratio));
		UpdateLiquid();
	}
	
	/// <summary>
	/// solidRatio is not used here; colours change only when m_UpdateLiquidColors is set.
	/// </summary>
	public override void UpdateContentAverageTint(float liquidRatio, float solidRatio, Color averageTint) {
		SetMixtureRatio(liquidRatio);
		if(m_UpdateLiquidColors) {
			UpdateLiquidColors(averageTint);
		}
	}
	
	/// <summary>
	/// Returns the world y of the top object, not of the top sprite.
	/// </summary>
	public float GetTopAssetHeight() {
		return m_LiquidTopObject.transform.position.y;
	}
	
	/// <summary>
	/// At or below the fill threshold both body sprites are hidden. Above it, each body sprite's
	/// material gets the top object's world y as _PositionMax. Reading Renderer.material gives each
	/// renderer its own material instance.
	/// </summary>
	protected virtual void UpdateLiquid() {
		if(m_CurrentMixRatio <= m_FillLiquidTreshold) {
			if(m_LiquidAsset != null) {
				m_LiquidAsset.GetComponent<Renderer>().enabled = false;
			}
			if(m_BackLiquidAsset != null) {
				m_BackLiquidAsset.GetComponent<Renderer>().enabled = false;
			}
		}
		else {
			if(m_LiquidAsset != null) {
				m_LiquidAsset.GetComponent<Renderer>().enabled = true;
				m_LiquidAsset.GetComponent<Renderer>().material.SetFloat("_PositionMax", m_LiquidTopObject.transform.position.y);
			}
			if(m_BackLiquidAsset != null) {
				m_BackLiquidAsset.GetComponent<Renderer>().enabled = true;
				m_BackLiquidAsset.GetComponent<Renderer>().material.SetFloat("_PositionMax", m_LiquidTopObject.transform.position.y);
			}
		}
	}
	
	/// <summary>
	/// At or below the threshold the top object sits on the end point of the last reference
	/// segment. Above it, the fill part and the tilt part are added as distances along the path.
	/// Example: path 2, m_BowlSideAngle 30, threshold 0.1, m_LiquidFullRatio 0.8, m_CurrentMixRatio
	/// 0.55, tilt 15 gives 2*0.4 + 15*(2/60) = 1.3, which is passed as 0.65.
	/// </summary>
	protected virtual void UpdateLiquidTop(float ratio) {
		if(ratio <= m_FillLiquidTreshold) {
			m_LiquidTopObject.transform.position = new Vector3(m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1].P2.x, m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1].P2.y, m_LiquidTopObject.transform.position.z);
		} 
		else {			
			float currAngle = m_RotationComponent.localEulerAngles.z;
			
			// Refreshed here on every fill above the threshold; the solid subclass reads this
			// value without recomputing it.
			m_RefPathDistance = GetPathDistance(m_UpdatedSegmentsRef);
			float ratioTreshold = m_RefPathDistance / (90f-m_BowlSideAngle);
			// Uses m_CurrentMixRatio rather than the ratio argument, which only picks the branch.
			float ratioToFill = (m_CurrentMixRatio-m_FillLiquidTreshold)/(1f-m_FillLiquidTreshold) * m_LiquidFullRatio;
			float newRatio = m_RefPathDistance * ratioToFill + currAngle * ratioTreshold;
			Vector2 posUpdate = GetPositionAtRatio(newRatio/m_RefPathDistance);
			m_LiquidTopObject.transform.position = new Vector3(posUpdate.x, posUpdate.y, m_LiquidTopObject.transform.position.z);
		}
		UpdateLiquidTopAsset(ratio);
	}
		
	/// <summary>
	/// Finds the facing-path segment at the top object's height and centres the sprite halfway
	/// between the top object and that segment's x. The sprite's width is set so its half-width
	/// equals that gap. When no segment is found, the tilt is checked instead.
	/// </summary>
	protected virtual void UpdateLiquidTopAsset(float ratio){
		float currAngle = m_RotationComponent.localEulerAngles.z;
		Line line = FindSegment(m_UpdatedSegmentsFacingPath, m_LiquidTopObject.transform.position.y);
		if(line != null) {
			
			//move in line
			float xFromLiquidRatio = line.GetX(m_LiquidTopObject.transform.position.y);
			
			//scale
			Vector3 liquidTopAssetScale = m_LiquidTopAsset.transform.localScale;
			
			Vector3 liquidTopAssetExtents = m_LiquidTopAsset.GetComponent<Renderer>().bounds.extents;
			
			//move liquidTop object to new position
			Vector3 objectPos = new Vector3(xFromLiquidRatio, m_LiquidTopObject.transform.position.y, m_LiquidTopAsset.transform.position.z);
			// A blend factor of 0.5 is the midpoint, so the sprite spans from the top object to
			// the wall.
			m_LiquidTopAsset.transform.position = Vector3.Lerp(new Vector3(m_LiquidTopObject.transform.position.x, m_LiquidTopObject.transform.position.y, m_LiquidTopAsset.transform.position.z), objectPos, 0.5f);
			
			if(m_BackLiquidTopAsset != null) {
				//position asset
				m_BackLiquidTopAsset.transform.localPosition = new Vector3(m_LiquidTopAsset.transform.localPosition.x, m_LiquidTopAsset.transform.localPosition.y, m_BackLiquidTopAsset.transform.localPosition.z);
			}
			//reset asset rotation
			m_LiquidTopAsset.transform.eulerAngles = Vector3.zero;
			if(m_BackLiquidTopAsset != null) {
				m_BackLiquidTopAsset.transform.eulerAngles = Vector3.zero;
			}
			//check asset width
			m_DistanceBetweenEdges = Vector2.Distance(new Vector2(m_LiquidTopObject.transform.position.x, m_LiquidTopObject.transform.position.y), new Vector2(m_LiquidTopAsset.transform.position.x, m_LiquidTopAsset.transform.position.y));
			//size the asset
			float scaleY = Mathf.Lerp(LIQUID_TOP_Y_SCALE_MIN, 1f, 1f-Mathf.Clamp01(currAngle/(90f-m_BowlSideAngle)));
			// A ratio exactly at the threshold takes this branch, although UpdateLiquidTop placed
			// the top on the path end point.
			if((ratio >= m_FillLiquidTreshold)) {
				if(liquidTopAssetExtents.x > 0) {
					// The bounds extents grow with local scale, so scale*distance/extents makes
					// the new half-width equal the distance. Example: scale 2, extents 0.5,
					// distance 0.75 gives 3, so the new extents are 0.75.
					float newScale = m_DistanceBetweenEdges * liquidTopAssetScale.x / liquidTopAssetExtents.x;
					m_LiquidTopAsset.transform.localScale = new Vector3(newScale, newScale * scaleY, m_LiquidTopAsset.transform.localScale.z);
					if(m_BackLiquidTopAsset != null) {
						m_BackLiquidTopAsset.transform.localScale = m_LiquidTopAsset.transform.localScale;
					}
				}
			}
			else {
				// Below the threshold the width grows linearly with ratio/threshold. Example:
				// threshold 0.1, ratio 0.05, distance 0.6, initial extents 0.5 gives 0.5*0.6/0.5 =
				// 0.6.
				float xScale = 1f;
				if(ratio <= 0f) {
					ratio = 0.0001f;
				}
				// A zero reference width is measured again, and this call uses a tiny scale
				// instead of dividing by zero.
				if(m_InitialLiquidTopExtentsX == 0) {
					xScale = 0.0001f;
					m_InitialLiquidTopExtentsX = m_LiquidTopAsset.GetComponent<Renderer>().bounds.extents.x * m_LiquidTopAsset.transform.localScale.x;
				}
				else {
					xScale = (ratio / m_FillLiquidTreshold) * m_DistanceBetweenEdges / m_InitialLiquidTopExtentsX;
					if(xScale <= 0){
						xScale = 0.0001f;
					}
				}
				m_LiquidTopAsset.transform.localScale = new Vector3(xScale, xScale * scaleY, m_LiquidTopAsset.transform.localScale.z);
				
				if(m_BackLiquidTopAsset != null) {
					m_BackLiquidTopAsset.transform.localScale = m_LiquidTopAsset.transform.localScale;
				}
			}
		} 
		else {
			// Degrees of tilt past 90 minus m_BowlSideAngle; at or below zero nothing in this
			// branch changes.
			float currentAngleExceclsion = currAngle-(90f-m_BowlSideAngle);
			if(currentAngleExceclsion > 0) {
				// Once the excess reaches the limit both top sprites are hidden; nothing in this
				// class turns them back on except the branch below.
				if(currentAngleExceclsion >= m_ExceedingDegreesToComplete) {
					m_LiquidTopAsset.GetComponent<Renderer>().enabled = false;
					if(m_BackLiquidTopAsset != null) {
						m_BackLiquidTopAsset.GetComponent<Renderer>().enabled = false;
					}
				}
				else {
					m_LiquidTopAsset.GetComponent<Renderer>().enabled = true;
					if(m_BackLiquidTopAsset != null) {
						m_BackLiquidTopAsset.GetComponent<Renderer>().enabled = true;
					}
					
					//scale
					Vector3 liquidTopAssetScale = m_LiquidTopAsset.transform.localScale;
					Vector3 liquidTopAssetExtents = m_LiquidTopAsset.GetComponent<Renderer>().bounds.extents;
					
					// The target point moves from the facing path end toward the first reference
					// point as the tilt grows. Example: limit 4 and excess 1 give a blend factor
					// of 0.75.
					Vector2 assetNewPos = Vector2.Lerp(m_UpdatedSegmentsRef[0].P1, m_UpdatedSegmentsFacingPath[m_UpdatedSegmentsFacingPath.Count-1].P2, 1f - currentAngleExceclsion/m_ExceedingDegreesToComplete);
					
					m_LiquidTopAsset.transform.position = Vector3.Lerp(new Vector3(m_LiquidTopObject.transform.position.x, m_LiquidTopObject.transform.position.y, m_LiquidTopAsset.transform.position.z), new Vector3(assetNewPos.x, assetNewPos.y, m_LiquidTopAsset.transform.position.z), 0.5f);
					
					if(m_BackLiquidTopAsset != null) {
						//position asset
						m_BackLiquidTopAsset.transform.localPosition = new Vector3(m_LiquidTopAsset.transform.localPosition.x, m_LiquidTopAsset.transform.localPosition.y, m_BackLiquidTopAsset.transform.localPosition.z);
					}
					
					//check asset width
					float distanceBetweenEdges = Vector2.Distance(new Vector2(m_LiquidTopObject.transform.position.x, m_LiquidTopObject.transform.position.y), new Vector2(m_LiquidTopAsset.transform.position.x, m_LiquidTopAsset.transform.position.y));
					if(liquidTopAssetExtents.x > 0) {
						float newScale = distanceBetweenEdges * liquidTopAssetScale.x / liquidTopAssetExtents.x;
						// Only the x scale is refit here; the y scale keeps its last value.
						m_LiquidTopAsset.transform.localScale = new Vector3(newScale, m_LiquidTopAsset.transform.localScale.y, m_LiquidTopAsset.transform.localScale.z);
						
						if(m_BackLiquidTopAsset != null) {
							m_BackLiquidTopAsset.transform.localScale = m_LiquidTopAsset.transform.localScale;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Each of the four sprites is tinted only if it is assigned and its own flag is set; the
	/// particle colour is always updated.
	/// </summary>
	protected virtual void UpdateLiquidColors(Color averageColor) {
		if(m_LiquidAsset != null && m_ColourLiquidAsset) {
			SetColor(m_LiquidAsset.GetComponent<Renderer>(), averageColor);
		}
		if(m_LiquidTopAsset != null && m_ColourLiquidTopAsset) {
			SetColor(m_LiquidTopAsset.GetComponent<Renderer>(), averageColor);
		}
		if(m_BackLiquidAsset != null && m_ColourLiquidBackAsset) {
			SetColor(m_BackLiquidAsset.GetComponent<Renderer>(), averageColor);
		}
		if(m_BackLiquidTopAsset != null && m_ColourLiquidBackTopAsset) {
			SetColor(m_BackLiquidTopAsset.GetComponent<Renderer>(), averageColor);
		}
		UpdateParticleColors(averageColor);
	}
	
	protected virtual void UpdateParticleColors(Color color) {
		if(m_TransferParticleSystem != null) {
			m_TransferParticleSystem.startColor = color;
		}
	}
	
	/// <summary>
	/// The colour is written only when the material exposes a _Color property.
	/// </summary>
	protected virtual void SetColor(Renderer spriteRenderer, Color color) {
		if(spriteRenderer != null && spriteRenderer.material != null && spriteRenderer.material.HasProperty("_Color")) {
			spriteRenderer.material.color = color;
		}
	}
	
}
