/*
 * Forwards the Java token-change callback to an ITokenChangedListener through MessageQueue. A
 * token without a user id is turned into null, so the listener sees that as having no token.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
    internal class TokenChangedListenerProxy : AndroidJavaProxy
    {
        private ITokenChangedListener _listener;

        public TokenChangedListenerProxy(ITokenChangedListener listener)
            : base("com.vk.sdk.draritec.TokenChangedListener")
        {
            _listener = listener;
        }

        // NOTE: Should always run on the main application thread.
        public override AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] args)
        {
            if (methodName == "AccessTokenChanged")
            {
                // Expiration is parsed before the user-id check, so a non-integer value throws
                // even for an empty token.
                var token = new VKAccessToken
                {
                    UserId = args[0].Call<string>("toString"),
                    AccessToken = args[1].Call<string>("toString"),
                    Expiration = int.Parse(args[2].Call<string>("toString"))
                };

                // An empty or null user id means no valid session; VKAndroid.AccessTokenChanged
                // treats the null it receives as a logout.
                if (string.IsNullOrEmpty(token.UserId))
                {
                    MessageQueue.Enqueue(() => _listener.AccessTokenChanged(null));
                }
                else
                {
                    MessageQueue.Enqueue(() => _listener.AccessTokenChanged(token));
                }
            }
            else
            {
                Debug.LogError("Unknown method called:" + methodName);
            }

            return null;
        }
    }
}
