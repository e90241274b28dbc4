namespace Tortavel.Kubiko.Settings
{
	/// <summary>
	/// The store a build is made for; GlobalSettings sets up its links and APIs from it.
	/// </summary>
	public enum BuildType
	{
		GooglePlay,
		iOSAppStoreFree,
		Generic
	}

	/// <summary>
	/// How a contact link is opened: in the mail composer or in the browser.
	/// </summary>
	public enum ContactLinkType
	{
		Email,
		Web
	}

	/// <summary>
	/// A mail address or web address with the way to open it.
	/// </summary>
	public struct ContactLink
	{
		public ContactLinkType type;
		public string link;
	}

	/// <summary>
	/// What sharing pays: the currency (None pays nothing) and the amount.
	/// </summary>
	public struct SharingReward
	{
		public Tortavel.Kubiko.API.SocialSharingReward Currency;
		public int Amount;
	}

	/// <summary>
	/// Keys and names the APIs are set up with.
	/// </summary>
	public class APISettings
	{
		private string _iCloudFilename;
		private string _twitterKey;
		private string _twitterSecret;

		public void SetiCloudFilename(string filename)
		{
			_iCloudFilename = filename;
		}

		public void SetTwitter(string key, string secret)
		{
			_twitterKey = key;
			_twitterSecret = secret;
		}
	}
}
