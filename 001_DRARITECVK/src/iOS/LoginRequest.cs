/*
 * Runs native authorization and finishes with the token read through the helper, or with an error.
 * It also listens for the app resuming: if that happens before either callback has finished the
 * request, the login counts as cancelled.
 */
using UnityEngine;
using System.Runtime.InteropServices;

namespace DRARITEC.VK.iOS
{
    internal class LoginRequest : RequestImpl<VKAccessToken>
    {
        [DllImport("__Internal", EntryPoint = "_vk_authorize")]
        private static extern void _vk_authorize(int scope, Callback success, Callback failure);

        private static LoginRequest _instance;

        public LoginRequest(int scope)
        {
            _instance = this;
            MessageQueue.AppResumed += OnAppResumed;
            _vk_authorize(scope, OnLoginSucceeded, OnLoginFailed);
        }

        private void OnAppResumed()
        {
            // Unsubscribes on the first resume so this handler runs at most once.
            MessageQueue.AppResumed -= OnAppResumed;
            if (!Finished)
                Finish(false, new VKError(){Message = "Login cancelled"});
        }

        [AOT.MonoPInvokeCallback(typeof(Callback))]
        public static void OnLoginSucceeded()
        {
            // Each callback detaches the resume handler so a later resume cannot touch the
            // finished request.
            MessageQueue.AppResumed -= _instance.OnAppResumed;
            Debug.Log("[VK] Login succeeded");
            _instance.Finish(IosHelper.GetAccessToken());
        }

        [AOT.MonoPInvokeCallback(typeof(Callback))]
        public static void OnLoginFailed()
        {
            MessageQueue.AppResumed -= _instance.OnAppResumed;
            Debug.Log("[VK] Login failed");
            _instance.Finish(false, new VKError() { Message = "Login failed"});
        }
    }
}
