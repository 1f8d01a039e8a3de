/*
 * Shows two friends side by side by passing the left and right entries to its two FriendSlot
 * children; a null entry hides its slot.
 */
namespace DRARITEC.Patrol.UI.FriendsInMobile
{
    using DRARITEC.VK;
    using UnityEngine;

    class FriendsRow : MonoBehaviour
    {
        [SerializeField]
        private FriendSlot _slot1;

        [SerializeField]
        private FriendSlot _slot2;

        public void Show(UserInfo left, UserInfo right, bool showInvite)
        {
            this._slot1.Show(left, showInvite);
            this._slot2.Show(right, showInvite);
        }
    }
}
