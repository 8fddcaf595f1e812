// Stand-in for the sharing plug-in: there is no mail account or photo library on this machine. It keeps the last
// e-mail it was handed and reports each one sent to no one (FAILED) through m_SharingResult.
using System;
using UnityEngine;

/// <summary>
/// Sends e-mails and saves pictures through the device.
/// </summary>
public class SharingManager
{
	public enum eSharingResult
	{
		OK,
		FAILED
	}

	public enum eSharingDescription
	{
		NONE,
		CANCELLED
	}

	/// <summary>
	/// The outcome of one request.
	/// </summary>
	public struct sSharingDelegate
	{
		public eSharingResult result;
		public eSharingDescription description;
	}

	private static SharingManager m_Instance;

	/// <summary>
	/// Raised with the outcome of each request.
	/// </summary>
	public Action<sSharingDelegate> m_SharingResult;

	public static SharingManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new SharingManager();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The last e-mail handed over.
	/// </summary>
	public EmailData LastEmail { get; private set; }

	public void SendEmail(EmailData emailData)
	{
		LastEmail = emailData;
		Report("e-mail '" + emailData.Subject + "'");
	}

	public void SaveImageToLibrary(Texture2D image, string name)
	{
		Report("picture '" + name + "'");
	}

	private void Report(string what)
	{
		Debug.Log("SharingManager (stand-in): " + what + " sent to no one");
		if (m_SharingResult != null)
		{
			m_SharingResult(new sSharingDelegate { result = eSharingResult.FAILED, description = eSharingDescription.NONE });
		}
	}
}
