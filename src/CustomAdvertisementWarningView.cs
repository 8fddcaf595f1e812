/*
 * Hides an extra background on wake and shows it when the view opens, but only if
 * AdvertisementHelper says a warning should appear.
 */
using UnityEngine;
using TelraTia.Settings.Configurations;

public class CustomAdvertisementWarningView : AdvertisementWarningView 
{
	[SerializeField]
	private GameObject m_Background;

	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();

		// m_Background must be assigned in the inspector, or Awake throws here.
		m_Background.SetActive( false );
	}

	/// <summary>
	/// Releases the background reference.
	/// </summary>
	protected override void OnDestroy()
	{
		base.OnDestroy();

		m_Background = null;
	}
	#endregion

	#region Protected Methods
	protected override void OnViewOpened()
	{
		base.OnViewOpened();

		if( AdvertisementHelper.ShouldShowAdvertisementWarning() )
		{
			m_Background.SetActive( true );
		}
	}
	#endregion
}
