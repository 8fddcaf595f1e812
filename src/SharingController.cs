/*
 * Shares a photo by e-mail or saves it to the device photo library through SharingManager, using
 * localized text. Each action subscribes its handler to m_SharingResult just before the request,
 * and the handler removes itself on the first result, so one subscription serves one request.
 */
using System.IO;
using System.Text;
using UnityEngine;

public class SharingController
{
    private const string IMAGE_NAME = "/StrawberryEmailBanner.png";

    public static void SendEmail(Texture2D photo, string emailAttachmentPath, string emailAttachmentName,
        string localizedKeyAttachmentName, string localizedKeyEmailSubject, string localizedKeyBodyPart1,
        string localizedKeyBodyPart2, string localizedKeyEmailUrl)
    {
        // A null photo sends nothing and subscribes nothing.
        if (photo != null)
        {
            // The PNG is written under the temporary cache path first, and the attachment path
            // points at that file.
            string directory = Path.Combine(Application.temporaryCachePath, emailAttachmentPath);
            ImageManager.SaveTextureToDisk(directory, emailAttachmentName, photo);
            var emailData = new EmailData();
            emailData.AttachmentPath = Path.Combine(directory, emailAttachmentName);
            emailData.AttachmentName = LocalizationManager.Instance.GetLocalizedString(localizedKeyAttachmentName);
            emailData.AttachmentMimeType = "image/png";
            emailData.Subject = LocalizationManager.Instance.GetLocalizedString(localizedKeyEmailSubject);
            emailData.Body = GetEmailBody(localizedKeyBodyPart1, localizedKeyBodyPart2, localizedKeyEmailUrl);
            // The body is sent as HTML.
            emailData.IsHtml = true;
            SharingManager.Instance.m_SharingResult += OnEmailSent;
            SharingManager.Instance.SendEmail(emailData);
        }
    }

    public static void AddToPhotoLibrary(Texture2D photo, string localizedKeyAttachmentName)
    {
        SharingManager.Instance.m_SharingResult += OnPictureSaved;
        SharingManager.Instance.SaveImageToLibrary(photo,
            LocalizationManager.Instance.GetLocalizedString(localizedKeyAttachmentName));
    }

    public static void OnEmailSent(SharingManager.sSharingDelegate result)
    {
        SharingManager.Instance.m_SharingResult -= OnEmailSent;
    }

    public static void OnPictureSaved(SharingManager.sSharingDelegate result)
    {
        SharingManager.Instance.m_SharingResult -= OnPictureSaved;
        // The cancelled FAILED case must come before the plain FAILED case, so a user cancel
        // closes silently while other failures show the restriction message.
        switch (result.result)
        {
            case SharingManager.eSharingResult.OK:
                GenericFunctions.ShowMessageBox("PHOTO_CONFIRMATION_TITLE", string.Empty);
                break;
            case SharingManager.eSharingResult.FAILED when result.description ==
                                                           SharingManager.eSharingDescription.CANCELLED:
                break;
            case SharingManager.eSharingResult.FAILED:
                GenericFunctions.ShowMessageBox("PHOTOS_RESTRICTION_TEXT", string.Empty);
                break;
        }
    }

    /// <summary>
    /// Joins the three localized strings with single spaces; e.g. "Hi", "see" and a link text give
    /// "Hi see" followed by a space and the link text.
    /// </summary>
    private static string GetEmailBody(string localizedKeyBodyPart1, string localizedKeyBodyPart2,
        string localizedEmailUrl)
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append(LocalizationManager.Instance.GetLocalizedString(localizedKeyBodyPart1));
        stringBuilder.Append(" ");
        stringBuilder.Append(LocalizationManager.Instance.GetLocalizedString(localizedKeyBodyPart2));
        stringBuilder.Append(" ");
        stringBuilder.Append(LocalizationManager.Instance.GetLocalizedString(localizedEmailUrl));
        return stringBuilder.ToString();
    }
}
