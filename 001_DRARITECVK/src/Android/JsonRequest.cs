/*
 * Completes a generic API call from the Java bridge's callbacks, returning the raw response JSON
 * unparsed so the caller can decode it.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
    internal class JsonRequest : RequestImpl<string>, IRequestListener
    {
        public JsonRequest() : base()
        {

        }

        void IRequestListener.RequestSucceeded(string methodName, string json)
        {
            Debug.Log("[VK] Request succeeded: " + json);
            Finish(json);
        }

        void IRequestListener.RequestFailed(string methodName, VKError error)
        {
            Debug.LogError("[VK] Request failed: " + error);
            Finish(false, error);
        }
    }
}
