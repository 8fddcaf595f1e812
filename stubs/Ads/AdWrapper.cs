// Stand-in for the ad network wrappers: no ad network is linked in, so no ad is ever ready; each call leaves a
// log line.
using UnityEngine;

namespace TelraTia.Advertisement
{
	/// <summary>
	/// One ad network's wrapper, held once.
	/// </summary>
	public class AdWrapper<T> where T : AdWrapper<T>, new()
	{
		private static T m_Instance;

		public static T Instance
		{
			get
			{
				if (m_Instance == null)
				{
					m_Instance = new T();
				}
				return m_Instance;
			}
		}

		/// <summary>
		/// Starts the network's SDK: here there is none, so no ad will ever be ready.
		/// </summary>
		public void Initialize()
		{
			Debug.Log(typeof(T).Name + " (stand-in): no ad network, no ad will be ready");
		}
	}
}
