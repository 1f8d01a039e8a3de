/*
 * Sends a friend invitation through the native layer and finishes with the friend's id on success
 * or with an error on failure.
 */
using DRARITEC.VK;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    internal class InviteRequest : RequestImpl<string>
    {
        [DllImport("__Internal", EntryPoint = "_vk_inviteFriend")]
        private static extern void _vk_inviteFriend(string friendId, string text, StringCallback success, Callback failure);

        private string _friendId;
        private static InviteRequest _instance;

        public InviteRequest(string friendId, string text)
        {
            _friendId = friendId;
            // The callbacks are static, so they reach the request only through this field, which
            // always holds the most recently constructed invite.
            _instance = this;
            _vk_inviteFriend(friendId, text, OnRequestSucceeded, OnRequestFailed);
        }

        [AOT.MonoPInvokeCallback(typeof(StringCallback))]
        public static void OnRequestSucceeded(string json)
        {
            Debug.Log("[VK] Invite succeeded for user " + _instance._friendId);
            // The native JSON payload is ignored; the result is the id that was passed in.
            _instance.Finish(_instance._friendId);

        }
        [AOT.MonoPInvokeCallback(typeof(Callback))]
        public static void OnRequestFailed()
        {
            Debug.Log("[VK] Invite failed");
            _instance.Finish(false, new VKError() { Message = "Can't invite friend" });
        }
    }
}
