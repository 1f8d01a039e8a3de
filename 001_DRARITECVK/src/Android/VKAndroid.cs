/*
 * Implements IVKSdk on Android by calling static methods of a Java SDK class through JNI. Init
 * must run first: it sets up MessageQueue, loads the Java class handles that every other method
 * uses, and registers this object for token changes. Each request method creates a request object,
 * wraps it in RequestListenerProxy, passes it to Java and returns it at once; the Java callbacks
 * later finish it via MessageQueue. Login state lives in _loginRequest, which PerformLogout clears
 * so a new login can start.
 */
using UnityEngine;
using System;

namespace DRARITEC.VK.Android
{
	public class VKAndroid : ITokenChangedListener, IVKSdk
    {
        public event Action UserLoggedOut;

        /// <summary>
        /// Static handles set by Init; before Init they are null and any call on them throws.
        /// </summary>
        private static AndroidJavaClass _sdk;
        private static AndroidJavaClass _unityPlayer;
        /// <summary>
        /// The last login attempt, reused while pending or successful and reset on logout.
        /// </summary>
        private LoginRequest _loginRequest;

		public IRequest Init(int appId)
		{
            Debug.Log("[VK] Initializing VK SDK. App Id: " + appId);
            MessageQueue.Init();
			_sdk = new AndroidJavaClass("com.vk.sdk.draritec.VKSdkMain");
            _unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			// Passes the application context, not the activity, to the Java Init, along with a
			// proxy that calls back into AccessTokenChanged.
			_sdk.CallStatic("Init", GetApplicationContext(), appId, new TokenChangedListenerProxy(this));
            // Only completing requests
            return new AlwaysSuccessRequest();
		}

		public bool IsLoggedIn()
		{
			return _sdk.CallStatic<bool>("IsLoggedIn");
		}

        public VKAccessToken GetAccessToken()
        {
            // Checks the Java session first, so the Java GetAccessToken is reached from here only
            // when logged in; logged-out callers get null.
            if (!IsLoggedIn())
            {
                return null;
            }

            var obj = _sdk.CallStatic<AndroidJavaObject>("GetAccessToken");
            return new VKAccessToken
            {
                AccessToken = obj.Get<string>("accessToken"),
                UserId = obj.Get<string>("userId"),
                Expiration = obj.Get<int>("expiresIn")
            };
        }

        public IRequest<VKAccessToken> Login(int scopeFlags)
        {
            // There are three cases. A pending attempt is returned again, and a successful one is
            // returned as is. Only when there is no attempt, or the last one failed, does a new
            // Java login start with the current activity.
            if (_loginRequest != null && !_loginRequest.Finished)
            {
                Debug.LogWarning("[VK] Login already in progress");
            }
            else if (_loginRequest != null && _loginRequest.Success)
            {
                Debug.LogWarning("[VK] User already logged in");
            }
            else
            {
                Debug.Log("[VK] Starting login");
                _loginRequest = new LoginRequest();
                _sdk.CallStatic("Login", scopeFlags, new LoginListenerProxy(_loginRequest), GetActivity());
            }

            return _loginRequest;
        }

        public void Logout()
        {
            Debug.Log("[VK] Logout");
            _sdk.CallStatic("Logout");
            // Clears local state and raises UserLoggedOut right after asking Java to log out,
            // without waiting for a token-change callback.
            PerformLogout();
        }

		public IRequest<UserInfo> RequestCurrentUserInfo()
		{
			var request = new CurrentUserInfoRequest();
			_sdk.CallStatic("RequestCurrentUserInfo", new RequestListenerProxy(request));
			return request;
		}

		public IRequest<UserInfo[]> RequestFriends()
		{
			var request = new FriendsRequest();
			_sdk.CallStatic("RequestFriends", new RequestListenerProxy(request));
			return request;
		}

        public IRequest<string> InviteFriend(string userId, string inviteText)
        {
            var request = new InviteRequest(userId);
            _sdk.CallStatic("InviteFriend", userId, inviteText, new RequestListenerProxy(request));
            return request;
        }

        public IRequest<int[]> RequestGroups()
		{
			var request = new GroupsRequest();
			_sdk.CallStatic("RequestGroups", new RequestListenerProxy(request));
			return request;
		}

        public IRequest<int> JoinGroup(int groupId)
        {
            var request = new JoinGroupRequest(groupId);
            _sdk.CallStatic("JoinGroup", groupId, new RequestListenerProxy(request));
            return request;
        }

		public IRequest<string> SendRequest(string method, string parametersJson, int retryCount)
		{
			var request = new JsonRequest();
            _sdk.CallStatic("SendRequest", method, parametersJson, retryCount, new RequestListenerProxy(request));
			return request;
		}

		private static AndroidJavaObject GetActivity()
		{
            return _unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		}

		private static AndroidJavaObject GetApplicationContext()
		{
            var activity = GetActivity();
			return activity.Call<AndroidJavaObject>("getApplicationContext");
		}

        public void AccessTokenChanged(VKAccessToken token)
        {
            Debug.LogWarning("[VK] Access token changed: " + (token == null ? "null" : token.ToString()));
            if (token == null)
            {
                // This can be an account ban or another error, logging out
                PerformLogout();
            }
        }

        private void PerformLogout()
        {
            Debug.Log("[VK] Logout event");
            // Only a finished attempt is cleared. A pending one stays, so its callbacks still
            // reach the returned request and Login keeps reporting it in progress.
            if (_loginRequest != null && _loginRequest.Finished)
            {
                _loginRequest = null;
            }
            UserLoggedOut?.Invoke();
        }
    }
}
