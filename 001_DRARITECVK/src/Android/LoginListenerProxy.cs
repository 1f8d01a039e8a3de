/*
 * Receives the Java login listener's callbacks as an AndroidJavaProxy and rebuilds a token or an
 * error from the string-converted arguments. It hands the result to the wrapped ILoginListener
 * through MessageQueue, so the listener runs at once or after the app resumes.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
	internal class LoginListenerProxy : AndroidJavaProxy
	{
        private readonly ILoginListener _listener;

		public LoginListenerProxy(ILoginListener listener) : base("com.vk.sdk.draritec.LoginListener")
		{
            _listener = listener;
		}

		// NOTE: Should always run on the main application thread.
		public override AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] args)
		{

            // Arguments arrive as user id, access token and expiration, each turned into a string
            // via toString; int.Parse throws if the expiration text is not an integer.
            if (methodName == "LoginSucceeded")
            {
                var token = new VKAccessToken
                {
                    UserId = args[0].Call<string>("toString"),
                    AccessToken = args[1].Call<string>("toString"),
                    Expiration = int.Parse(args[2].Call<string>("toString"))
                };

                MessageQueue.Enqueue(() => _listener.LoginSucceeded(token));
            }
            else if (methodName == "LoginFailed")
            {
                var error = new VKError()
                {
                    ErrorCode = int.Parse(args[0].Call<string>("toString")),
                    Message = args[1].Call<string>("toString"),
                    Reason = args[2].Call<string>("toString"),
                };

                MessageQueue.Enqueue(() => _listener.LoginFailed(error));
            }
            else
            {
                Debug.LogError("Unknown method called:" + methodName);
            }

            return null;
		}
	}
}
