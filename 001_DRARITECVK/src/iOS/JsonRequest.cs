/*
 * Sends an arbitrary API method call with JSON parameters through the native layer and finishes
 * with the raw JSON response. Unlike the other requests, several can be pending at once: each gets
 * a numeric id and is kept in a static list, and the static callbacks use the id echoed back by
 * native code to find and remove it.
 */
using DRARITEC.VK;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    internal class JsonRequest : RequestImpl<string>
    {
        [DllImport("__Internal", EntryPoint = "_vk_sendRequest")]
        private static extern void _vk_sendRequest(string method, string parameters, int retryCount, int reqId, RequestCallback success, RequestCallback failure);

        private static int _requestCount;

        public JsonRequest(string method, string parameters, int retryCount)
        {
            // Ids start at 1 and increase by one per request, so the third request gets id 3.
            RequestId = ++_requestCount;
            _requests.Add(this);
            _vk_sendRequest(method, parameters, retryCount, RequestId, OnRequestSucceeded, OnRequestFailed);
        }


        private static List<JsonRequest> _requests = new List<JsonRequest>();

        public int RequestId { get; private set; }

        [AOT.MonoPInvokeCallback(typeof(RequestCallback))]
        public static void OnRequestSucceeded(int reqId, string json)
        {
            Debug.Log("[VK] Request #" + reqId + " succeeded");

            var req = GetRequestAndRemove(reqId);
            if (req == null)
                return;

            req.Finish(json);
        }

        [AOT.MonoPInvokeCallback(typeof(RequestCallback))]
        public static void OnRequestFailed(int reqId, string error)
        {
            Debug.Log("[VK] Request #" + reqId + " failed");

            var req = GetRequestAndRemove(reqId);
            if (req == null)
                return;

            req.Finish(false, new VKError() { Reason = "Request failed", Message = error });

        }

        private static JsonRequest GetRequestAndRemove(int reqId)
        {
            var req = _requests.FirstOrDefault(r => r.RequestId == reqId);
            // An id that was never issued, or was already answered, logs an error and the callback
            // does nothing.
            if (req == null)
            {
                Debug.LogError("[VK] Request #" + reqId + " not found!");
                return null;
            }

            _requests.Remove(req);

            return req;
        }
    }

}
