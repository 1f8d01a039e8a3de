/*
 * Shows one friend in the friends list: a name, an avatar, and either an invite button or a visit
 * button. Show fills the slot and starts an avatar download through the shared AvatarDownloader.
 * The slot listens for finished downloads only while enabled, and keeps a texture only if its URL
 * still belongs to the current friend. Inviting subscribes to the VK invite result events for one
 * reply; both result handlers, and OnDispose, remove those subscriptions again. Visiting only
 * shows an unavailable message.
 */
namespace DRARITEC.Patrol.UI.FriendsInMobile
{
    using DRARITEC.Patrol.Nature;
    using DRARITEC.Patrol.Tutorial;
    using DRARITEC.Patrol.VK;
    using DRARITEC.VK;
    using DRARITEC.Patrol.Warning;
    using global::System;
    using global::System.Collections;
    using UnityDI;
    using UnityDI.SceneObjectBinding;
    using UnityEngine;

    public class FriendSlot : SceneObject, IDependent
    {
        [Dependency]
        public AvatarDownloader Downloader { private get; set; }

        [Dependency]
        public AllertHelper AllertHelper { private get; set; }

        [Dependency]
        public IVKMediation VKMediation { private get; set; }

        [Dependency]
        public TextDB TextDB { private get; set; }

        [SerializeField]
        private UITexture _avatar;

        [SerializeField]
        private UILabel _name;

        [SerializeField]
        private UIButton _visit;
        
        [SerializeField]
        private UIButton _invite;

        private UserInfo _friendInfo;

        /// <summary>
        /// Text form of the current friend, refreshed on each Show that receives a non-null friend.
        /// </summary>
        public string FriendInfo;

        public void OnInjected()
        {
            // The slot stays hidden until Show receives a friend.
            this.gameObject.SetActive(false);
        }

        public void OnDispose()
        {
            Debug.LogWarning("FriendSlot.OnDispose: " + this._friendInfo);
            this.VKMediation.InviteSucceeded -= this.OnInviteSucceeded;
            this.VKMediation.InviteFailed -= this.OnInviteFailed;
        }

        public void OnEnable()
        {
            this.Downloader.AvatarDownloaded += this.OnAvatarDownloaded;
        }

        public void OnDisable()
        {
            this.Downloader.AvatarDownloaded -= this.OnAvatarDownloaded;
        }

        public void OnDestroy()
        {
            this.OnDispose();
        }

        public void Start()
        {
            this._invite.AddListener(this.OnInviteClicked);
            this._visit.AddListener(this.OnVisitClicked);
        }

        public void Show(UserInfo friendInfo, bool showInvite)
        {
            Debug.Log("FriendSlot.Show: " + (friendInfo != null ? friendInfo.ToString() : "null"));
            
            // For the same friend as before nothing is redrawn, so a changed showInvite is ignored
            // as well.
            if (this._friendInfo == friendInfo)
            {
                return;
            }

            this._friendInfo = friendInfo;

            if (this._friendInfo == null)
            {
                this.gameObject.SetActive(false);
                return;
            }

            this.FriendInfo = this._friendInfo.ToString();
            this._name.text = this._friendInfo.FirstName + " " + this._friendInfo.LastName;
            // The default avatar shows until OnAvatarDownloaded delivers the texture for this URL.
            this._avatar.mainTexture = this.Downloader.DefaultAvatar;
            this.Downloader.DownloadAvatar(this._friendInfo.AvatarUrl);
            this.ShowButtons(showInvite);
            this.gameObject.SetActive(true);
        }

        private void ShowButtons(bool showInvite)
        {
            this._invite.gameObject.SetActive(showInvite);
            // Exactly one of the two buttons is visible.
            this._visit.gameObject.SetActive(!showInvite);
        }

        private void OnAvatarDownloaded(string url, Texture2D texture)
        {
            // The downloader raises this for every avatar it fetches. A slot reused for another
            // friend drops results for the previous friend's URL.
            if (this._friendInfo == null || this._friendInfo.AvatarUrl != url)
            {
                return;
            }

            Debug.Log("Avatar downloaded: " + url + " for " + this._friendInfo);
            this._avatar.mainTexture = texture;
        }

        private void OnInviteClicked()
        {
            Debug.Log("Invite friend " + this._friendInfo);

            // Soft-launch builds only show the unavailable message and send nothing.
            if (BuildSettings.IsSoftlaunch)
            {
                this.AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_FUNCTIONUNAVAILABLE"));
            }
            else
            {
                // Subscribed just before sending so the reply reaches this slot. Each handler
                // unsubscribes both events, so one reply ends the listening.
                this.VKMediation.InviteSucceeded += this.OnInviteSucceeded;
                this.VKMediation.InviteFailed += this.OnInviteFailed;
                this.VKMediation.SendInvite(this._friendInfo.Id);
            }
        }

        private void OnInviteSucceeded()
        {
            this.VKMediation.InviteSucceeded -= this.OnInviteSucceeded;
            this.VKMediation.InviteFailed -= this.OnInviteFailed;
            this.AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_INVITATIONSENTSUCCESS"));
        }

        private void OnInviteFailed()
        {
            this.VKMediation.InviteSucceeded -= this.OnInviteSucceeded;
            this.VKMediation.InviteFailed -= this.OnInviteFailed;
            this.AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_INVITATIONSENTFAILURE"));
        }

        private void OnVisitClicked()
        {
            Debug.Log("Visit friend " + this._friendInfo);
            this.AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_FUNCTIONUNAVAILABLE"));
        }
    }
}
