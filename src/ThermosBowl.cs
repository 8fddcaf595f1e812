/*
 * A bowl whose thermos front, top and shadow sprites are chosen by item ID. Awake hides the
 * transfer hint animation at once. SwitchSprite stores the ID and, for thermos IDs, shows the
 * sprites and picks them by number.
 */
using UnityEngine;

public class ThermosBowl : Bowl 
{
	private const string THERMOS_PREFIX = "Thermos";
	private const string FRONT = "Front";
	private const string BACK = "Back";
	
	[SerializeField]
	protected LandanoSprite m_ThermosFrontSprite;
	
	[SerializeField]
	protected LandanoSprite m_ThermosTopSprite;
	
	[SerializeField]
	protected Renderer m_ShadowSprite;
	
	private string m_CurrentThermosID = "Thermos1";
	
	public string ThermosID 
	{
		get
		{
			return m_CurrentThermosID;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		if(null != BowlTransferController.m_HintAnimation)
		{
			// A fade to alpha 0 with duration 0 hides the hint immediately.
			iTween.FadeTo(BowlTransferController.m_HintAnimation.gameObject, 0.0f, 0.0f);	
		}
	}
	
	public void SwitchSprite(string itemID)
	{
		// The ID is stored even when it lacks the prefix, but in that case the sprites are left
		// unchanged.
		m_CurrentThermosID = itemID;
		if( itemID.Contains(THERMOS_PREFIX) )
		{
			m_ThermosFrontSprite.GetComponent<Renderer>().enabled 	= true;
			m_ThermosTopSprite.GetComponent<Renderer>().enabled 	= true;
			if(null != m_ShadowSprite)
			{
				m_ShadowSprite.enabled = true;
			}
			
			// For example, "Thermos3" gives 3, which selects "ThermosFront3" and "ThermosBack3".
			// If the rest of the ID is not numeric, int.Parse throws FormatException.
			int indexNumber = int.Parse( itemID.Replace(THERMOS_PREFIX, string.Empty) );		

			m_ThermosFrontSprite.SwitchSprite("ThermosFront" + indexNumber);
			m_ThermosTopSprite.SwitchSprite("ThermosBack" + indexNumber);
		}
	}
}
