/*
 * Completes the current-user query from the native SDK's listener callbacks. VKHelper parses the
 * success JSON into one UserInfo, which becomes the result. A null parse or an SDK-reported
 * failure ends the request with a VKError instead.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
    /// <summary>
    /// Completes with the signed-in user read from the users.get JSON the native SDK returns.
    /// </summary>
    internal class CurrentUserInfoRequest : RequestImpl<UserInfo>, IRequestListener
    {
        public CurrentUserInfoRequest() : base()
        {

        }

        void IRequestListener.RequestSucceeded(string methodName, string json)
        {
            var user = VKHelper.ParseCurrentUserInfo(json);
            if (user != null)
            {
                Debug.Log("[VK] Current user info received: " + user);
                Finish(user);
            }
            else
            {
                // A null parse gets an error of its own, and the raw JSON is logged so its
                // unexpected shape can be seen.
                Debug.Log("[VK] Can't parse response: " + json);
                Finish(null, new VKError { Message = "Can't get current user info", Reason = "No response node found in received json" });
            }
        }

        void IRequestListener.RequestFailed(string methodName, VKError error)
        {
            Debug.LogError("[VK] Current user info request failed: " + error);
            Finish(false, error);
        }
    }
}
