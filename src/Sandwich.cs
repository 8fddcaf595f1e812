using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sandwich that the Sandwich recipe makes: a bottom bread slice whose anchors take the fillings, a top bread slice
/// that comes in above them (PlaceTopBreadSlice) to be pressed down onto them, and four cocktail picks, set on anchors
/// of their own and pushed into it, one a quarter. Both slices show the bread chosen. Its split cuts it into quarters:
/// the slices show their cut masks and overlays (ApplySandwichMasks), and what drew the uncut sandwich goes.
/// </summary>
public class Sandwich : Dessert
{
	#region Types
	/// <summary>
	/// The sandwich's four cocktail picks, one a quarter.
	/// </summary>
	[System.Serializable]
	public class CocktailPickSet
	{
		[SerializeField]
		private GameObject m_CocktailPickTop;
		[SerializeField]
		private GameObject m_CocktailPickLeft;
		[SerializeField]
		private GameObject m_CocktailPickRight;
		[SerializeField]
		private GameObject m_CocktailPickBottom;

		public GameObject CocktailPickTop
		{
			get { return m_CocktailPickTop; }
		}

		public GameObject CocktailPickLeft
		{
			get { return m_CocktailPickLeft; }
		}

		public GameObject CocktailPickRight
		{
			get { return m_CocktailPickRight; }
		}

		public GameObject CocktailPickBottom
		{
			get { return m_CocktailPickBottom; }
		}
	}
	#endregion

	#region Fields
	[SerializeField]
	protected BreadSlice m_BottomBreadSlice;
	[SerializeField]
	protected BreadSlice m_TopBreadSlice;

	/// <summary>
	/// Where the top bread slice comes in to, above the fillings, before it is pressed onto them.
	/// </summary>
	[SerializeField]
	protected Transform m_TopBreadSliceAnchor;
	[SerializeField]
	protected float m_TopBreadSlicePlacingTime = 1.0f;

	/// <summary>
	/// The hint that the top bread slice waits to be pressed, played when the player idles.
	/// </summary>
	[SerializeField]
	protected InactivityObject m_BreadAssemblingInactivityObject;

	[SerializeField]
	protected CocktailPickSet m_CocktailPicks = new CocktailPickSet();

	/// <summary>
	/// What draws the sandwich whole (the fillings' edges around the bread), which its cut no longer shows.
	/// </summary>
	[SerializeField]
	protected List<GameObject> m_DuplicatedContent = new List<GameObject>();
	#endregion

	#region Properties
	public BreadSlice TopBreadSlice
	{
		get { return m_TopBreadSlice; }
	}

	public CocktailPickSet CocktailPicks
	{
		get { return m_CocktailPicks; }
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Both bread slices show the bread.
	/// </summary>
	public void SetBreadSprites(string breadType)
	{
		m_BottomBreadSlice.SetBreadType(breadType);
		m_TopBreadSlice.SetBreadType(breadType);
	}

	/// <summary>
	/// The top bread slice comes down from above the screen to its anchor; then its idle hint counts down and onPlaced
	/// is called with it.
	/// </summary>
	public void PlaceTopBreadSlice(InterpolationAnimation.InterpolationCompleteDelegate onPlaced)
	{
		GameObject topBreadSlice = m_TopBreadSlice.gameObject;
		topBreadSlice.SetActive(true);
		topBreadSlice.transform.position = m_TopBreadSliceAnchor.position + Vector3.up * Screen.height;
		InterpolationAnimation.InterpolateObject(topBreadSlice, m_TopBreadSliceAnchor.position, topBreadSlice.transform.eulerAngles, topBreadSlice.transform.localScale,
			m_TopBreadSlicePlacingTime, InterpolationAnimation.EaseInOutType.Quad, placedSlice =>
			{
				if (m_BreadAssemblingInactivityObject != null)
				{
					InactivityManager.Instance.AddInactivityObject(m_BreadAssemblingInactivityObject.gameObject);
					m_BreadAssemblingInactivityObject.StartInactivityTimer();
				}
				onPlaced(placedSlice);
			}).StartAnimation();
	}

	/// <summary>
	/// The top bread slice's idle hint stops for good: the player presses it.
	/// </summary>
	public void StopBreadAssemblingInactivityAnimation()
	{
		if (m_BreadAssemblingInactivityObject != null)
		{
			InactivityManager.Instance.RemoveInactivityObject(m_BreadAssemblingInactivityObject.gameObject);
		}
	}

	/// <summary>
	/// The cocktail picks' clippers hide what goes below the top bread slice, for a new pushing in of the picks.
	/// </summary>
	public void ResetCocktailPickHeightClippers()
	{
		foreach (CocktailPickHeightClipper clipper in GetComponentsInChildren<CocktailPickHeightClipper>(true))
		{
			clipper.Anchor = m_TopBreadSlice.transform;
			clipper.UpdateClipPositions();
		}
	}

	public void DestroyDuplicatedContent()
	{
		foreach (GameObject content in m_DuplicatedContent)
		{
			Destroy(content);
		}
		m_DuplicatedContent.Clear();
	}

	/// <summary>
	/// Shows (or hides) the bread slices' cut masks and overlays, which draw the sandwich cut into quarters.
	/// </summary>
	public void ApplySandwichMasks(bool apply)
	{
		foreach (BreadSlice breadSlice in new BreadSlice[] { m_BottomBreadSlice, m_TopBreadSlice })
		{
			if (apply)
			{
				breadSlice.SetShadersForMasksAndOverlays();
			}
			for (int maskNumber = 1; breadSlice.GetBreadMask(maskNumber) != null; maskNumber++)
			{
				breadSlice.ToggleCutMaskVisibility(apply, maskNumber);
			}
			breadSlice.ToggleOverlayMaskVisibility(apply);
		}
	}
	#endregion
}
