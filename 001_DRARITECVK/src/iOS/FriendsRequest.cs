using System.Linq;
using AOT;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    /// <summary>
    /// Wraps the native _vk_requestFriends call; the results come back through the static callbacks
    /// below.
    /// </summary>
    class FriendsRequest : RequestImpl<UserInfo[]>
    {
        //instance of request object be used in static method
        static FriendsRequest _instance = null; 

        //connection between C#'s method and ObjC's method _vk_requestFriends. 
        [DllImport("__Internal", EntryPoint = "_vk_requestFriends")]
        static extern void _vk_requestFriends(StringCallback success, Callback failure);


        public FriendsRequest()
        {
            // Set before the native call because the static callbacks reach a request only through
            // _instance. A newer request replaces it, so callbacks go to the latest one.
            _instance = this;
            _vk_requestFriends(OnRequestSucceeded, OnRequestFailed);
        }

        /// <summary>
        /// Lets native code call this static method when iOS is built ahead of time.
        /// </summary>
        [MonoPInvokeCallback(typeof(StringCallback))]
        //this is called when request for friends did succeed.
        public static void OnRequestSucceeded(string json) //json is a dictionary with response
        {
            Debug.Log("[VK] Request succeeded");
            var friends = VKHelper.ParseUserInfos(json);
            if (friends != null)
            {
                Debug.Log("[VK] Friends received: " + friends.Count());
                _instance.Finish(friends.ToArray());
            }
            else
            {
                Debug.Log("[VK] Can't parse response: " + json);
                // The typed Finish runs with a null result. Because an error is given, Success
                // becomes false.
                _instance.Finish(null, new VKError { Message = "Can't get friends", Reason = "No response node found in received json" });
            }
        }

        [MonoPInvokeCallback(typeof(Callback))]
        //this is called when request for friends did fail. 
        public static void OnRequestFailed()
        {
            Debug.Log("[VK] Request failed");
            // A bool cannot bind to Finish(T, ...), so the base overload runs and Result is left
            // as it was.
            _instance.Finish(false, new VKError() { Message = "Can't get friends" });
        }
    }
}
