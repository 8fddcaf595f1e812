// Part of the sharing plug-in stand-in: the e-mail that the device's mail composer is given.

/// <summary>
/// An e-mail to send: subject, body and one attachment.
/// </summary>
public class EmailData
{
	public string AttachmentPath;
	public string AttachmentName;
	public string AttachmentMimeType;
	public string Subject;
	public string Body;
	public bool IsHtml;
}
