// Stand-in for the VK SDK's Java side (com.vk.sdk.draritec.VKSdkMain): a local VK account with friends and groups.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class VKSdkStandIn
{
	public const string ClassName = "com.vk.sdk.draritec.VKSdkMain";
	public const string AccessTokenClass = "com.vk.sdk.VKAccessToken";

	/// <summary>
	/// VK API error codes the stand-in answers with.
	/// </summary>
	public const int UnknownMethodError = 3;
	public const int AuthorizationError = 5;
	public const int InvalidParameterError = 100;

	public class User
	{
		public int Id;
		public string FirstName;
		public string LastName;
		public string Photo50;
		public int Sex;
		public string Birthday;
	}

	private AndroidJavaProxy _tokenListener;

	public VKSdkStandIn()
	{
		CurrentUser = new User { Id = 1001, FirstName = "Local", LastName = "Player", Photo50 = "https://vk.com/images/camera_50.png", Sex = 2, Birthday = "1.1.2000" };
		Friends = new List<User>
		{
			new User { Id = 1002, FirstName = "First", LastName = "Friend", Photo50 = "https://vk.com/images/camera_50.png", Sex = 1 },
			new User { Id = 1003, FirstName = "Second", LastName = "Friend", Photo50 = "https://vk.com/images/camera_50.png", Sex = 2 }
		};
		Groups = new List<int>();
		Invites = new List<KeyValuePair<string, string>>();
	}

	/// <summary>
	/// The account that signs in when the game asks for a login.
	/// </summary>
	public User CurrentUser { get; set; }

	public List<User> Friends { get; private set; }

	/// <summary>
	/// Ids of the groups the account is a member of.
	/// </summary>
	public List<int> Groups { get; private set; }

	/// <summary>
	/// Invites sent: the friend's id and the text.
	/// </summary>
	public List<KeyValuePair<string, string>> Invites { get; private set; }

	public bool Initialized { get; private set; }

	public int AppId { get; private set; }

	public bool LoggedIn { get; private set; }

	public string AccessToken { get; private set; }

	public int Scope { get; private set; }

	internal object Handle(string method, object[] args)
	{
		switch (method)
		{
			case "Init":
				AppId = ToInt(args[1]);
				_tokenListener = args[2] as AndroidJavaProxy;
				Initialized = true;
				return null;
			case "IsLoggedIn":
				return LoggedIn;
			case "GetAccessToken":
				return GetAccessToken();
			case "Login":
				Login(ToInt(args[0]), args[1] as AndroidJavaProxy);
				return null;
			case "Logout":
				LoggedIn = false;
				AccessToken = null;
				return null;
			case "RequestCurrentUserInfo":
				Answer(args[0], "users.get", () => new JObject { { "response", new JArray(UserJson(CurrentUser)) } });
				return null;
			case "RequestFriends":
				Answer(args[0], "friends.get", () => ListJson(Friends.Select(UserJson)));
				return null;
			case "RequestGroups":
				Answer(args[0], "groups.get", () => ListJson(Groups.Select(g => (JToken)g)));
				return null;
			case "InviteFriend":
				InviteFriend(AsString(args[0]), AsString(args[1]), args[2]);
				return null;
			case "JoinGroup":
				var groupId = ToInt(args[0]);
				Answer(args[1], "groups.join", () =>
				{
					if (!Groups.Contains(groupId))
					{
						Groups.Add(groupId);
					}
					return new JObject { { "response", 1 } };
				});
				return null;
			case "SendRequest":
				SendRequest(AsString(args[0]), AsString(args[1]), args[3]);
				return null;
		}
		Debug.LogWarning("[VK stand-in] Unknown call " + method);
		return null;
	}

	private AndroidJavaObject GetAccessToken()
	{
		if (!LoggedIn)
		{
			return null;
		}
		var fields = new Dictionary<string, object>
		{
			{ "accessToken", AccessToken },
			{ "userId", CurrentUser.Id.ToString() },
			{ "expiresIn", 0 }
		};
		return AndroidBridge.Wrap(AccessTokenClass, fields);
	}

	/// <summary>
	/// The account signs in at once: the token listener hears the new token, then the login listener
	/// hears success. The token never expires (0).
	/// </summary>
	private void Login(int scope, AndroidJavaProxy listener)
	{
		Scope = scope;
		LoggedIn = true;
		AccessToken = "standin-token-" + CurrentUser.Id;
		var userId = CurrentUser.Id.ToString();
		Debug.Log("[VK stand-in] User " + userId + " signed in");
		if (_tokenListener != null)
		{
			Invoke(_tokenListener, "AccessTokenChanged", userId, AccessToken, "0");
		}
		if (listener != null)
		{
			Invoke(listener, "LoginSucceeded", userId, AccessToken, "0");
		}
	}

	private void InviteFriend(string userId, string text, object listener)
	{
		if (LoggedIn && !Friends.Any(f => f.Id.ToString() == userId))
		{
			Fail(listener, "apps.sendRequest", InvalidParameterError, "One of the parameters specified was missing or invalid", "user_id is not a friend");
			return;
		}
		Answer(listener, "apps.sendRequest", () =>
		{
			Invites.Add(new KeyValuePair<string, string>(userId, text));
			// The answer is the number of invites sent so far, whereas VK's apps.sendRequest
			// answers with the id of the request it created.
			return new JObject { { "response", Invites.Count } };
		});
	}

	/// <summary>
	/// Only users.get is known: it answers with the account and its friends named in "user_ids".
	/// </summary>
	private void SendRequest(string method, string parametersJson, object listener)
	{
		if (method != "users.get")
		{
			Fail(listener, method, UnknownMethodError, "Unknown method passed", method);
			return;
		}
		Answer(listener, method, () =>
		{
			var parameters = string.IsNullOrEmpty(parametersJson) ? new JObject() : JObject.Parse(parametersJson);
			var ids = parameters["user_ids"] == null ? new List<string> { CurrentUser.Id.ToString() } : parameters["user_ids"].Values<string>().ToList();
			var known = new[] { CurrentUser }.Concat(Friends);
			// Ids that are neither the account nor one of its friends are dropped without a word,
			// whereas the VK API answers users.get for any existing user.
			var users = ids.Select(id => known.FirstOrDefault(u => u.Id.ToString() == id)).Where(u => u != null);
			return new JObject { { "response", new JArray(users.Select(UserJson)) } };
		});
	}

	/// <summary>
	/// Every API request needs a signed-in account; without one it fails with an authorization error.
	/// </summary>
	private void Answer(object listener, string requestName, System.Func<JObject> response)
	{
		if (!LoggedIn)
		{
			Fail(listener, requestName, AuthorizationError, "User authorization failed", "no access_token passed");
			return;
		}
		var proxy = listener as AndroidJavaProxy;
		var json = response().ToString(Newtonsoft.Json.Formatting.None);
		if (proxy != null)
		{
			Invoke(proxy, "RequestSucceeded", requestName, json);
		}
	}

	private static void Fail(object listener, string requestName, int code, string message, string reason)
	{
		var proxy = listener as AndroidJavaProxy;
		if (proxy != null)
		{
			Invoke(proxy, "RequestFailed", requestName, code.ToString(), message, reason);
		}
	}

	private static void Invoke(AndroidJavaProxy proxy, string method, params string[] args)
	{
		proxy.Invoke(method, args.Select(a => AndroidBridge.Box(a)).ToArray());
	}

	/// <summary>
	/// Every user object here carries photo, sex and birthday, for users.get and friends.get alike,
	/// and no fields parameter is read; the VK API adds these only when the request names them in
	/// fields, and its friends.get without fields gives bare ids.
	/// </summary>
	private static JObject UserJson(User user)
	{
		var json = new JObject
		{
			{ "id", user.Id },
			{ "first_name", user.FirstName },
			{ "last_name", user.LastName },
			{ "photo_50", user.Photo50 },
			{ "sex", user.Sex }
		};
		if (user.Birthday != null)
		{
			json["bdate"] = user.Birthday;
		}
		return json;
	}

	private static JObject ListJson(IEnumerable<JToken> items)
	{
		var array = new JArray(items);
		return new JObject { { "response", new JObject { { "count", array.Count }, { "items", array } } } };
	}

	private static int ToInt(object value)
	{
		var javaObject = value as AndroidJavaObject;
		return System.Convert.ToInt32(javaObject != null ? javaObject.Peer : value);
	}

	private static string AsString(object value)
	{
		var javaObject = value as AndroidJavaObject;
		return System.Convert.ToString(javaObject != null ? javaObject.Peer : value);
	}
}
