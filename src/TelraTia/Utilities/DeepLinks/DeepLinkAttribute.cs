using System;

namespace TelraTia.Utilities.DeepLinks
{
/// <summary>
/// DeepLink attribute
/// <notes>
/// We place this on each DeepLink handler to define which URL
/// to use for handling this handling.  Placed on class level.
/// </notes>
/// </summary>
	public class DeepLinkAttribute : Attribute
	{
		private readonly Uri m_Uri;
		private readonly bool m_GetFullParameters;

		public DeepLinkAttribute(string deepLink)
		{
			m_Uri = new Uri(deepLink);
		}

		public DeepLinkAttribute(string deepLink, bool overrideHandlers)
		{
			m_Uri = new Uri(deepLink);
			m_GetFullParameters = overrideHandlers;
		}

		public Uri Uri { get { return m_Uri; } }

		public bool OverrideHandlers { get { return m_GetFullParameters; } }
	}
}
