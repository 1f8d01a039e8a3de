/*
 * Drives the options panel of the in-game phone: the sound and music toggles, restoring purchases,
 * a login area fed by VKMediation, and going back through the parent MobileTab. While the panel is
 * enabled it listens to VKMediation and to AvatarDownloader, so the login widgets redraw whenever
 * the user logs in or out or an avatar arrives. Purchase restoring shows the loader until
 * InAppPurchases reports a result, and then a localized alert.
 */
using DRARITEC.Audio;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.UI.Loader;
using DRARITEC.Patrol.VK;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace Assets.Scripts.UI.Mobile
{
	public class MobileOptions : SceneObject
	{
		[SerializeField]
		private UIButton _restorePurchaseButton;
		[SerializeField]
		private UIButton _loginButton;
		[SerializeField]
		private UIButton _logoutButton;
		[SerializeField]
		private UILabel _joinLabel;
		[SerializeField]
		private UILabel _nameLabel;
		[SerializeField]
		private UITexture _avatar;

		[SerializeField]
		private UIButton _switchSoundButton;
		[SerializeField]
		private UIButton _switchMusicButton;

		[Dependency]
		public MusicController MusicController { private get; set; }
		[Dependency]
		public IInAppPurchases InAppPurchases { private get; set; }
		[Dependency]
		public LoaderMediator Loader { private get; set; }
		[Dependency]
		public AllertHelper Alert { private get; set; }
		[Dependency]
		public IVKMediation VKMediation { private get; set; }
		[Dependency]
		public AvatarDownloader Downloader { private get; set; }

		public void Start()
		{
			// The restore button is hidden as soon as the panel starts, whatever its state in the
			// scene.
			_restorePurchaseButton.gameObject.SetActive(false);
			// Handlers are added in code here and removed with Clear in OnDestroy, which also
			// drops any other delegates on these two buttons.
			_switchSoundButton.onClick.Add(new EventDelegate(OnSwitchSoundButtonClick));
			_switchMusicButton.onClick.Add(new EventDelegate(OnSwitchMusicButtonClick));
		}

		void OnDestroy()
		{
			_switchSoundButton.onClick.Clear();
			_switchMusicButton.onClick.Clear();
		}

		void OnEnable()
		{
			// Widgets are refreshed before subscribing, so a login change that happened while the
			// panel was disabled shows at once.
			UpdateWidgets();
			Downloader.AvatarDownloaded += OnAvatarDownloaded;
			VKMediation.LoginFailed += OnLoginFailed;
			VKMediation.CurrentUserReceived += UpdateWidgets;
			VKMediation.UserLoggedOut += UpdateWidgets;
		}

		void OnDisable()
		{
			// Removes the same four handlers that OnEnable adds, so a hidden panel ignores login
			// and avatar events.
			Downloader.AvatarDownloaded -= OnAvatarDownloaded;
			VKMediation.LoginFailed -= OnLoginFailed;
			VKMediation.CurrentUserReceived -= UpdateWidgets;
			VKMediation.UserLoggedOut -= UpdateWidgets;
		}

		public void OnPrivacyPolClick()
		{
			Application.OpenURL("http://studio.example/ru/privacy");
		}

		public void SendEmail()
		{
			Application.OpenURL("mailto:support@studio.example");
		}

		private void OnSwitchSoundButtonClick()
		{
			MusicController.SwitchSoundsEnabled();
		}

		private void OnSwitchMusicButtonClick()
		{
			MusicController.SwitchMusicEnabled();
		}

		public void RestorePurchases()
		{
			// The handler is attached before the restore starts, so a result raised during the
			// call itself is still caught.
			Loader.Show();
			InAppPurchases.RestoreFinished += OnRestoreFinished;
			InAppPurchases.RestorePurchases();
		}

        public void OnBackClick()
        {
            // Back works only when this panel sits directly under a MobileTab; otherwise the click
            // does nothing.
            var tab = transform.parent.GetComponent<MobileTab>();
            if (tab != null)
            {
                tab.ClickBackPanel();
            }
        }

        public void Login()
		{
			VKMediation.StartLogin();
		}

		public void Logout()
		{
			VKMediation.Logout();
		}

		private void OnLoginFailed()
		{
			// A failed login shows the no-internet alert when the device has no network, and the
			// generic join-failed alert otherwise.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				Alert.ShowNoInternet();
			}
			else
			{
				Alert.ShowJoinVkFailed();
			}
		}

		/// <summary>
		/// Switches two widget groups as exact opposites: logout button, name and avatar when
		/// logged in, and login button and join label when logged out. CurrentUserReceived and
		/// UserLoggedOut also call it.
		/// </summary>
		private void UpdateWidgets()
		{
			if (VKMediation.LoggedIn)
			{
				_loginButton.gameObject.SetActive(false);
				_joinLabel.gameObject.SetActive(false);
				_logoutButton.gameObject.SetActive(true);
				_nameLabel.gameObject.SetActive(true);
				_avatar.gameObject.SetActive(true);

				var playerInfo = VKMediation.GetCurrentUser();
				Debug.Log("[Options] Current user: " + playerInfo);
				// When GetCurrentUser returns null, the name and avatar keep their old values
				// until a later CurrentUserReceived runs this method again.
				if (playerInfo != null)
				{
					_nameLabel.text = playerInfo.FirstName + " " + playerInfo.LastName;
					// The texture arrives later through AvatarDownloaded and is applied in
					// OnAvatarDownloaded.
					Downloader.DownloadAvatar(playerInfo.AvatarUrl);
				}
			}
			else
			{
				_loginButton.gameObject.SetActive(true);
				_joinLabel.gameObject.SetActive(true);
				_logoutButton.gameObject.SetActive(false);
				_nameLabel.gameObject.SetActive(false);
				_avatar.gameObject.SetActive(false);
			}
		}

		private void OnAvatarDownloaded(string url, Texture2D texture)
		{
			var playerInfo = VKMediation.GetCurrentUser();
			// The URL check drops a download that belongs to a user who is no longer current, for
			// example after logging out and in as someone else.
			if (playerInfo != null && playerInfo.AvatarUrl == url)
			{
				_avatar.mainTexture = texture;
			}
		}

		private void OnRestoreFinished(bool success)
		{
			// The loader is hidden on both outcomes, before either alert is shown.
			Loader.Hide();
			if (success)
			{
				Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_GOODSRESTORATIONSUCCESS"));
			}
			else
			{
				Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_GOODSRESTORATIONFAILURE"));
			}
		}
	}
}
