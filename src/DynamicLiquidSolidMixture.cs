/*
 * Adds a solid layer that moves alongside the liquid. It uses the same path placement and
 * top-sprite sizing as the liquid, but with its own thresholds and full ratio, and it moves a
 * container object rather than the top sprite itself. Each tint update first runs the liquid path
 * through the base class and then applies the solid ratio. The solid ratio only ever rises, so a
 * lower solid ratio reported later keeps the layer at its highest level so far. The solid
 * placement reuses m_RefPathDistance as last refreshed by the liquid placement.
 */
using UnityEngine;
using UnityEngine.UI;
using TelraTia.Math;

public class DynamicLiquidSolidMixture : DynamicLiquidMixture {

	protected const float SOLID_FILL_TRESHOLD = 0.05f;
	
	/// <summary>
	/// Default share of the path that a full solid layer covers; compare the liquid's
	/// m_LiquidFullRatio.
	/// </summary>
	protected const float SOLID_FULL_BOWL_RATIO = 0.45f;
	
	/// <summary>
	/// Highest solid ratio reported so far; it starts at 0 and is never lowered.
	/// </summary>
	protected float m_SolidRatio;
	
	[SerializeField]
	protected GameObject m_SolidTopObject;
	[SerializeField]
	protected LandanoSprite m_SolidAsset;
	
	[SerializeField]
	protected GameObject m_SolidTopAssetContainer;
	[SerializeField]
	protected LandanoSprite m_SolidTopAsset;
	
	[SerializeField]
	protected LandanoSprite m_BackSolidAsset;
	[SerializeField]
	protected LandanoSprite m_BackSolidTopAsset;
	
	[SerializeField]
	protected float m_FillSolidTreshold = SOLID_FILL_TRESHOLD;
	[SerializeField]
	protected float m_SolidFullRatio = SOLID_FULL_BOWL_RATIO;
	
	/// <summary>
	/// World half-width of the solid top sprite times the container's x scale, taken in Awake; it
	/// is the reference for sizing below the solid threshold.
	/// </summary>
	protected float m_InitialSolidTopExtentsX = 1f;
	
