using System.IO;
using UnityEngine;
using Xunit;

public class SharingTests
{
	public SharingTests()
	{
		TestGame.Reset();
	}

	[Fact]
	public void TheEmailIsBuiltFromLocalisedStringsWithThePhotoAttachedAndHandedToTheSharingService()
	{
		LocalizationManager.Instance.ChangeLanguageTo(SystemLanguage.English);
		Texture2D photo = new Texture2D(2, 2);
		photo.SetPixel(1, 1, Color.yellow);

		SharingController.SendEmail(photo, "Share", "LunchBox.png", "SHARE_EMAIL_SUBJECT", "SHARE_EMAIL_SUBJECT",
			"SHARE_EMAIL_BODY_1", "SHARE_EMAIL_BODY_2", "SHARE_EMAIL_URL");

		EmailData email = SharingManager.Instance.LastEmail;
		Assert.Equal("My lunch box", email.Subject);
		Assert.Equal("Look at the lunch box I made! Make yours too: <a href=\"https://example.org/lunch\">the game</a>", email.Body);
		Assert.True(email.IsHtml);
		Texture2D attached = new Texture2D(1, 1);
		attached.LoadImage(File.ReadAllBytes(email.AttachmentPath));
		Assert.Equal(Color.yellow, attached.GetPixel(1, 1));
		Assert.Null(SharingManager.Instance.m_SharingResult);
	}
}
