/*
 * Lists the VK friends from IVKMediation in rows of two inside a recycling wrap content.
 * UpdateContent runs on enable and whenever friends arrive. With no list yet, it shows the loader
 * and, if the user is logged in, asks for friends. With a list, it sizes the wrap content and
 * resets it, after which OnInitializeItem fills each recycled row.
 */
namespace DRARITEC.Patrol.UI.FriendsInMobile
{
    using global::System.Collections;
    using global::System.Collections.Generic;
    using DRARITEC.Patrol.VK;
    using DRARITEC.VK;
    using global::System.Linq;
    using UnityDI;
    using UnityDI.SceneObjectBinding;
    using UnityEngine;

    public class FriendsTab : SceneObject
    {
        [Dependency]
        public IVKMediation VKMediation { private get; set; }

        [SerializeField]
        private FriendsWrapContent _wrapContent;

        [SerializeField]
        private bool _showInvite;

        [SerializeField]
        private GameObject _loader;

        private List<UserInfo> _friends;

        public virtual void Activate()
        {
            this.gameObject.SetActive(true);
        }

        public virtual void Deactivate()
        {
            this.gameObject.SetActive(false);
            this._wrapContent.onInitializeItem -= this.OnInitializeItem;
        }
        
        public void OnEnable()
        {
            this.VKMediation.FriendsReceived += this.UpdateContent;
            this.UpdateContent();
        }

        public void OnDisable()
        {
            this.VKMediation.FriendsReceived -= this.UpdateContent;
        }

        public void UpdateContent()
        {
            var friendsToInvite = this.VKMediation.GetFriendsToInvite();

            if (friendsToInvite == null)
            {
                this._loader.SetActive(true);
                this._wrapContent.gameObject.SetActive(false);

                if (this.VKMediation.LoggedIn)
                {
                    this.VKMediation.RequestFriends();
                }

                return;
            }

            this._friends = friendsToInvite.ToList();
            // Rounds up: 5 friends give 3 rows.
            int rowCount = (this._friends.Count + 1) / 2;
            Debug.Log("Row count: " + rowCount);
            // Real indices run from 0 down to minus the last row, for example -2 to 0 for 3 rows.
            // This matches the negative realIndex handled in OnInitializeItem.
            this._wrapContent.minIndex = (-rowCount) + 1;
            this._wrapContent.maxIndex = 0;
            this._wrapContent.onInitializeItem += this.OnInitializeItem;
            this._wrapContent.gameObject.SetActive(true);
            this._loader.SetActive(false);
            this._wrapContent.Reset();
        }

        private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex)
        {
            // Row -2 maps to friends 4 and 5. With 5 friends, index 5 is past the end, so the
            // right slot gets null and hides.
            int rowIndex = -realIndex * 2;
            UserInfo obj1 = null;
            UserInfo obj2 = null;

            if (rowIndex < this._friends.Count)
            {
                obj1 = this._friends[rowIndex];
            }

            if (rowIndex + 1 < this._friends.Count)
            {
                obj2 = this._friends[rowIndex + 1];
            }

            Debug.Log("Show friends: (wrap index: " + wrapIndex + ", real index: " + -realIndex + ")");
            Debug.Log("#" + rowIndex + " " + obj1);
            Debug.Log("#" + (rowIndex + 1) + " " + obj2);
            var row = go.GetComponent<FriendsRow>();
            row.Show(obj1, obj2, this._showInvite);
        }
    }
}