	/// <summary>
	/// If m_SolidTopAsset is assigned, m_SolidTopAssetContainer must be assigned too, since its
	/// scale is read here.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		if (m_SolidTopAsset != null) {
			m_InitialSolidTopExtentsX = m_SolidTopAsset.GetComponent<Renderer>().bounds.extents.x * m_SolidTopAssetContainer.transform.localScale.x;
		}
	}
	
	protected override void OnDestroy () {
		base.OnDestroy();
		m_SolidTopObject = null;
		m_SolidAsset = null;
		m_SolidTopAssetContainer = null;
		m_SolidTopAsset = null;
		m_BackSolidAsset = null;
		m_BackSolidTopAsset = null;
	}
	
	/// <summary>
	/// The base call comes first so the liquid placement has refreshed m_RefPathDistance before the
	/// solid placement reads it. Example: reports of 0.3 and then 0.2 leave the solid at 0.3.
	/// </summary>
	public override void UpdateContentAverageTint(float liquidRatio, float solidRatio, Color averageTint) {
		base.UpdateContentAverageTint(liquidRatio, solidRatio, averageTint);
		if(solidRatio > m_SolidRatio) {
			m_SolidRatio = solidRatio;
		}
		SetSolidRatio(m_SolidRatio);
	}
	
	/// <summary>
	/// The top is placed before the body so UpdateSolid reads the new height.
	/// </summary>
	protected void SetSolidRatio(float ratio) {
		UpdateSolidTop(ratio);
		UpdateSolid(ratio);
	}
	
	/// <summary>
	/// Like the liquid body: at or below the solid threshold both solid bodies are hidden; above
	/// it, each body's material gets the solid top's world y as _PositionMax.
	/// </summary>
	protected virtual void UpdateSolid(float ratio) {
		if(ratio <= m_FillSolidTreshold) {
			if(m_SolidAsset != null) {
				m_SolidAsset.GetComponent<Renderer>().enabled = false;
			}
			if(m_BackSolidAsset != null) {
				m_BackSolidAsset.GetComponent<Renderer>().enabled = false ;
			}
			
		}
		else {
			if(m_SolidAsset != null) {
				m_SolidAsset.GetComponent<Renderer>().enabled = true;
				m_SolidAsset.GetComponent<Renderer>().material.SetFloat("_PositionMax", m_SolidTopObject.transform.position.y);
			}
			if(m_BackSolidAsset != null) {
				m_BackSolidAsset.GetComponent<Renderer>().enabled = true;
				m_BackSolidAsset.GetComponent<Renderer>().material.SetFloat("_PositionMax", m_SolidTopObject.transform.position.y);
			}
		}
	}
	
	
	/// <summary>
	/// Uses the ratio argument and the solid constants. Example: ratio 0.5, threshold 0.05, full
	/// ratio 0.45 gives a fill share of (0.45/0.95)*0.45 ≈ 0.213, plus the same tilt term as the
	/// liquid.
	/// </summary>
	protected virtual void UpdateSolidTop(float ratio) {
		if(ratio <= m_FillSolidTreshold) {
			m_SolidTopObject.transform.position = new Vector3(m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1].P2.x, m_UpdatedSegmentsRef[m_UpdatedSegmentsRef.Count - 1].P2.y, m_SolidTopObject.transform.position.z);
		} 
		else {			
			float currAngle = m_RotationComponent.localEulerAngles.z;
			
			// m_RefPathDistance is not recomputed here; UpdateLiquidTop refreshes it only when the
			// liquid is above its own threshold.
			float ratioTreshold = m_RefPathDistance / (90f-m_BowlSideAngle);
			float ratioToFill = (ratio-m_FillSolidTreshold)/(1f-m_FillSolidTreshold) * m_SolidFullRatio;
			float newRatio = m_RefPathDistance * ratioToFill + currAngle * ratioTreshold;
			Vector2 posUpdate = GetPositionAtRatio(newRatio/m_RefPathDistance);
			m_SolidTopObject.transform.position = new Vector3(posUpdate.x, posUpdate.y, m_SolidTopObject.transform.position.z);
		}
		UpdateSolidTopAsset(ratio);
	}
	
	/// <summary>
	/// Same sizing as the liquid top, but the position and scale go to m_SolidTopAssetContainer
	/// while the extents are read from m_SolidTopAsset. Unlike the liquid version, finding a
	/// segment turns the top renderers back on.
	/// </summary>
	protected virtual void UpdateSolidTopAsset(float ratio){
		float currAngle = m_RotationComponent.localEulerAngles.z;
		Line line = FindSegment(m_UpdatedSegmentsFacingPath, m_SolidTopObject.transform.position.y);
		if(line != null) {
			m_SolidTopAsset.GetComponent<Renderer>().enabled = true;
			if(m_BackSolidTopAsset != null) {
				m_BackSolidTopAsset.GetComponent<Renderer>().enabled = true;
			}
			
			//move in line
			float xFromLiquidRatio = line.GetX(m_SolidTopObject.transform.position.y);
			
			//scale
			Vector3 solidTopAssetScale = m_SolidTopAssetContainer.transform.localScale;
			
			Vector3 solidTopAssetExtents = m_SolidTopAsset.GetComponent<Renderer>().bounds.extents;
			
			//move solidTop object to new position
			Vector3 objectPos = new Vector3(xFromLiquidRatio, m_SolidTopObject.transform.position.y, m_SolidTopAssetContainer.transform.position.z);
			m_SolidTopAssetContainer.transform.position = Vector3.Lerp(new Vector3(m_SolidTopObject.transform.position.x, m_SolidTopObject.transform.position.y, m_SolidTopAssetContainer.transform.position.z), objectPos, 0.5f);
			
			if(m_BackSolidTopAsset != null) {
				//position asset
				m_BackSolidTopAsset.transform.localPosition = new Vector3(m_SolidTopAssetContainer.transform.localPosition.x, m_SolidTopAssetContainer.transform.localPosition.y, m_BackSolidTopAsset.transform.localPosition.z);
			}
			//reset asset rotation
			m_SolidTopAssetContainer.transform.eulerAngles = Vector3.zero;
			if(m_BackSolidTopAsset != null) {
				m_BackSolidTopAsset.transform.eulerAngles = Vector3.zero;
			}
			//check asset width
			m_DistanceBetweenEdges = Vector2.Distance(new Vector2(m_SolidTopObject.transform.position.x, m_SolidTopObject.transform.position.y), new Vector2(m_SolidTopAssetContainer.transform.position.x, m_SolidTopAssetContainer.transform.position.y));
			//size the asset
			float scaleY = Mathf.Lerp(LIQUID_TOP_Y_SCALE_MIN, 1f, 1f-Mathf.Clamp01(currAngle/(90f-m_BowlSideAngle)));
			if((ratio >= m_FillSolidTreshold)) {
				if(solidTopAssetExtents.x > 0) {
					// Example: container scale 1, extents 0.4, distance 0.8 gives 2, so the
					// half-width becomes 0.8.
					float newScale = m_DistanceBetweenEdges * solidTopAssetScale.x / solidTopAssetExtents.x;
					m_SolidTopAssetContainer.transform.localScale = new Vector3(newScale, newScale * scaleY, m_SolidTopAssetContainer.transform.localScale.z);
					if(m_BackSolidTopAsset != null) {
						m_BackSolidTopAsset.transform.localScale = m_SolidTopAssetContainer.transform.localScale;
					}
				}
			}
			else {
				// Below the threshold there is no guard for a ratio of zero or less, so the x
				// scale follows the ratio directly; a zero reference width gives float.Epsilon for
				// this call and is measured again.
				float xScale = 1f;
				if(m_InitialSolidTopExtentsX == 0) {
					xScale = float.Epsilon;
					m_InitialSolidTopExtentsX = m_SolidTopAsset.GetComponent<Renderer>().bounds.extents.x * m_SolidTopAssetContainer.transform.localScale.x;
				}
				else {
					xScale = (ratio / m_FillSolidTreshold) * m_DistanceBetweenEdges / m_InitialSolidTopExtentsX;
				}
				m_SolidTopAssetContainer.transform.localScale = new Vector3(xScale, xScale * scaleY, m_SolidTopAssetContainer.transform.localScale.z);
					
				if(m_BackSolidTopAsset != null) {
					m_BackSolidTopAsset.transform.localScale = m_SolidTopAssetContainer.transform.localScale;
				}
			}
		} 
		else {
			// Past the tilt limit the solid top slides toward the first reference point and is
			// hidden after m_ExceedingDegreesToComplete degrees, using the liquid's setting.
			float currentAngleExceclsion = currAngle-(90f-m_BowlSideAngle);
			if(currentAngleExceclsion > 0) {
				if(currentAngleExceclsion >= m_ExceedingDegreesToComplete) {
					m_SolidTopAsset.GetComponent<Renderer>().enabled = false;
					if(m_BackSolidTopAsset != null) {
						m_BackSolidTopAsset.GetComponent<Renderer>().enabled = false;
					}
				}
				else {
					m_SolidTopAsset.GetComponent<Renderer>().enabled = true;
					if(m_BackSolidTopAsset != null) {
						m_BackSolidTopAsset.GetComponent<Renderer>().enabled = true;
					}
					
					//scale
					Vector3 solidTopAssetScale = m_SolidTopAssetContainer.transform.localScale;
					Vector3 solidTopAssetExtents = m_SolidTopAsset.GetComponent<Renderer>().bounds.extents;
					
					// Example: with the limit at 4 degrees, an excess of 2 gives a blend factor of
					// 0.5 between the two path ends.
					Vector2 assetNewPos = Vector2.Lerp(m_UpdatedSegmentsRef[0].P1, m_UpdatedSegmentsFacingPath[m_UpdatedSegmentsFacingPath.Count-1].P2, 1f - currentAngleExceclsion/m_ExceedingDegreesToComplete);
					
					m_SolidTopAssetContainer.transform.position = Vector3.Lerp(new Vector3(m_SolidTopObject.transform.position.x, m_SolidTopObject.transform.position.y, m_SolidTopAssetContainer.transform.position.z), new Vector3(assetNewPos.x, assetNewPos.y, m_SolidTopAssetContainer.transform.position.z), 0.5f);
					
					if(m_BackSolidTopAsset != null) {
						//position asset
						m_BackSolidTopAsset.transform.localPosition = new Vector3(m_SolidTopAssetContainer.transform.localPosition.x, m_SolidTopAssetContainer.transform.localPosition.y, m_BackSolidTopAsset.transform.localPosition.z);
					}
					
					//check asset width
					float distanceBetweenEdges = Vector2.Distance(new Vector2(m_SolidTopObject.transform.position.x, m_SolidTopObject.transform.position.y), new Vector2(m_SolidTopAssetContainer.transform.position.x, m_SolidTopAssetContainer.transform.position.y));
					if(solidTopAssetExtents.x > 0) {
						float newScale = distanceBetweenEdges * solidTopAssetScale.x / solidTopAssetExtents.x;
						// Only the x scale of the container is refit; the y scale keeps its last
						// value.
						m_SolidTopAssetContainer.transform.localScale = new Vector3(newScale, m_SolidTopAssetContainer.transform.localScale.y, m_SolidTopAssetContainer.transform.localScale.z);
						
						if(m_BackSolidTopAsset != null) {
							m_BackSolidTopAsset.transform.localScale = m_SolidTopAssetContainer.transform.localScale;
						}
					}
				}
			}
		}
	}
}
