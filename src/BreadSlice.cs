/*
 * Assembles a slice of bread from four sprite pieces, a set of cut masks and two overlays, all
 * reskinned by a bread type name. SetBreadType loads the bread and mask atlases from Resources,
 * switches each piece and mask to sprites named from that type, and records the type. The mask and
 * overlay placement methods do nothing until a type has been recorded. Masks are addressed by
 * 1-based numbers throughout, and their local positions come from a per-type table.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BreadSlice : MonoBehaviour 
{
	/// <summary>
	/// Each suffix is appended to the bread type to form a piece's sprite name, so "WhiteBread"
	/// gives "WhiteBreadTop".
	/// </summary>
	public const string BOTTOM_BREAD_SUFFIX = "Bottom";
	public const string RIGHT_BREAD_SUFFIX = "Right";
	public const string TOP_BREAD_SUFFIX = "Top";
	public const string LEFT_BREAD_SUFFIX = "Left";
	
	/// <summary>
	/// Each bread type has a folder under this Resources path that holds the piece atlas, and a
	/// sibling folder named with the type plus "Masks" that holds the mask atlas.
	/// </summary>
	public const string BREAD_ASSET_PATH = "SpriteCollections/Ingredients/Bread/";
	
	public const string LEFT_OVERLAY = "left";
	public const string RIGHT_OVERLAY = "right";
	
	/// <summary>
	/// Keys must match the bread type string exactly. Entry i is the local position for mask number
	/// i+1, and each type lists four entries, so masks past the fourth keep their current position.
	/// </summary>
	public static readonly Dictionary<string, Vector3[]> BREAD_OVERLAY_POSITIONS = new Dictionary<string, Vector3[]>
	{
		{"BrownBread", new Vector3[]{new Vector3(5.5f, 23.0f, -0.001f), new Vector3(1.5f, 20.0f, -0.001f), new Vector3(-113.0f, -52.0f, -0.001f), new Vector3(118.5f, 92.0f, -0.001f)}},
		{"CashewBread", new Vector3[]{new Vector3(4.0f, 23.5f, -0.001f), new Vector3(0.7f, 21.0f, -0.001f), new Vector3(-114.0f, -51.0f, -0.001f), new Vector3(115.8f, 93.4f, -0.001f)}},
		{"CheeseBread", new Vector3[]{new Vector3(1.5f, 24.7f, -0.001f), new Vector3(-1.4f, 19.8f, -0.001f), new Vector3(-114.8f, -50.4f, -0.001f), new Vector3(114.9f, 92.3f, -0.001f)}},
		{"MultigrainBread", new Vector3[]{new Vector3(5.0f, 23.0f, -0.001f), new Vector3(1.1f, 19.0f, -0.001f), new Vector3(-112.6f, -53.3f, -0.001f), new Vector3(117.2f, 90.7f, -0.001f)}},
		{"NutBread", new Vector3[]{new Vector3(6.0f, 23.0f, -0.001f), new Vector3(3.3f, 21.0f, -0.001f), new Vector3(-113.1f, -51.3f, -0.001f), new Vector3(118.2f, 92.4f, -0.001f)}},
		{"OliveBread", new Vector3[]{new Vector3(4.5f, 24.0f, -0.001f), new Vector3(2.0f, 21.0f, -0.001f), new Vector3(-114.8f, -51.9f, -0.001f), new Vector3(116.8f, 92.7f, -0.001f)}},
		{"PumpkinBread", new Vector3[]{new Vector3(5.5f, 23.0f, -0.001f), new Vector3(1.0f, 20.5f, -0.001f), new Vector3(-113.0f, -51.2f, -0.001f), new Vector3(117.0f, 92.0f, -0.001f)}},
		{"SunflowerBread", new Vector3[]{new Vector3(0.0f + 4.5f, 23.5f, -0.001f), new Vector3(0.0f + 1.0f, 20.5f, -0.001f), new Vector3(-112.0f, -51.0f, -0.001f), new Vector3(0.0f + 115.70f, 93.0f, -0.001f)}},
		{"SwirlBread", new Vector3[]{new Vector3(5.0f, 21.9f, -0.001f), new Vector3(0.5f, 19.4f, -0.001f), new Vector3(-114.5f, -52.8f, -0.001f), new Vector3(116.7f, 90.5f, -0.001f)}},
		{"WhiteBread", new Vector3[]{new Vector3(0.0f + 5.6f, 23.0f, -0.001f), new Vector3(0.0f + 2.1f, 19.4f, -0.001f), new Vector3(-111.9f, -51.5f, -0.001f), new Vector3(117.20f, 91.5f, -0.001f)}}
	};
	
	[SerializeField] protected LandanoSprite m_BottomPiece;
	[SerializeField] protected LandanoSprite m_LeftPiece;
	[SerializeField] protected LandanoSprite m_RightPiece;
	[SerializeField] protected LandanoSprite m_TopPiece;
	/// <summary>
	/// Index i holds mask number i+1, and the array length bounds every 1-based mask number the
	/// methods below accept.
	/// </summary>
	[SerializeField] protected LandanoSprite[] m_Masks;
	[SerializeField] protected LandanoSprite m_OverlayLeft;
	[SerializeField] protected LandanoSprite m_OverlayRight;
	
	/// <summary>
	/// Set only when both atlases load and the bread atlas component exists. While it is empty,
	/// SetMaskPosition and SetOverlayPositions return without doing anything.
	/// </summary>
	protected string m_BreadType = string.Empty;
	
	public LandanoSprite Bottom {
		get { return m_BottomPiece; }
	}
	
	public LandanoSprite Left {
		get { return m_LeftPiece; }
	}
	
	public LandanoSprite Right {
		get { return m_RightPiece; }
	}
	
	public LandanoSprite Top {
		get { return m_TopPiece; }
	}
	
	public Renderer OverlayLeft {
		get { return m_OverlayLeft != null ? m_OverlayLeft.GetComponent<Renderer>() : null; }
	}
	
	public Renderer OverlayRight {
		get { return m_OverlayRight != null ? m_OverlayRight.GetComponent<Renderer>() : null; }
	}
	
	public virtual void SetBreadType(string breadType)
	{
		GameObject breadAtlasDataPrefab = Resources.Load(BREAD_ASSET_PATH + breadType + "/" + breadType + "Data") as GameObject;
		GameObject maskAtlasDataPrefab = Resources.Load(BREAD_ASSET_PATH + breadType + "Masks/" + breadType + "MasksData") as GameObject;
		
		// If either prefab fails to load, nothing changes, including the recorded type.
		if (breadAtlasDataPrefab != null && maskAtlasDataPrefab != null) {
			LandanoSpriteAtlasData breadAtlasData = breadAtlasDataPrefab.GetComponent<LandanoSpriteAtlasData>();
			
			// Without the bread atlas component, the pieces and the recorded type stay as they
			// were, but the masks below are still processed.
			if (breadAtlasData != null) {
				m_BreadType = breadType;
				
				// assign the bread atlas data and switch each piece to its sprite
				m_TopPiece.AtlasData = breadAtlasData;
				m_TopPiece.SwitchSprite(breadType + TOP_BREAD_SUFFIX);
				
				m_BottomPiece.AtlasData = breadAtlasData;
				m_BottomPiece.SwitchSprite(breadType + BOTTOM_BREAD_SUFFIX);
				
				m_LeftPiece.AtlasData = breadAtlasData;
				m_LeftPiece.SwitchSprite(breadType + LEFT_BREAD_SUFFIX);
				
				m_RightPiece.AtlasData = breadAtlasData;
				m_RightPiece.SwitchSprite(breadType + RIGHT_BREAD_SUFFIX);
			}
			
			LandanoSpriteAtlasData maskAtlasData = maskAtlasDataPrefab.GetComponent<LandanoSpriteAtlasData>();
			
			if (maskAtlasData != null) {
				for (int i=0; i < m_Masks.Length; ++i) {
					int maskIndex = i + 1;
					// For i = 0 this builds, for example, "WhiteBreadMask0001".
					string maskSpriteName = breadType + "Mask000" + maskIndex;
					
					// set up mask, if this bread has N mask pieces
					if (GenericFunctions.SpriteExistsInAtlasData(maskAtlasData, maskSpriteName)) {
						m_Masks[i].AtlasData = maskAtlasData;
						m_Masks[i].SwitchSprite(maskSpriteName);
						// Reading material gives this renderer its own material instance, so the
						// shader change affects only this mask.
						m_Masks[i].GetComponent<Renderer>().material.shader = Shader.Find("TelraTia/World Space Mask");
					}
					else {
						// A mask with no matching sprite loses its atlas but stays in the array
						// and is still positioned.
						m_Masks[i].AtlasData = null;
					}
					
					// This runs after m_BreadType has been updated, provided the bread atlas was
					// found, so the table lookup uses the new type.
					SetMaskPosition(maskIndex, m_Masks[i].transform);
				}
			}
		}
	}
	
	/// <summary>
	/// Gets the mask GameObject for the given mask number.
	/// </summary>
	/// <returns>The corresponding Mask GameObject, or null if the number is out of range</returns>
	/// <param name="maskNumber">1-based index of the mask in the array to locate</param>
	public GameObject GetBreadMask(int maskNumber)
	{
		// Mask numbers start at 1, so 0, negative numbers and numbers past the array length all
		// return null.
		if (maskNumber > 0 && maskNumber <= m_Masks.Length) {
			return m_Masks[maskNumber - 1].gameObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// Sets the visibility of the given masks.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	/// <param name="maskNumbers">An array that contains the numbers of the masks to change</param>
	public void ToggleCutMaskVisibility(bool visible, params int[] maskNumbers)
	{
		for (int i=0; i < maskNumbers.Length; ++i) {
			// Out-of-range numbers are skipped, and a duplicate number just sets the same state
			// twice.
			if (GetBreadMask(maskNumbers[i]) != null) {
				GetBreadMask(maskNumbers[i]).SetActive(visible);
			}
		}
	}
	
	/// <summary>
	/// Sets the visibility of the left overlay, the right overlay or both.
	/// </summary>
	/// <param name="visible">A boolean that determines whether the overlay is visible or not.</param>
	/// <param name="overlay">
	/// A string that specifies the overlay to show/hide; any value other than
	/// <see cref="LEFT_OVERLAY"/> or <see cref="RIGHT_OVERLAY"/> affects both.
	/// </param>
	public void ToggleOverlayMaskVisibility(bool visible, string overlay = "BOTH")
	{
		// Both overlays must be assigned, even when toggling only one of them.
		if (m_OverlayLeft == null || m_OverlayRight == null) {
			return;
		}
		
		if (overlay.CompareTo(LEFT_OVERLAY) == 0) {
			m_OverlayLeft.gameObject.SetActive(visible);
		}
		else if (overlay.CompareTo(RIGHT_OVERLAY) == 0) {
			m_OverlayRight.gameObject.SetActive(visible);
		}
		else {
			m_OverlayLeft.gameObject.SetActive(visible);
			m_OverlayRight.gameObject.SetActive(visible);
		}
	}
	
	/// <summary>
	/// Assigns the clipping shaders to the overlays.
	/// </summary>
	public void SetShadersForMasksAndOverlays()
	{
		// The left overlay gets the width-clipping shader and the right overlay gets the
		// height-clipping shader. Either one is skipped if it is unassigned.
		if (m_OverlayLeft != null) {
			m_OverlayLeft.GetComponent<Renderer>().material.shader = Shader.Find("TelraTia/Clip Width");
		}
		
		if (m_OverlayRight != null) {
			m_OverlayRight.GetComponent<Renderer>().material.shader = Shader.Find("TelraTia/Clip Height");
		}
	}
	
	public void SetOverlayPositions(int referenceMaskID, Transform overlayToReposition)
	{
		if (string.IsNullOrEmpty(m_BreadType) || overlayToReposition == null)
		{
			return;
		}
		
		// The overlay moves to the mask's world x and y but keeps its own z. A mask ID that is out
		// of range leaves the overlay where it is.
		if (referenceMaskID > 0 && referenceMaskID <= m_Masks.Length) {
			Vector3 referenceMaskPos = m_Masks[referenceMaskID - 1].transform.position;
			overlayToReposition.position = new Vector3(referenceMaskPos.x, referenceMaskPos.y, overlayToReposition.position.z);
		}
	}
	
	protected void SetMaskPosition(int maskID, Transform mask)
	{
		if (string.IsNullOrEmpty(m_BreadType) || mask == null)
		{
			return;
		}
		
		// An unknown bread type, or a mask ID past the type's four entries, leaves the mask's
		// local position untouched.
		if (BREAD_OVERLAY_POSITIONS.ContainsKey(m_BreadType)) {
			Vector3[] overlayPositions = BREAD_OVERLAY_POSITIONS[m_BreadType];
			
			if (maskID > 0 && maskID <= overlayPositions.Length) {
				mask.localPosition = overlayPositions[maskID - 1];
			}
		}
	}
}
