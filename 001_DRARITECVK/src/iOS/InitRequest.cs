/*
 * Starts native VK initialization and resolves the request when the native layer invokes one of
 * two static callbacks, which reach the pending request through a shared static field.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    internal class InitRequest : RequestImpl
    {
        [DllImport("__Internal", EntryPoint = "_vk_init")]
        private static extern void _vk_init(string appId, int scope, Callback success, Callback failure);

        private static InitRequest _instance;

        public InitRequest(int appId, int scope)
        {
            // Set before the native call so that a callback fired during that call still finds
            // this request.
            _instance = this;
            _vk_init(appId.ToString(), scope, OnInitSucceeded, OnInitFailed);
        }

        [AOT.MonoPInvokeCallback(typeof(Callback))]
        private static void OnInitSucceeded()
        {
            Debug.Log("[VK] Init succeeded");
            _instance.Finish(true);
        }

        [AOT.MonoPInvokeCallback(typeof(Callback))]
        private static void OnInitFailed()
        {
            Debug.Log("[VK] Init failed");
            _instance.Finish(false, new VKError() { Message = "Init failed" });
        }
    }
}
