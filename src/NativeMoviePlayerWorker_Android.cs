/*
 * Forwards movie player settings and play requests from Unity to a single Java
 * MoviePlayerController instance through an AndroidJavaObject. Each boolean setter keeps the value
 * in a static field, which its getter returns, and also pushes it to Java with SetBooleanVariable
 * and an index from MoviePlayerVariables. SkipDelay is sent in milliseconds. Scale type and
 * watermark are only stored here, and scale type reaches Java when Play runs. The three play
 * methods each set the Unity object name first and then start playback, and AssetExists lets
 * callers check for packaged files.
 */
using UnityEngine;
using System;

public class NativeMoviePlayerWorker_Android
{
	/// <summary>
	/// Getters return these cached values and never query Java. A default here, such as
	/// m_UseSkipButton being true, is not sent to Java until its setter runs.
	/// </summary>
	private static bool m_UseActionButton			 = false;
	private static bool m_ShowActionButtonAtStart	 = false;
	private static bool m_IsActionButtonAlwaysVisible = false;

	private static bool m_UseNativeControls			 = false;
	private static bool m_ShowNativeControlsAtStart  = false;

	private static bool m_UseSkipButton				 = true;
	private static bool m_ShowSkipButtonAtStart		 = false;
	private static bool m_IsSkipButtonAlwaysVisible  = false;

	private static bool m_UseFullScreenTransparentSkipButton = false;
	private static bool m_ShowWatermark						 = false;
	private static bool m_LoadFromDocumentsDirectory		 = false;
	private static bool m_UseSeparateAudioFile				 = true;

	private static bool m_AreNativeControlsAlwaysVisible 	= false;

	/// <summary>
	/// Kept in seconds, as set through SkipDelay; the Java side receives it as whole milliseconds.
	/// </summary>
	private static float m_SkipDelay = 0f;

	private static NativeMoviePlayer.eScaleType m_ScaleType = NativeMoviePlayer.eScaleType.NONE;

	/// <summary>
	/// Created by the static initializer on first use of the class, so every call here shares one
	/// Java controller. The class name must match a Java class in the Android build.
	/// </summary>
	private static AndroidJavaObject m_MoviePlayer = new AndroidJavaObject ("com.NativeMoviePlayer.MoviePlayerController");

	/// <summary>
	/// Integer indices passed as the first argument of SetBooleanVariable. Only the numbers reach
	/// Java, so they must stay aligned with the Java side. SkipOnException has no setter in this
	/// class.
	/// </summary>
	private enum MoviePlayerVariables
	{
		SkipEnabled								= 0,
		SkipToggleEnabled						= 1,
		SkipVisible								= 2,
		SkipOnException							= 3,
		UseFullscreenTransparentSkipButton 		= 4,
		ActionEnabled							= 5,
		ActionToggleEnabled						= 6,
		ActionVisible							= 7,
		NativeControlsEnabled					= 8,
		NativeControlsToggleEnabled				= 9,
		NativeControlsVisible 					= 10,
		LoadFromDocuments						= 11,
		UseSeparateAudioFile					= 12
	}
 		
	public static void Close()
	{
	}

	public static float Alpha
	{
		get { return 0f; }
		set {
		}
	}

	public static float Duration
	{
		get { return 0f; }
	}

	public static float PlaybackTime
	{
		get { return 0f; }
	}

	public static Vector2 Resolution
	{
		get { return Vector2.zero; }
	}

