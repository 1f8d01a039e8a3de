/*
 * Completes a join-group request from the Java bridge's callbacks. On success the result is the
 * group id given at construction, since the response JSON is not read.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
    internal class JoinGroupRequest : RequestImpl<int>, IRequestListener
    {
        private int _groupId;

		public JoinGroupRequest(int groupId)
		{
			_groupId = groupId;
		}

        void IRequestListener.RequestSucceeded(string methodName, string json)
        {
            Debug.Log("[VK] Successfully joined to group " + _groupId);
            Finish(_groupId);
        }

        void IRequestListener.RequestFailed(string methodName, VKError error)
        {
            Debug.LogError("[VK] Join failed: " + error);
            // Failure hands the bridge's VKError to Finish.
            Finish(false, error);
        }
    }
}
