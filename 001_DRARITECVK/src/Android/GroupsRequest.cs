/*
 * Completes a groups query from the native SDK's listener callbacks. VKHelper parses the success
 * JSON into group ids, which are copied into an array and passed to Finish. A null parse or an
 * SDK-reported failure ends the request with a VKError instead.
 */
using System.Linq;
using UnityEngine;

namespace DRARITEC.VK.Android
{
    /// <summary>
    /// Completes with the group ids listed under "response.items" in the native SDK's JSON.
    /// </summary>
    internal class GroupsRequest : RequestImpl<int[]>, IRequestListener
    {
        public GroupsRequest() : base()
        {

        }

        void IRequestListener.RequestSucceeded(string methodName, string json)
        {
            var groups = VKHelper.ParseGroups(json);
            // Only null counts as a parse failure, so a user in no groups still succeeds with a
            // zero-length array.
            if (groups != null)
            {
                var result = groups.ToArray();
                Debug.Log("[VK] Groups received: " + result.Length);
                Finish(result);
            }
            else
            {
                Debug.Log("[VK] Can't parse response: " + json);
                Finish(null, new VKError { Message = "Can't get user groups", Reason = "No response node found in received json" });
            }
        }

        void IRequestListener.RequestFailed(string methodName, VKError error)
        {
            Debug.LogError("[VK] Groups request failed: " + error);
            Finish(false, error);
        }
    }
}
