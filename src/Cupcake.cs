/*
 * Drives a cupcake dessert through three looks in a fixed order: empty plate, then icing, then
 * sprinkles, with each step turning on more renderers. Awake resets it to the empty plate, and
 * each UpdateState call advances one step after the base class has handled it. Copy can also swap
 * the cup front and back sprites for those of another plate named by m_CopyFromID.
 */
using UnityEngine;

public class Cupcake : Dessert
{
    private const string CUPS_ASSET_PATH = "SpriteCollections/Dessert/Cupcake/MuffinCups/";
    private const string BACK = "Back";
    private const string FRONT = "Front";

    [SerializeField]
	private IcingCanvas m_Icing;
	
	[SerializeField]
	private SprinklesCanvas m_Sprinkles;
	
    [SerializeField]
	private GameObject m_CupcakeSprites;

    [SerializeField]
	private LandanoSprite m_CupsFront; // Cup front for the empty cupcake plate

    [SerializeField]
	private LandanoSprite m_CupsBack; // Cup back for the empty cupcake plate

	private enum eState
	{
		EMPTY_PLATE,
	    ICING,
	    SPRINKLES,
	}
	
	private eState m_CurrentState;
	
	// ------------------------------------------------------------------------
	// General
	// ------------------------------------------------------------------------
	
	private void Awake()
	{
		Reset();
	}
		
	public override void Reset()
	{
		base.Reset();
		SetState(eState.EMPTY_PLATE);
	}
	
	// ------------------------------------------------------------------------
	// Copy
	// ------------------------------------------------------------------------
	
	public override void Copy()
	{
		base.Copy();

		if (!string.IsNullOrEmpty(m_CopyFromID) &&
		    RecipeManager.Instance.BowlsInRecipe.ContainsKey(m_CopyFromID))
		{
			MuffinPlate targetBowl = RecipeManager.Instance.BowlsInRecipe[m_CopyFromID] as MuffinPlate;

			string targetCupPrefix = targetBowl.MuffinCupPrefix;

			// The path is built from the other plate's prefix, e.g. prefix Blue loads
			// MuffinCups/Blue/BlueData, whose atlas supplies the sprites BlueBack and BlueFront.
			GameObject targetAssetData = Resources.Load(CUPS_ASSET_PATH + targetCupPrefix + 
			                                        "/" + targetCupPrefix + "Data") as GameObject; // Load the asset data object

			// A missing asset or atlas component leaves the current cups unchanged.
			if (targetAssetData != null)
			{
				LandanoSpriteAtlasData targetAtlasData = targetAssetData.GetComponent<LandanoSpriteAtlasData>(); // Get the Atlas Data

				if (targetAtlasData != null)
				{
					m_CupsBack.AtlasData = targetAtlasData;
					m_CupsBack.SwitchSprite(targetCupPrefix + BACK);

					m_CupsFront.AtlasData = targetAtlasData;
					m_CupsFront.SwitchSprite(targetCupPrefix + FRONT);
                }
            }
		}
	}
	
	// ------------------------------------------------------------------------
	// Update State
	// ------------------------------------------------------------------------
	
	public override void UpdateState(int stateIndex = 0)
	{
		// Rejects indexes above the last state (2 here); the index only goes to the base class,
		// because the cupcake itself always advances by exactly one step.
		if (stateIndex > System.Enum.GetNames(typeof(eState)).Length - 1)
		{
			Debug.LogWarning(string.Format("Invalid state index ({0}).", stateIndex), gameObject);
			return;
		}

		base.UpdateState(stateIndex);

		// SPRINKLES has no case, so further updates leave the cupcake in that state.
		switch (m_CurrentState)
		{
			case eState.EMPTY_PLATE:
				SetState(eState.ICING);
				break;
			
			case eState.ICING:
				SetState(eState.SPRINKLES);
				break;
		}
	}
	
	private void SetState(eState state)
	{
		m_CurrentState = state;
		switch (m_CurrentState)
		{
			case eState.EMPTY_PLATE:
				m_Icing.IsEnabled = false;
				m_Icing.m_Renderer.enabled = false;
				m_Sprinkles.m_Renderer.enabled = false;
				m_CupcakeSprites.SetActive(false);
				break;
			
			case eState.ICING:
				m_Icing.IsEnabled = true;
				m_Icing.m_Renderer.enabled = true;
				m_CupcakeSprites.SetActive(true);
				break;
			
			// Only adds the sprinkles; the icing and cupcake sprites stay as the ICING step left
			// them, so this state relies on coming after ICING.
			case eState.SPRINKLES:
				m_Sprinkles.m_Renderer.enabled = true;
				break;
		}
	}
}
