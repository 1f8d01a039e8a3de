/*
 * Implements the SDK interface for iOS by forwarding to native functions and wrapping asynchronous
 * operations in request objects. Init and Login each keep one request, so repeated calls return
 * the request that is already running or has already succeeded instead of starting another. Logout
 * clears a finished login so the next Login starts fresh. The scope from the last Login call is
 * saved and reused by later Init calls.
 */
using DRARITEC.VK;
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace DRARITEC.VK.iOS
{
    public class VKIos : IVKSdk
    {
        [DllImport("__Internal", EntryPoint = "_vk_isAuthorized")]
        private static extern bool _vk_isAuthorized();

        [DllImport("__Internal", EntryPoint = "_vk_logout")]
        private static extern bool _vk_logout();

        [DllImport("__Internal", EntryPoint = "_vk_getUserId")]
        private static extern string _vk_getUserId();

        [DllImport("__Internal", EntryPoint = "_vk_getAccessToken")]
        private static extern string _vk_getAccessToken();

        [DllImport("__Internal", EntryPoint = "_vk_getTokenExpiration")]
        private static extern long _vk_getTokenExpiration();

        private InitRequest _initRequest;
        private LoginRequest _loginRequest;

        public event Action UserLoggedOut;

        public IRequest Init(int appId)
        {
            MessageQueue.Init();

            // The default scope of 1 applies only until some Login call has stored VK_SCOPE.
            var scope = 1;

            if (PlayerPrefs.HasKey("VK_SCOPE"))
            {
                scope = PlayerPrefs.GetInt("VK_SCOPE");
            }

            // A new init starts only when there is none yet or the previous one finished without
            // success; otherwise the existing request is returned.
            if (_initRequest != null && !_initRequest.Finished)
            {
                Debug.LogWarning("[VK] VK init already in progress");
            }
            else if (_initRequest != null && _initRequest.Success)
            {
                Debug.LogWarning("[VK] VK already inited");
            }
            else
            {
                Debug.Log("[VK] Starting init");
                _initRequest = new InitRequest(appId, scope);
            }

            return _initRequest;
        }

        public bool IsLoggedIn()
        {
            return _vk_isAuthorized();
        }

        public VKAccessToken GetAccessToken()
        {
            // Returns null rather than an empty token when the native side reports no
            // authorization.
            if (!IsLoggedIn())
                return null;

            var vkToken = new VKAccessToken
            {
                AccessToken = _vk_getAccessToken(),
                UserId = _vk_getUserId(),
                Expiration = (int)_vk_getTokenExpiration()
            };

            return vkToken;
        }

        public IRequest<VKAccessToken> Login(int scope)
        {
            // The scope is saved even when this call ends up returning an existing login request.
            PlayerPrefs.SetInt("VK_SCOPE", scope);
            PlayerPrefs.Save();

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
                _loginRequest = new LoginRequest(scope);
            }

            return _loginRequest;
        }

        public void Logout()
        {
            _vk_logout();
            PerformLogout();
        }

        private void PerformLogout()
        {
            Debug.Log("[VK] Logout event");

            // An unfinished login is kept so that its callbacks and resume handling still complete
            // it.
            if (_loginRequest != null && _loginRequest.Finished)
            {
                _loginRequest = null;
            }

            // The delegate is copied to a local before the null check so it cannot change between
            // the check and the call.
            var evt = UserLoggedOut;
            if (evt != null)
                evt();
        }

        /// <summary>
        /// Each of these calls builds a new request, with no reuse or in-progress checks.
        /// </summary>
        public IRequest<UserInfo> RequestCurrentUserInfo()
        {
            return new CurrentUserInfoRequest();
        }

        public IRequest<UserInfo[]> RequestFriends()
        {
            return new FriendsRequest();
        }

        public IRequest<string> InviteFriend(string userId, string inviteText)
        {
            return new InviteRequest(userId, inviteText);
        }

        public IRequest<int[]> RequestGroups()
        {
            return new GroupsRequest();
        }

        public IRequest<int> JoinGroup(int groupId)
        {
            return new JoinGroupRequest(groupId);
        }

        public IRequest<string> SendRequest(string method, string parametersJson, int retryCount)
        {
            return new JsonRequest(method, parametersJson, retryCount);
        }
    }
}
