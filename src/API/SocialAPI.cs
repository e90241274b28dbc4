namespace Tortavel.Kubiko.API
{
	/// <summary>
	/// Sharing. Each medium goes through its own API and only when that API was chosen; mail opens
	/// the mail composer.
	/// </summary>
	public class SocialAPI : APIGroup
	{
		public SocialAPI() : base(APIs.Email)
		{
		}

		/// <summary>
		/// Shares the game. The message of a mail is HTML.
		/// </summary>
		public void Share(string url, string subject, string caption, string message, string imageURL, SocialMedia media, SocialAction action)
		{
			if (media == SocialMedia.Email && Uses(APIs.Email))
				EtceteraAndroid.showEmailComposer(string.Empty, subject, message, true);
		}

		/// <summary>
		/// Posts the text with the image saved at imagePath; a mail carries it as an attachment.
		/// </summary>
		public void PostTextAndImage(string subject, string text, string imagePath, byte[] image, string url, SocialMedia media, SocialAction action)
		{
			if (media == SocialMedia.Email && Uses(APIs.Email))
				EtceteraAndroid.showEmailComposer(string.Empty, subject, text, false, imagePath);
		}
	}
}
