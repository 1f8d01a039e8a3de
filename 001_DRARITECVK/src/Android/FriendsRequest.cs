/*
 * Completes a friends query from the native SDK's listener callbacks. VKHelper parses the success
 * JSON into user infos, which are copied into an array and passed to Finish. A null parse or an
 * SDK-reported failure ends the request with a VKError instead.
 */
using System.Linq;
using UnityEngine;

namespace DRARITEC.VK.Android
{
    /// <summary>
    /// Completes with the friends listed under "response.items" in the native SDK's JSON.
    /// </summary>
    internal class FriendsRequest : RequestImpl<UserInfo[]>, IRequestListener
    {
        public FriendsRequest() : base()
        {

        }

        void IRequestListener.RequestSucceeded(string methodName, string json)
        {
            var friends = VKHelper.ParseUserInfos(json);
            // Only null counts as a parse failure, so an empty friend list still succeeds with a
            // zero-length array.
            if (friends != null)
            {
                var result = friends.ToArray();
                Debug.Log("[VK] Friends received: " + result.Length);
                Finish(result);
            }
            else
            {
                Debug.Log("[VK] Can't parse response: " + json);
                Finish(null, new VKError { Message = "Can't get friends", Reason = "No response node found in received json" });
            }
        }

        void IRequestListener.RequestFailed(string methodName, VKError error)
        {
            Debug.LogError("[VK] Friends request failed: " + error);
            Finish(false, error);
        }
    }
}
