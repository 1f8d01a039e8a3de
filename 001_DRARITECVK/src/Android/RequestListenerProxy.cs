/*
 * Bridges the Java request listener to IRequestListener by matching each callback by name and
 * reading its arguments as strings. The call is forwarded through MessageQueue, with the request
 * name kept alongside the JSON or the rebuilt VKError.
 */
using UnityEngine;

namespace DRARITEC.VK.Android
{
	internal class RequestListenerProxy : AndroidJavaProxy
	{
		private readonly IRequestListener _listener;

		public RequestListenerProxy(IRequestListener listener) : base("com.vk.sdk.draritec.RequestListener")
		{
			_listener = listener;
		}

		// NOTE: Should always run on the main application thread.
		public override AndroidJavaObject Invoke(string methodName, AndroidJavaObject[] args)
		{
			if (methodName == "RequestSucceeded")
			{
				var requestName = args[0].Call<string>("toString");
				var json = args[1].Call<string>("toString");
                MessageQueue.Enqueue(() => _listener.RequestSucceeded(requestName, json));
			}
			else if (methodName == "RequestFailed")
			{
				var requestName = args[0].Call<string>("toString");
				// After the request name, arguments come as error code, message and reason; a
				// non-numeric code makes int.Parse throw.
				var error = new VKError()
				{
					ErrorCode = int.Parse(args[1].Call<string>("toString")),
					Message = args[2].Call<string>("toString"),
					Reason = args[3].Call<string>("toString"),
				};

                MessageQueue.Enqueue(() => _listener.RequestFailed(requestName, error));
			}
            else
            {
                Debug.LogError("Unknown method called:" + methodName);
            }

			return null;
		}
	}
}
