/*
 * Completes an invite request from the Java bridge's callbacks. On success the result is the
 * invited user's id captured at construction, and the response JSON is ignored.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
    internal class InviteRequest : RequestImpl<string>, IRequestListener
    {
        private string _userId;

        public InviteRequest(string userId)
        {
            _userId = userId;
        }

        void IRequestListener.RequestSucceeded(string methodName, string json)
        {
            Debug.Log("[VK] Invite succeeded for user " + _userId);
			Finish(_userId, null);
        }

		void IRequestListener.RequestFailed(string methodName, VKError error)
		{
			Debug.LogError("[VK] Invite failed: " + error);
			// Failure passes the bridge's error on to Finish.
			Finish(false, error);
		}
    }
}
