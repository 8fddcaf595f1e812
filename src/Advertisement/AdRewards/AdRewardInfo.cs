// Information that is passed from Ad providers that contains
// the details of the rewards.
namespace Advertisement.AdRewards
{
	/// <summary>
	/// The one-argument constructor sets only Amount, leaving CurrencyType and AdvertisementID
	/// null.
	/// </summary>
	public class AdRewardInfo
	{
		public enum eRewardResult
		{
			REWARD_SUCCESS,
			REWARD_FAILED,
		}

		public const string REWARD_FLOW_KEY		 = "Reward";
		public const string REWARD_STATUS_KEY	 = "RewardStatus";
		public const string REWARD_INFO			 = "AdRewardInfo";

		public const float  DEFAULT_REWARD_VALUE = 0.0f;

		private string m_CurrencyType;
		private float  m_Amount;
		private string 	m_AdvertisementID;

		public AdRewardInfo( float amount ) 
		{
			m_Amount = amount;
		}

		/// <summary>
		/// Amount is a float, so fractional rewards pass through without rounding.
		/// </summary>
		public AdRewardInfo( string currencyType, float amount, string advertisementID )
		{
			m_CurrencyType = currencyType;
			m_Amount	   = amount;
			m_AdvertisementID = advertisementID;
		}

		public string CurrencyType{ get{ return m_CurrencyType; } }
		public float  Amount{ get{ return m_Amount; } }
		public string AdvertisementID { get{ return m_AdvertisementID; } }


	}
}
