/*
 * Manages the friends screen: it makes sure the user is logged into VK, switches between its
 * FriendsTab children and toggles the join and open group buttons. On enable it subscribes to the
 * VK login and group events, then either shows the first tab or starts a login. A successful login
 * refreshes the active tab, while a cancelled or failed login replays the back button's click
 * handlers. OnDisable removes every subscription made in OnEnable.
 */
namespace DRARITEC.Patrol.UI.FriendsInMobile
{
    using global::System.Collections;
    using DRARITEC.Patrol.VK;
    using DRARITEC.Patrol.Warning;
    using global::System;
    using global::System.Linq;
    using UnityDI;
    using UnityDI.SceneObjectBinding;
    using UnityEngine;

    public class FriendsView : SceneObject
    {
        [Dependency]
        public IVKMediation VKMediation { private get; set; }

        [Dependency]
        public AllertHelper Alert { private get; set; }
        
        [SerializeField]
        private UIButton _backButton;

        [SerializeField]
        private UIButton _joinGroup;

        [SerializeField]
        private UIButton _openGroup;

        [SerializeField]
        private UIButton _openVkGames;

        private FriendsTab[] _tabs;

        public void OnEnable()
        {
            // Without the includeInactive flag, Unity returns only components on active objects.
            // The list therefore holds the tabs active at this moment, and it is collected again
            // on every enable.
            this._tabs = this.GetComponentsInChildren<FriendsTab>();
            this.VKMediation.LoginSucceeded += this.OnLoginSucceeded;
            this.VKMediation.LoginCancelled += this.EmulatePressBackButton;
            this.VKMediation.LoginFailed += this.OnLoginFailed;
            this.VKMediation.PatrolGroupJoined += this.OnJoinedGroup;
            this.VKMediation.PatrolGroupFailed += this.OnJoinFailed;
            this.VKMediation.UserGroupsUpdated += this.UpdateGroupButtons;

            if (this.VKMediation.LoggedIn)
            {
                // This needs at least one collected tab. The first one is shown and the others are
                // deactivated.
                this.ShowTab(this._tabs[0]);
                this.UpdateGroupButtons();
            }
            else
            {
                this.VKMediation.StartLogin();
            }
        }

        public void OnDisable()
        {
            this.VKMediation.LoginSucceeded -= this.OnLoginSucceeded;
            this.VKMediation.LoginCancelled -= this.EmulatePressBackButton;
            this.VKMediation.LoginFailed -= this.OnLoginFailed;
            this.VKMediation.PatrolGroupJoined -= this.OnJoinedGroup;
            this.VKMediation.PatrolGroupFailed -= this.OnJoinFailed;
            this.VKMediation.UserGroupsUpdated -= this.UpdateGroupButtons;
        }

        public void ShowTab(FriendsTab tab)
        {
            // Every tab other than the chosen one is deactivated, which also detaches its wrap
            // content handler.
            foreach (var t in this._tabs.Where(t => t != tab))
            {
                t.Deactivate();
            }

            tab.Activate();
        }

        public void VisitVkGames()
        {
            this.VKMediation.VisitVkGames();
        }

        public void VisitPatrolGroup()
        {
            this.VKMediation.VisitPatrolGroup();
        }

        public void JoinPatrolGroup()
        {
            // Checked before calling VK, so pressing the button offline shows the no-internet
            // alert instead.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                this.Alert.ShowNoInternet();
                return;
            }

            this.VKMediation.JoinPatrolGroup();
        }

        /// <summary>
        /// Runs each delegate registered on the back button, so leaving the screen works the same
        /// as a real press.
        /// </summary>
        private void EmulatePressBackButton()
        {
            var list = this._backButton.onClick;

            foreach (var eventDelegate in list)
            {
                eventDelegate.Execute();
            }
        }

        private void OnLoginSucceeded()
        {
            Debug.Log("Login succeeded");
            
            var activeTab = this._tabs.Where(t => t.gameObject.activeInHierarchy).FirstOrDefault();

            if (activeTab != null)
            {
                activeTab.UpdateContent();
            }
        }

        private void OnLoginFailed()
        {
            Debug.Log("Login failed");

            // With no network, only the no-internet alert appears and the screen stays open. Other
            // failures show the VK failure alert and leave the screen.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                this.Alert.ShowNoInternet();
                return;
            }

            this.Alert.ShowJoinVkFailed();
            this.EmulatePressBackButton();
        }

        private void OnJoinedGroup()
        {
            this.Alert.ShowSuccessfullyJoinedVkGroup();
            this.UpdateGroupButtons();
        }

        private void OnJoinFailed()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                this.Alert.ShowNoInternet();
                return;
            }

            this.Alert.ShowJoinVkGroupFailed();
        }

        private void UpdateGroupButtons()
        {
            if (this.VKMediation.JoinedPatrolGroup)
            {
                this._openGroup.gameObject.SetActive(true);
                this._joinGroup.gameObject.SetActive(false);
            }
            else
            {
                this._openGroup.gameObject.SetActive(false);
                this._joinGroup.gameObject.SetActive(true);
            }
        }
    }
}
