using System.Linq;
using AOT;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    /// <summary>
    /// Wraps _vk_requestGroups; its result is an array of group ids.
    /// </summary>
    class GroupsRequest : RequestImpl<int[]>
    {
        //instance of request object be used in static method
        static GroupsRequest _instance = null;

        //connection between C#'s method and ObjC's method _vk_requestGroups. 
        [DllImport("__Internal", EntryPoint = "_vk_requestGroups")]
        static extern void _vk_requestGroups(StringCallback success, Callback failure);


        public GroupsRequest()
        {
            // The static callbacks find this request only through _instance, so it is set before
            // the native call. Only the most recent request receives results.
            _instance = this;
            _vk_requestGroups(OnRequestSucceeded, OnRequestFailed);
        }

        /// <summary>
        /// The attribute lets the native side call back into this static method under AOT.
        /// </summary>
        [MonoPInvokeCallback(typeof(StringCallback))]
        //this is called when request for groups did succeed.
        public static void OnRequestSucceeded(string json) //json is a dictionary with response
        {
            Debug.Log("[VK] Request succeeded");
            var groups = VKHelper.ParseGroups(json);
            if (groups != null)
            {
                Debug.Log("[VK] Groups received: " + groups.Count());
                _instance.Finish(groups.ToArray());
            }
            else
            {
                Debug.Log("[VK] Can't parse response: " + json);
                // The null result goes to the typed Finish; the error makes Success false.
                _instance.Finish(null, new VKError { Message = "Can't get user groups", Reason = "No response node found in received json" });
            }
        }

        [MonoPInvokeCallback(typeof(Callback))]
        //this is called when request for groups did fail. 
        public static void OnRequestFailed()
        {
            Debug.Log("[VK] Request failed");
            // false selects the base Finish(bool, ...), so no Result is stored.
            _instance.Finish(false, new VKError() { Message = "Can't get groups" });
        }
    }
}
