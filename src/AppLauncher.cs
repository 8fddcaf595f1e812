using UnityEngine;
using TelraTia;
using TelraTia.Settings.Configurations;
using TelraTia.Extensions;
using TelraTia.Advertisement.Handlers;
using TelraTia.Advertisement;

/// <summary>
/// App launcher.
/// </summary>
public class AppLauncher : MonoBehaviour
{
	#region MonoBehaviour Messages
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		Initialize();
	}
	#endregion 
	
	#region Initialize Methods
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	private void Initialize()
	{	
		InitTelemetry();
		InitFlurry(); 
		InitDataServerClient();
		InitSwrve(); 
		InitCameras();
		InitSettings();
		InitConfigurations();
		InitStore();
		InitAudio();
		AchievementManager.m_UseEncryptionSaving = false;
		InitDynamicOrder();	
		InitMoreApps();
		InitRateThisApp();
		InitAdvertisement();
		Launch();
	}

	/// <summary>
	/// Initializes the cameras.
	/// </summary>
	private void InitCameras()
	{			
		CameraManager.Init( );
	}
	
	/// <summary>
	/// Initializes the DDS.
	/// </summary>
	private void InitDataServerClient()
	{
		DataServerClient.Instance.Initialize ( "NorleRiaLunchBox1.6", LocalizationManager.Instance.Language, null );
	}
	
	/// <summary>
	/// Initialize Telemetry.
	/// </summary>
	private void InitTelemetry() 
    {
		Telemetry.Initialize();
    }	
	
	/// <summary>
	/// Initializes the audio.
	/// </summary>
	private void InitAudio()
	{
		NativeAudio.Init();
	}
	
	/// <summary>
	/// Initializes the store.
	/// </summary>
	private void InitStore()
	{
		PackDefinition.Instance.Initialize ( );
		InAppStore.Instance.InitStore( "YOUR_STORE_PUBLIC_KEY" );
	}
	
	/// <summary>
	/// Initializes the configurations.
	/// </summary>
	private void InitConfigurations()
	{
		ActiveItemManager.Instance.Initialize();
		ConfigurationManager.Instance.Initialize();
	}

	/// <summary>
	/// Initializes the Ads.
	/// </summary>
	private void InitAdvertisement()
	{
		CBWrapper.Initialize( false );
		CBWrapper.IsFreeLoopCompleted = () => { return SaveManager.Instance.CompletedGameLoop; };

		AdvertisementHelper.Initialize();
		AdvertisementHelper.IsFreeLoopCompleted = ()=> { return SaveManager.Instance.CompletedGameLoop; };
		AdvertisementHelper.CanShowAdvertisements = ()=> 
		{
			return AdvertisementHelper.ShouldRemoveAdvertisementOnAgeGateFail()? SaveManager.Instance.Load( "PASSED_ADVERTISEMENT_AGEGATE" , false ) : true;
		};

		AdWrapper<MoPubWrapper>.Instance.Initialize();
		AdWrapper<VungleWrapper>.Instance.Initialize();
		AdWrapper<AppLovinWrapper>.Instance.Initialize();
	}
	
	/// <summary>
	/// Initializes the settings.
	/// </summary>
	private void InitSettings()
	{
		SaveManager.Instance.Load();
		
		UserPreferences.Load();
		UserPreferences.VoiceoversEnabled = false;
		
		SettingsConfiguration.ResetHandler = new ResetHandler
		( 
			GenericFunctions.ResetGame
		);
		
		LocalizationManager.Instance.UseCustomLocale = true;
		LocalizationManager.Instance.InitWithSavedLanguage();
	}
	#endregion
	
	#region Other Methods
	/// <summary>
	/// Inits the more apps.
	/// </summary>
	private void InitMoreApps()
	{		
		MoreAppsManager.Instance.Initialize( "Prefabs/MoreApps/MoreAppsButtonBottomLeft" );
	}

	/// <summary>
	/// Inits the Flurry system
	/// </summary>
	private void InitFlurry()
	{		
		FlurryTracking.Instance.Initialize( "YOUR_FLURRY_API_KEY" );
	}
	
	/// <summary>
	/// Initializes the Swrve system
	/// </summary>
	private void InitSwrve()
	{
		SwrveComponent.Instance.Initialize();
	}

	/// <summary>
	/// Inits the rate this app.
	/// </summary>
	private void InitRateThisApp()
	{		
		string appId = "com.telratia.NorleRiaLunchBox";
		
		SingletonComponent<RateThisAppManager>.Instance.InitializeAppId( appId );
	}

	/// <summary>
	/// Launch this instance.
	/// </summary>
	private void Launch()
	{
		FlowManager.Instance.Launch( "XML/Flow", "SPLASH", false );
	}

	/// <summary>
	/// Inits the dynamic order.
	/// </summary>
	private void InitDynamicOrder()
	{
		SpecialOrderManager.m_UseEncryptionSaving = false;
		DynamicOrderManager.Instance.Initialize();
	}
	#endregion
}
