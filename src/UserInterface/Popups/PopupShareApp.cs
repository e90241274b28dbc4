/*
 * Popup offering to share the game by Facebook, Twitter or email, or to cancel. Each share button
 * hides the popup first. It then passes the game site URL, localised texts, the logo URL, the
 * medium and the share-game action to the social API.
 */
using UnityEngine;

using Tortavel.Kubiko.API;
using Tortavel.Kubiko.Localisation;
using Tortavel.Kubiko.Settings;

namespace Tortavel.Kubiko.UserInterface.Popups
{
	public class PopupShareApp : Popup
	{
		public override float Show ()
		{
			// Only forwards to the base Show.
			return base.Show ();
		}
		
		/// <summary>
		/// Android back behaves like Cancel and just hides the popup.
		/// </summary>
		public override bool HandleAndroidBackButton ()
		{
			OnCancelButtonClick();
			return true;
		}
		
		public void OnFacebookButtonClick()
		{
			Hide();
			
			// Facebook gets the localised subject, a fixed title string and the localised message.
			APIManager.Instance.Social.Share(GlobalSettings.Instance.GameSiteURL,
			                                 LocalisationManager.Instance.Get("POPUP_SHARE_GAME_SUBJECT", LocalisationPages.Popups),
			                                 "Puzzle game",
			                                 LocalisationManager.Instance.Get("POPUP_SHARE_GAME_MESSAGE", LocalisationPages.Popups),
			                                 GlobalSettings.Instance.LogoURL,	
			                                 SocialMedia.Facebook, SocialAction.ShareGame);
		}
		
		public void OnTwitterButtonClick()
		{
			Hide();
			
			// Twitter gets no subject or title, only the message along with the URL and the logo.
			APIManager.Instance.Social.Share(GlobalSettings.Instance.GameSiteURL,
			                                 null, null,
			                                 LocalisationManager.Instance.Get("POPUP_SHARE_GAME_MESSAGE", LocalisationPages.Popups),
			                                 GlobalSettings.Instance.LogoURL,	
			                                 SocialMedia.Twitter, SocialAction.ShareGame);
		}
		
		public void OnEmailButtonClick()
		{
			Hide();
			
			// The email body is HTML: the localised message, followed by a link to the game site
			// and an image tag that points at the logo URL.
			APIManager.Instance.Social.Share(GlobalSettings.Instance.GameSiteURL,
			                                 LocalisationManager.Instance.Get("POPUP_SHARE_GAME_SUBJECT", LocalisationPages.Popups), null,
			                                 LocalisationManager.Instance.Get("POPUP_SHARE_GAME_MESSAGE", LocalisationPages.Popups)+"<br><br><a href=\"" + GlobalSettings.Instance.GameSiteURL + "\">" + GlobalSettings.Instance.GameSiteURL + "</a><br><br><img src=\"" + GlobalSettings.Instance.LogoURL + "\" />",
			                                 GlobalSettings.Instance.LogoURL,	
			                                 SocialMedia.Email, SocialAction.ShareGame);
		}
		
		public void OnCancelButtonClick()
		{
			Hide();
		}
	}
}
