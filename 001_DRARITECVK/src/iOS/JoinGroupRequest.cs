/*
 * Asks the native layer to join a group, passing the numeric id as a string, and finishes with
 * that same id on success or with an error on failure.
 */
using DRARITEC.VK;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    internal class JoinGroupRequest : RequestImpl<int>
    {
        [DllImport("__Internal", EntryPoint = "_vk_joinGroup")]
        private static extern void _vk_joinGroup(string groupId, StringCallback success, Callback failure);

        private int _groupId;
        private static JoinGroupRequest _instance;

        public JoinGroupRequest(int groupId)
        {
            _groupId = groupId;
            // The static callbacks find this request only through this field, so it must be set
            // before the native call starts.
            _instance = this;
            _vk_joinGroup(groupId.ToString(), OnRequestSucceeded, OnRequestFailed);
        }

        [AOT.MonoPInvokeCallback(typeof(StringCallback))]
        public static void OnRequestSucceeded(string json)
        {
            Debug.Log("[VK] Join succeeded for group " + _instance._groupId);
            _instance.Finish(_instance._groupId);
        }

        [AOT.MonoPInvokeCallback(typeof(Callback))]
        public static void OnRequestFailed()
        {
            Debug.Log("[VK] Join failed");
            _instance.Finish(false, new VKError() { Message = "Can't join group" });
        }
    }
}
