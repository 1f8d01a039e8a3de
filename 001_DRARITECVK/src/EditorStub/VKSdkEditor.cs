/*
 * Implements IVKSdk for the editor without any native SDK. The login session is kept in
 * PlayerPrefs, so it survives editor restarts. Every request is a stub class that finishes from a
 * coroutine on a lazily created CoroutineExecutor. Login and logout mirror the Android flow: one
 * login attempt is tracked at a time, and logout clears it and raises UserLoggedOut.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

namespace DRARITEC.VK.EditorStub
{
	public class VKSdkEditor : IVKSdk
    {
		public event Action UserLoggedOut;

        private static CoroutineExecutor _coroutineExecutor;

		public static CoroutineExecutor CoroutineExecutor
		{
			get
			{
				// Created on first use, on a GameObject kept across scene loads, so stub
				// coroutines keep running when scenes change.
				if (_coroutineExecutor == null)
				{
					var obj = new GameObject();
					GameObject.DontDestroyOnLoad(obj);
					_coroutineExecutor = obj.AddComponent<CoroutineExecutor>();
				}
				return _coroutineExecutor;
			}
		}

        private bool _inited;
        private LoginRequest _loginRequest;

		public IRequest Init(int appId)
		{
            Debug.Log("[VK] Initializing VK SDK. App Id: " + appId);
            _inited = true;

            return new AlwaysSuccessRequest();
		}

        public bool IsLoggedIn()
        {
			// Only the AccessToken key is checked; LoginRequest writes it and LogoutCoroutine
			// deletes it.
			return PlayerPrefs.HasKey("AccessToken");
        }

        public VKAccessToken GetAccessToken()
        {
            if (!IsLoggedIn())
            {
                return null;
            }

            return new VKAccessToken
            {
                UserId = PlayerPrefs.GetString("UserId"),
                AccessToken = PlayerPrefs.GetString("AccessToken"),
                Expiration = PlayerPrefs.GetInt("Expiration")
            };
        }

        public IRequest<VKAccessToken> Login(int scopeFlags)
        {
            // A pending or successful attempt is returned again; only no attempt or a failed one
            // starts a new LoginRequest.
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
            }

            return _loginRequest;
        }

		public void Logout()
		{
            Debug.Log("[VK] Logout");
            CoroutineExecutor.StartCoroutine(LogoutCoroutine());
		}

        /// <summary>
        /// The keys are deleted after a one-second delay, so IsLoggedIn still returns true until
        /// the coroutine runs.
        /// </summary>
        private IEnumerator LogoutCoroutine()
        {
            yield return new WaitForSeconds(1f);
            PlayerPrefs.DeleteKey("UserId");
            PlayerPrefs.DeleteKey("AccessToken");
            PlayerPrefs.DeleteKey("Expiration");
            PlayerPrefs.Save();
            _loginRequest = null;
            UserLoggedOut?.Invoke();
        }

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
            return new InviteRequest(userId);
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
            // Only users.get has a simulated reply; other methods get a new RequestImpl<string>
            // with no coroutine attached.
            if (method == "users.get")
            {
                return new GetPlayerInfoRequest();
            }

            return new RequestImpl<string>();
        }
    }
}
