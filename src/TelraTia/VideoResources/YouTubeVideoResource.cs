/*
 * Describes a YouTube video by id and builds both its watch URL and a JSON string of player
 * parameters from hidden serialized settings. GetParameters adds a key only when a setting differs
 * from its player default. It writes enum values as integers or lowercased names and most booleans
 * as 1 or 0, then serializes the table with the toJson extension. The nested enums carry the
 * integer codes sent for each parameter, and DEFAULT aliases the value that is left out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TelraTia.JsonUtilities;

namespace TelraTia.VideoResources
{
	/// <summary>
	/// Video resource that is derived from the official documentation below:
	/// https://developers.google.com/youtube/player_parameters
	/// </summary>
	[CreateAssetMenu(fileName = "YouTubeVideoResource",
				     menuName = "ScriptableObjects/Video/YouTubeVideoResource", 
				     order = 0)]
	public class YouTubeVideoResource : HTTPVideoResource
	{
		/// <summary>
		/// DEFAULT aliases SHOW (1), so only HIDE (3) is written. The field starts at HIDE, so
		/// iv_load_policy 3 is present unless changed.
		/// </summary>
		enum eAnnotationsBehaviour
		{
			DEFAULT = eAnnotationsBehaviour.SHOW,
			HIDE = 3,
			SHOW = 1
		}

		enum eClosedCaptionsBehaviour
		{
			DEFAULT = eClosedCaptionsBehaviour.USER_PREFERENCE,
			USER_PREFERENCE = 0,
			ENFORCED = 1,
		}

		/// <summary>
		/// DEFAULT is SHOW_IMMEDIATELY (1), while an unset field is 0 (DISABLED), so a new asset
		/// writes controls 0.
		/// </summary>
		enum eControlsBehaviour
		{
			DEFAULT = eControlsBehaviour.SHOW_IMMEDIATELY,
			DISABLED = 0,
			SHOW_IMMEDIATELY = 1,
			SHOW_BEFORE_PLAYBACK = 2,
		}

		enum eControlsColor
		{
			DEFAULT = eControlsColor.RED,
			RED = 0,
			WHITE = 1,
		}
		
		enum eControlsVisiblity
		{
			/// <summary>
			/// DEFAULT is 2, but the field starts at AUTOHIDE (1), so autohide 1 is written by
			/// default.
			/// </summary>
			DEFAULT = eControlsVisiblity.AUTOHIDE_IF_16X9_OR_4X3,
			ALWAYS_SHOW = 0,
			AUTOHIDE = 1,
			AUTOHIDE_IF_16X9_OR_4X3 = 2,
		}
		
		/// <summary>
		/// NONE (-1) leaves listType out. Other names are lowercased, so USER_UPLOADS becomes
		/// user_uploads.
		/// </summary>
		enum eListType
		{
			NONE = -1,
			PLAYLIST = 0,
			SEARCH,
			USER_UPLOADS,
		}

		enum ePlayerType
		{
			DEFAULT = FULLSCREEN,
			FULLSCREEN = 0,
			INLINE,
		}

		enum eThemeType
		{
			DEFAULT = DARK,
			DARK = 0,
			LIGHT,
		}

		private const bool DEFAULT_AUTOPLAY_VALUE = false;
		private const bool DEFAULT_DISABLEKB_VALUE = false;
		private const bool DEFAULT_ENABLEJSAPI_VALUE = false;
		private const bool DEFAULT_FS_VALUE= false;
		private const bool DEFAULT_LOOP_VALUE = false;
		private const bool DEFAULT_MODESTBRANDING_VALUE = false;
		private const bool DEFAULT_REL_VALUE = true;
		private const bool DEFAULT_SHOWINFO_VALUE = true;

		/// <summary>
		/// The video id fills the {0} slot; a null id leaves it empty.
		/// </summary>
		private const string URL_FORMAT = "https://www.youtube.com/watch?v={0}";
	
		[Header("YouTube")]
		[SerializeField] string m_VideoId;
		
		/********************************************
		 * YouTube player parameters
		 ********************************************/
		
		[HideInInspector][SerializeField] private bool m_Autoplay = true;
		[HideInInspector][SerializeField] private eAnnotationsBehaviour m_AnnotationsBehaviour
							= eAnnotationsBehaviour.HIDE;
		[HideInInspector][SerializeField] eClosedCaptionsBehaviour m_ClosedCaptionsBehaviour;
		[HideInInspector][SerializeField] eControlsBehaviour m_ControlsBehaviour;
		[HideInInspector][SerializeField] eControlsColor m_ControlsColor;
		[HideInInspector][SerializeField] eControlsVisiblity m_ControlsVisibility = eControlsVisiblity.AUTOHIDE;
		[HideInInspector][SerializeField] bool m_EnableJavascriptAPI;
		[HideInInspector][SerializeField] bool m_EnableKeyboardControls;
		/// <summary>
		/// Shown in the inspector. A value of 0 leaves the start or end key out.
		/// </summary>
		[SerializeField] int m_EndTime;
		[HideInInspector][SerializeField] string m_Language;
		[HideInInspector][SerializeField] string m_List;
		[HideInInspector][SerializeField] eListType m_ListType = eListType.NONE;
		[HideInInspector][SerializeField] bool m_Loop;
		[HideInInspector][SerializeField] bool m_ModestBranding = true;
		[HideInInspector][SerializeField] string m_OriginDomain;
		[HideInInspector][SerializeField] string m_PlayerApiId;
		[HideInInspector][SerializeField] List<string> m_Playlist = new List<string>();
		[HideInInspector][SerializeField] ePlayerType m_PlayerType;
		[HideInInspector][SerializeField] bool m_ShowFullscreenButton;
		[HideInInspector][SerializeField] bool m_ShowInfo;
		[HideInInspector][SerializeField] bool m_ShowRelatedVideos;
		[SerializeField] int m_StartTime;
		[HideInInspector][SerializeField] eThemeType m_ThemeType;

		#region Properties
		public string Parameters
		{
			get
			{
				return GetParameters();
			}
		}

		public string VideoId
		{
			get { return m_VideoId; }

			set
			{
				m_VideoId = value;
			}
		}
		#endregion // Properties

		/********************************************
		 * Protected and private methods
		 ********************************************/
		
		protected override string GetURL()
		{
			string result = string.Format(URL_FORMAT, m_VideoId);
			return result;
		}
	
		private string GetParameters()
		{
			Hashtable hashtable = new Hashtable();

			if( m_ControlsVisibility != eControlsVisiblity.DEFAULT )
			{
				hashtable.Add("autohide", (int)m_ControlsVisibility);
			}
			
			// autoplay is added as the boolean itself, not as 1, and only when true; it starts
			// true.
			if( m_Autoplay )
			{
				hashtable.Add("autoplay", m_Autoplay);
			}
			
			if( m_ClosedCaptionsBehaviour != eClosedCaptionsBehaviour.DEFAULT )
			{
				hashtable.Add("cc_load_policy", (int)m_ClosedCaptionsBehaviour);
			}
			
			if( m_ControlsColor != eControlsColor.DEFAULT )
			{
				hashtable.Add("color", (int)m_ControlsColor);
			}
			
			if( m_ControlsBehaviour != eControlsBehaviour.DEFAULT )
			{
				hashtable.Add("controls", (int)m_ControlsBehaviour);
			}
			
			// Inverted flags: disablekb is added only when keyboard controls are off, so its value
			// is always 1. fs, rel and showinfo below are added only when off, always with 0.
			if( !m_EnableKeyboardControls )
			{
				hashtable.Add("disablekb", m_EnableKeyboardControls ? 0 : 1);
			}
			
			// enablejsapi, loop and modestbranding are added only when true, so their ternaries
			// always yield 1. modestbranding starts true.
			if( m_EnableJavascriptAPI )
			{
				hashtable.Add("enablejsapi", m_EnableJavascriptAPI ? 1 : 0);
			}
			
			if( m_EndTime != 0 )
			{
				hashtable.Add("end", m_EndTime);
			}
			
			if( !string.IsNullOrEmpty(m_Language) )
			{
				hashtable.Add("hl", m_Language);
			}
			
			if( !m_ShowFullscreenButton )
			{
				hashtable.Add("fs", m_ShowFullscreenButton ? 1 : 0);
			}
			
			if( m_AnnotationsBehaviour != eAnnotationsBehaviour.DEFAULT )
			{
				hashtable.Add("iv_load_policy", (int)m_AnnotationsBehaviour);
			}
			
			if( !string.IsNullOrEmpty(m_List) )
			{
				hashtable.Add("list", m_List);
			}
			
			if( m_ListType != eListType.NONE )
			{
				string listTypeName = System.Enum.GetName(typeof(eListType), m_ListType);
				hashtable.Add("listType", listTypeName.ToLower());
			}
				
			if( m_Loop )
			{
				hashtable.Add("loop", m_Loop ? 1 : 0);
			}
			
			if( m_ModestBranding )
			{
				hashtable.Add("modestbranding", m_ModestBranding ? 1 : 0);
			}
			
			if( !string.IsNullOrEmpty(m_OriginDomain) )
			{
				hashtable.Add("origin", m_OriginDomain);
			}
			
			if( !string.IsNullOrEmpty(m_PlayerApiId) )
			{
				hashtable.Add("playerapiid", m_PlayerApiId);
			}
			
			if( m_Playlist != null 
			   && m_Playlist.Count > 0 )
			{
				// Ids are joined with commas, so a and b become a,b. A null or empty list adds
				// nothing.
				string playlist = string.Join(",", m_Playlist.ToArray());
				hashtable.Add("playlist", playlist);
			}
			
			if( m_PlayerType != ePlayerType.DEFAULT )
			{
				hashtable.Add("playsinline", (int)m_PlayerType);
			}
			
			if( !m_ShowRelatedVideos )
			{
				hashtable.Add("rel", m_ShowRelatedVideos ? 1 : 0);
			}
			
			if( !m_ShowInfo)
			{
				hashtable.Add("showinfo", m_ShowInfo ? 1 : 0);
			}
			
			if( m_StartTime != 0 )
			{
				hashtable.Add("start", m_StartTime);
			}
			
			// Only LIGHT reaches GetName, so the DARK and DEFAULT alias sharing value 0 never
			// matters here. LIGHT is written as light.
			if( m_ThemeType != eThemeType.DEFAULT )
			{
				string typeName = System.Enum.GetName(typeof(eThemeType), m_ThemeType);
				hashtable.Add("theme", typeName.ToLower());
			}
		
			// With the field initializers of a new asset and nothing else changed, the table holds
			// autohide 1, autoplay true, controls 0, disablekb 1, fs 0, iv_load_policy 3,
			// modestbranding 1, rel 0 and showinfo 0.
			return hashtable.toJson(false);
		}
	}
}