	public static bool UseSkipButton
	{
		get { return m_UseSkipButton; }
		set
		{
			m_UseSkipButton = value;
			// Every boolean setter follows this pattern: it stores the value, then pushes it with
			// its index. The cache and Java stay in step only while values change through these
			// setters.
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.SkipEnabled,value );
		}
	}

	public static bool ShowSkipButtonAtStart
	{
		get { return m_ShowSkipButtonAtStart; }
		set
		{
			m_ShowSkipButtonAtStart = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.SkipVisible,value );
		}
	}

	public static bool IsSkipButtonAlwaysVisible
	{
		get { return m_IsSkipButtonAlwaysVisible; }
		set
		{
			m_IsSkipButtonAlwaysVisible = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.SkipToggleEnabled,value );
		}
	}

	public static bool UseActionButton
	{
		get { return m_UseActionButton; }
		set
		{
			m_UseActionButton = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.ActionEnabled,value );
		}
	}

	public static bool ShowActionButtonAtStart
	{
		get { return m_ShowActionButtonAtStart; }
		set
		{
			m_ShowActionButtonAtStart = value;
			// Sends index 6 (ActionToggleEnabled), while IsActionButtonAlwaysVisible sends 7
			// (ActionVisible). ShowSkipButtonAtStart sends 2 (SkipVisible).
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.ActionToggleEnabled,value );
		}
	}

	public static bool IsActionButtonAlwaysVisible
	{
		get { return m_IsActionButtonAlwaysVisible; }
		set
		{
			m_IsActionButtonAlwaysVisible = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.ActionVisible,value );
		}
	}

	public static bool UseNativeControls
	{
		get { return m_UseNativeControls; }
		set
		{
			m_UseNativeControls = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.NativeControlsEnabled,value );
		}
	}

	public static bool ShowNativeControlsAtStart
	{
		get { return m_ShowNativeControlsAtStart; }
		set
		{
			m_ShowNativeControlsAtStart = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.NativeControlsToggleEnabled,value );
		}
	}

	public static bool AreNativeControlsAlwaysVisible
	{
		get { return m_AreNativeControlsAlwaysVisible; }
		set
		{
			m_AreNativeControlsAlwaysVisible = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.NativeControlsVisible,value );
		}
	}

	public static bool UseFullScreenTransparentSkipButton
	{
		get { return m_UseFullScreenTransparentSkipButton; }
		set
		{
			m_UseFullScreenTransparentSkipButton = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.UseFullscreenTransparentSkipButton,value );
		}
	}

	public static bool ShowWatermark
	{
		get { return m_ShowWatermark; }
		set
		{
			// Only caches the value; SetShowWatermark makes no Java call.
			SetShowWatermark(value);
		}
	}

	public static bool LoadFromDocumentsDirectory
	{
		get { return m_LoadFromDocumentsDirectory; }
		set
		{
			m_LoadFromDocumentsDirectory = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.LoadFromDocuments,value );
		}
	}
	public static bool UseSeparateAudioFile
	{
		get { return m_UseSeparateAudioFile; }
		set
		{
			m_UseSeparateAudioFile = value;
			m_MoviePlayer.Call( "SetBooleanVariable",(int)MoviePlayerVariables.UseSeparateAudioFile,value );
		}
	}

	public static float SkipDelay
	{
		get { return m_SkipDelay; }
		set
		{
			m_SkipDelay = value;
			// The cast truncates: 1.5 s becomes 1500 and 0.0004 s becomes 0.
			m_MoviePlayer.Call( "SetDelayValue", (int)(value*1000));
		}
	}

	public static NativeMoviePlayer.eScaleType ScaleType
	{
		get { return m_ScaleType; }
		set
		{
			// Only stores the value; Play sends it to Java.
			SetScaleType( value );
		}
	}
	public static void Play( string videoPath,string audioPath, string unityObjectName )
	{
		// Name and scale are sent before PlayFromAsset, so both are set on the Java controller
		// when playback starts. ScaleType is sent as its enum's integer value.
		m_MoviePlayer.Call ("SetUnityObjectName", unityObjectName);
		m_MoviePlayer.Call ("SetScale", (int)ScaleType);
		m_MoviePlayer.Call ("PlayFromAsset", videoPath, audioPath);
	}

	public static void PlayYouTubeVideo( string videoId, string unityObjectName,string parameters = null )
	{
		m_MoviePlayer.Call ("SetUnityObjectName", unityObjectName);
		// parameters defaults to null and is forwarded unchanged.
		m_MoviePlayer.Call ("SetYouTubeVideoParameters", parameters);
		m_MoviePlayer.Call ("PlayYouTubeVideo", videoId, NativeMoviePlayer.DevKey);
	}

	public static void PlayURL( string url, string unityObjectName )
	{
		m_MoviePlayer.Call ("SetUnityObjectName", unityObjectName);
		m_MoviePlayer.Call ("PlayURL", url);
	}
	
	public static void SetScaleType( NativeMoviePlayer.eScaleType scaleType )
	{
		m_ScaleType = scaleType;
	}

	public static void Resize()
	{	
	}
	
	public static void Resume()
	{
	}

	public static void Pause()
	{
	}

	public static bool AssetExists(string path)
	{
		// Each call goes to Java and returns its boolean. StreamingAssetsVideoResource makes up to
		// five of these calls per extension while probing localized names.
		return m_MoviePlayer.Call<Boolean> ("AssetExists", path);
	}
	public static void SetShowWatermark( bool showWatermark )
	{
		m_ShowWatermark = showWatermark;
		Debug.Log("NativeMoviePlayerWorker_Android: SetShowWatermark is not implmented!");
	}
}
