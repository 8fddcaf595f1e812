using UnityEngine;

namespace TelraTia.RateThisApp.Configurations
{
	/// <summary>
	/// When the rate-this-app prompt may show, and where rating sends the player.
	/// </summary>
	public class RateThisAppConfiguration : ScriptableObject
	{
		#region Fields
		private const string STORE_URL_FORMAT = "market://details?id={0}";

		[SerializeField]
		private int m_MinLoopsLifetime = 2;
		[SerializeField]
		private int m_MinLoopsSession = 1;
		[SerializeField]
		private int m_MaxPerSession = 1;
		[SerializeField]
		private bool m_ShowToPaid = true;
		[SerializeField]
		private bool m_ShowToFree = true;
		[SerializeField]
		private bool m_UseAgeGate = true;
		#endregion

		#region Properties
		/// <summary>
		/// The store identifier of the app.
		/// </summary>
		public string AppIdentifier { get; set; }

		/// <summary>
		/// The store page of the app; empty while the identifier is not set.
		/// </summary>
		public string Url
		{
			get { return string.IsNullOrEmpty(AppIdentifier) ? string.Empty : string.Format(STORE_URL_FORMAT, AppIdentifier); }
		}

		/// <summary>
		/// Game loops played in all before the prompt may show.
		/// </summary>
		public int MinLoopsLifetime
		{
			get { return m_MinLoopsLifetime; }
		}

		/// <summary>
		/// Game loops played this session before the prompt may show.
		/// </summary>
		public int MinLoopsSession
		{
			get { return m_MinLoopsSession; }
		}

		public int MaxPerSession
		{
			get { return m_MaxPerSession; }
		}

		public bool ShowToPaid
		{
			get { return m_ShowToPaid; }
		}

		public bool ShowToFree
		{
			get { return m_ShowToFree; }
		}

		public bool UseAgeGate
		{
			get { return m_UseAgeGate; }
		}
		#endregion
	}
}
