/*
 * Holds the inspector-set playback options of one video as a ScriptableObject asset, while
 * subclasses decide where its files are found. Most properties read and write the serialized
 * fields directly. The exceptions are UseSkipButton, which also requires enough recorded views;
 * UseSeparateAudioFile, derived from whether an audio name is set; and ViewCount, kept in
 * PlayerPrefs rather than in the asset. The view count key is built from the video file name, so
 * resources sharing a video name share one count, and renaming the video starts a new count at
 * zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TelraTia.VideoResources
{	
	/// <summary>
	/// Abstract representation of a video resource in StreamingAssets.
	/// </summary>
	public abstract class VideoResource : ScriptableObject
	{
		private const string VIEW_COUNT_SUFFIX = "_ViewCount";

		public enum eScaleType
		{
			NONE			/** default for iOS **/,	// Render video on idealized screen size (0,0,480,320) for standard definition or (0,0,1280,720) high definition
			FIT_BEST		/** default behaviour **/,	// Scales the video to fill as much as possible without cropping the content (fullscreen or to width,height rectangle parameters and centers the video
			FIT_HEIGHT,								// Scales the video to keep the aspect ratio without cropping and centers it.
			FIT_WIDTH,								// Scales the video to keep the aspect ratio without cropping and centers it.
			FULLSCREEN								// Fullscreen regards the apps orientation and the aspect ratio is kept. 
													// Landscape: 16:9  Portrait: 9:16, FIT_BEST is more reasonable for anything else than 16:9
		}

		#region Video_Controls

		[Tooltip("Do we want to use the native movie controls?")]
		[SerializeField] protected bool m_UseNativeControls					= false;

		[Header("Native Controls")]
		[Tooltip("Always show native controls?")]
		[SerializeField] protected bool m_AreNativeControlsAlwaysVisible	= true;
		[SerializeField] protected bool m_ShowNativeControlsAtStart			= true;

		[Tooltip("Always show action button?")]
		[Header("Action Button")]
		[SerializeField] protected bool m_IsActionButtonAlwaysVisible		= false;
		[Tooltip("Should the action button appear right away or only after the user press somewhere on screen?")]
		[SerializeField] protected bool m_ShowActionButtonAtStart			= false;
		[Tooltip("Do we want a action button?")]
		[SerializeField] protected bool m_UseActionButton					= false;

		[Tooltip("Tap anywhere on the screen to skip.")]
		[SerializeField] protected bool m_UseFullScreenTransparentSkipButton 	= false;

		[Tooltip("Always show skip button?")]
		[Header("Skip Button")]
		[SerializeField] protected bool m_IsSkipButtonAlwaysVisible			= true;
		[SerializeField][Tooltip("Should the skip button appear right away or only after the user press somewhere on screen?")] 
		protected bool m_ShowSkipButtonAtStart								= true;
		[SerializeField][Tooltip("Do we want a skip button?")] 
		protected bool m_UseSkipButton										= true;

		#endregion Video_Controls

		[Header("Transitions")]
		[Range(0f, 10f)]
		[SerializeField] protected float m_FadeInDuration;
		[Range(0f, 10f)]
		[SerializeField] protected float m_FadeOutDuration;
		[Tooltip("Delay before being able to skip the video.")]
		[SerializeField] protected float m_SkipDelay 						= 0f;

		[Header("Video")]
		[Tooltip("The name of the file in StreamingAssets.")]
		[SerializeField] protected string m_VideoFileName 					= "Intro";
		[SerializeField] protected eScaleType m_ScaleType 					= eScaleType.FIT_BEST;
		[SerializeField] protected LoadSceneMode m_LoadingMode 				= LoadSceneMode.Additive;

		[Header("Audio")]
		[Tooltip("The name of the file in StreamingAssets, if overriding default audio.\nFill this in even if the AudioFileName is the same as your VideoFileName, or else UseSeparateAudioFile will be set to false")]
		[SerializeField] protected string m_AudioFileName					= string.Empty;

		[Header("Flow")]
		[Tooltip("The action to call back when the movie ends or is skipped.")]
		[SerializeField] protected string m_OnSkipOrCompleteAction ="CLOSE";
		/// <summary>
		/// Views required before skipping is allowed. With 0 the skip button is always permitted;
		/// with the default 1 it is withheld until ViewCount reaches 1.
		/// </summary>
		[SerializeField] protected int m_ViewsBeforeSkipEnabled				= 1;

		#region Properties
		public virtual eScaleType ScaleType
		{
			get 
			{ 
				return m_ScaleType; 
			}

			set 
			{ 
				m_ScaleType = value; 
			}
		}

		public virtual LoadSceneMode LoadingMode
		{
			get 
			{ 
				return m_LoadingMode; 
			}

			set 
			{	
				m_LoadingMode = value; 
			}
		}

		public virtual bool AreNativeControlsAlwaysVisible
		{
			get { return m_AreNativeControlsAlwaysVisible; }

			set 
			{ m_AreNativeControlsAlwaysVisible = value; }
		}

		public virtual bool IsActionButtonAlwaysVisible
		{
			get { return m_IsActionButtonAlwaysVisible; }

			set 
			{ m_IsActionButtonAlwaysVisible = value; }
		}

		public virtual bool IsSkipButtonAlwaysVisible
		{
			get { return m_IsSkipButtonAlwaysVisible; }

			set 
			{ m_IsSkipButtonAlwaysVisible = value; }
		}

		public virtual bool ShowActionButtonAtStart
		{
			get { return m_ShowActionButtonAtStart; }

			set 
			{ m_ShowActionButtonAtStart = value; }
		}

		public virtual bool ShowNativeControlsAtStart
		{
			get { return m_ShowNativeControlsAtStart; }

			set 
			{ m_ShowNativeControlsAtStart = value; }
		}

		public virtual bool ShowSkipButtonAtStart
		{
			get { return m_ShowSkipButtonAtStart; }

			set 
			{ m_ShowSkipButtonAtStart = value; }
		}

		public virtual bool UseActionButton
		{
			get { return m_UseActionButton; }

			set 
			{ m_UseActionButton = value; }
		}

		public virtual bool UseFullScreenTransparentSkipButton
		{
			get { return m_UseFullScreenTransparentSkipButton; }

			set 
			{ m_UseFullScreenTransparentSkipButton = value; }
		}

		public virtual bool UseNativeControls
		{
			get { return m_UseNativeControls; }

			set 
			{ m_UseNativeControls = value; }
		}

		public virtual bool UseSeparateAudioFile
		{
			get 
			{ 
				// Derived and read-only: an empty or null m_AudioFileName gives false, even though
				// AudioFileName then returns the video name.
				return !string.IsNullOrEmpty(m_AudioFileName); 
			}
		}
		
		public virtual bool UseSkipButton
		{
			// Combines the inspector flag with the persisted view count. With the flag true,
			// ViewsBeforeSkipEnabled 2 and ViewCount 1, the check 1 >= 2 fails, so there is no
			// skip button. The setter stores only the flag.
			get { return m_UseSkipButton && CanSkip(); }

			set { m_UseSkipButton = value; }
		}

		public virtual float FadeInDuration
		{
			get
			{
				return m_FadeInDuration; 
			}
			
			set 
			{ 
				m_FadeInDuration = value; 
			}
		}
		
		public virtual float FadeOutDuration
		{
			get
			{
				return m_FadeOutDuration; 
			}
			
			set 
			{ 
				m_FadeOutDuration = value; 
			}
		}

		public virtual int ViewsBeforeSkipEnabled
		{
			get 
			{ 
				return m_ViewsBeforeSkipEnabled; 
			}
			
			set 
			{	
				m_ViewsBeforeSkipEnabled = value; 
			}
		}
		
		public virtual string AudioFileName
		{
			get 
			{ 
				// The getter falls back to the video name while the setter stores the raw value,
				// so setting an empty string reads back as VideoFileName.
				return GetAudioFileName(); 
			}
			
			set 
			{	
				m_AudioFileName = value; 
			}
		}

		public virtual string VideoFileName
		{
			get 
			{ 
				return m_VideoFileName; 
			}
			
			set 
			{ 
				m_VideoFileName = value; 
			}
		}

		public virtual string OnSkipOrCompleteAction
		{
			get 
			{ 
				return m_OnSkipOrCompleteAction;
			}
			
			set 
			{ 
				m_OnSkipOrCompleteAction = value; 
			}
		}

		/// <summary>
		/// Not stored in the asset: it reads and writes PlayerPrefs, so it lasts across sessions
		/// and is shared by every resource with the same VideoFileName.
		/// </summary>
		public virtual int ViewCount
		{
			get 
			{ 
				return GetViewCount(); 
			}

			set 
			{ 
				SetViewCount(value); 
			}
		}

		/// <summary>
		/// Read-only here; the value comes only from the inspector.
		/// </summary>
		public virtual float SkipDelay
		{
			get { return m_SkipDelay; }
		}

		private string ViewCountKey
		{
			// Example: video Intro gives the key Intro_ViewCount. Changing m_VideoFileName points
			// at a different key, whose count starts at 0.
			get { return m_VideoFileName + VIEW_COUNT_SUFFIX; }
		}
		#endregion Properties

		/// <summary>
		/// Used by subclasses to build audio paths. It falls back to the video file name so one
		/// name can cover both files.
		/// </summary>
		protected string GetAudioFileName()
		{
			if( !string.IsNullOrEmpty(m_AudioFileName) )
			{
				return m_AudioFileName;
			}

			return m_VideoFileName;
		}

		private bool CanSkip()
		{
			// Reads the PlayerPrefs count each time, so every UseSkipButton read costs a
			// PlayerPrefs lookup.
			return ViewCount >= m_ViewsBeforeSkipEnabled;
		}

		private int GetViewCount()
		{
			// Returns 0 when no count has been stored under the key.
			return PlayerPrefs.GetInt(ViewCountKey, 0);
		}

		private void SetViewCount(int value)
		{
			PlayerPrefs.SetInt(ViewCountKey, value); 
			// Saves at once, so the count is written to disk on each set rather than left to a
			// later save.
			PlayerPrefs.Save();
		}
	}
}
