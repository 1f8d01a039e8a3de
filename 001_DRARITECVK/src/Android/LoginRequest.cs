/*
 * Turns login callbacks into request completion: a token finishes the request successfully, and an
 * error finishes it with a null token and that error.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
	internal class LoginRequest : RequestImpl<VKAccessToken>, ILoginListener
	{
        public LoginRequest() : base()
        {
            
        }

        void ILoginListener.LoginSucceeded(VKAccessToken token)
        {
            Finish(token);
        }

        void ILoginListener.LoginFailed(VKError error)
        {
            Finish(null, error);
        }
	}
}
