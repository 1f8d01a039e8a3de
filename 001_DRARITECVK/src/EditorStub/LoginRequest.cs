/*
 * Simulates login: after one second it finishes with a fixed token whose expiration is 0.
 */
using UnityEngine;
using System.Collections;

namespace DRARITEC.VK.EditorStub
{
	internal class LoginRequest : RequestImpl<VKAccessToken>
	{
		public LoginRequest() : base()
		{
			VKSdkEditor.CoroutineExecutor.StartCoroutine(LoginCoroutine());
		}

        private IEnumerator LoginCoroutine()
        {
            yield return new WaitForSeconds(1f);
            var accessToken = new VKAccessToken()
            {
                UserId = "123456",
                AccessToken = "1234567890",
                Expiration = 0
            };

            // Stored under the same PlayerPrefs keys that VKSdkEditor.IsLoggedIn and
            // GetAccessToken read. They are saved before Finish, so the session already looks
            // logged in when callers react.
            PlayerPrefs.SetString("UserId", accessToken.UserId);
            PlayerPrefs.SetString("AccessToken", accessToken.AccessToken);
            PlayerPrefs.SetInt("Expiration", accessToken.Expiration);
            PlayerPrefs.Save();
            Finish(accessToken);
        }
	}
}
