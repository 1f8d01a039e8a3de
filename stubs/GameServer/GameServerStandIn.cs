// Stand-in for the game's TCP/BSON server (the one DRARITEC.Patrol.Server.TaskManager and AsyncNetworkTask talk to): registers and authenticates players and keeps what they upload, in memory.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Model.ServerModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using UnityEngine;

#pragma warning disable 618 // the client writes and reads with the same BsonWriter/BsonReader

/// <summary>
/// Listens on 127.0.0.1 only. A connection carries one request Package; the reply is a Package of
/// type Succed with the answer in Data, or of type Response with the reason when the request is
/// refused. The client then sends a Succed acknowledgement (after a Succed only) and Close.
/// The users and what they uploaded outlive Stop, as a server's records outlive the client's
/// restarts; they last as long as the process, or are kept in the file Start is given.
/// </summary>
public static class GameServerStandIn
{
	public sealed class UserRecord
	{
		public string Id;
		public DateTime RegistrationTime;
		public DateTime LastSessionTime;
		public UserCurrency Currency;
		public UserInventoryData Inventory;
		public string GameState;
	}

	const string TokenLetters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";
	const int MaxPackageSize = 64 * 1024 * 1024;

	static readonly object gate = new object();
	static readonly Dictionary<string, UserRecord> users = new Dictionary<string, UserRecord>();
	// Token handed to a player -> id of the user whose saved state it unlocks.
	static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
	static readonly System.Random random = new System.Random();
	static readonly List<TcpClient> connections = new List<TcpClient>();
	static TcpListener listener;
	static string recordsFile;

	sealed class Records
	{
		public Dictionary<string, UserRecord> Users = new Dictionary<string, UserRecord>();
		public Dictionary<string, string> Tokens = new Dictionary<string, string>();
	}

	public static int UserCount
	{
		get
		{
			lock (gate)
			{
				return users.Count;
			}
		}
	}

	/// <summary>
	/// The server's record of that user, null when it has none.
	/// </summary>
	public static UserRecord FindUser(string id)
	{
		lock (gate)
		{
			return Find(id);
		}
	}

	/// <summary>
	/// Listens on 127.0.0.1 at that port (a running listener is stopped first) and returns the port
	/// it listens at: when another process holds that port, a free one, which the caller points the
	/// game at. With a records file, the server's records are the ones kept there.
	/// </summary>
	public static int Start(int port, string records = null)
	{
		Stop();
		lock (gate)
		{
			recordsFile = records;
			if (records != null)
			{
				Records kept = File.Exists(records) ? JsonConvert.DeserializeObject<Records>(File.ReadAllText(records)) : new Records();
				users.Clear();
				tokens.Clear();
				foreach (var user in kept.Users)
				{
					users.Add(user.Key, user.Value);
				}
				foreach (var token in kept.Tokens)
				{
					tokens.Add(token.Key, token.Value);
				}
			}
		}
		var started = new TcpListener(IPAddress.Loopback, port);
		try
		{
			started.Start();
		}
		catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
		{
			started = new TcpListener(IPAddress.Loopback, 0);
			started.Start();
			Debug.LogWarning("[Game server stand-in] 127.0.0.1:" + port + " is taken; listening at port " + ((IPEndPoint)started.LocalEndpoint).Port);
		}
		lock (gate)
		{
			listener = started;
		}
		new Thread(() => Accept(started)) { IsBackground = true, Name = "Game server stand-in" }.Start();
		return ((IPEndPoint)started.LocalEndpoint).Port;
	}

	/// <summary>
	/// Stops listening and drops the open connections.
	/// </summary>
	public static void Stop()
	{
		TcpListener stopped;
		TcpClient[] open;
		lock (gate)
		{
			stopped = listener;
			listener = null;
			open = connections.ToArray();
			connections.Clear();
		}
		if (stopped != null)
		{
			stopped.Stop();
		}
		foreach (TcpClient client in open)
		{
			client.Close();
		}
	}

	static void Accept(TcpListener from)
	{
		while (true)
		{
			TcpClient client;
			try
			{
				client = from.AcceptTcpClient();
			}
			catch (Exception)
			{
				return;
			}
			lock (gate)
			{
				if (listener != from)
				{
					client.Close();
					return;
				}
				connections.Add(client);
			}
			new Thread(() => Serve(client)) { IsBackground = true, Name = "Game server stand-in connection" }.Start();
		}
	}

	static void Serve(TcpClient client)
	{
		try
		{
			NetworkStream stream = client.GetStream();
			Package request = Read(stream);
			if (request == null)
			{
				return;
			}
			Write(stream, Answer(request));
			// What follows is the acknowledgement and Close; the connection ends with Close or
			// when the client goes.
			Package next;
			while ((next = Read(stream)) != null && next.PackageType != PackageType.Close)
			{
			}
		}
		catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException || e is JsonException)
		{
		}
		finally
		{
			lock (gate)
			{
				connections.Remove(client);
			}
			client.Close();
		}
	}

	static Package Answer(Package request)
	{
		lock (gate)
		{
			try
			{
				Package answer = AnswerLocked(request);
				if (recordsFile != null && answer.PackageType == PackageType.Succed)
				{
					Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(recordsFile)));
					File.WriteAllText(recordsFile, JsonConvert.SerializeObject(new Records { Users = users, Tokens = tokens }));
				}
				return answer;
			}
			catch (JsonException)
			{
				return Refuse(request, "data of the wrong shape");
			}
			catch (ArgumentException)
			{
				return Refuse(request, "data of the wrong shape");
			}
		}
	}

	static Package AnswerLocked(Package request)
	{
		UserRecord user;
		switch (request.PackageType)
		{
			case PackageType.UserRegestration:
				user = new UserRecord { Id = Guid.NewGuid().ToString("N"), RegistrationTime = DateTime.UtcNow };
				users.Add(user.Id, user);
				return Succeed(user.Id);

			case PackageType.UserAuthentication:
				user = Find(Item<string>(request));
				return user == null ? Refuse(request, "unknown user") : Succeed(user.Id);

			case PackageType.SaveSessionData:
				var session = Item<UserSessionData>(request);
				user = Find(session == null ? null : session.UserId);
				if (user == null)
				{
					return Refuse(request, "unknown user");
				}
				user.LastSessionTime = session.LastSessionTime;
				return Succeed();

			case PackageType.CurrencyDataSave:
				var currency = Item<UserCurrency>(request);
				user = Find(currency == null ? null : currency.UserId);
				if (user == null)
				{
					return Refuse(request, "unknown user");
				}
				user.Currency = currency;
				return Succeed();

			case PackageType.SaveInventoryData:
				var inventory = Item<UserInventoryData>(request);
				user = Find(inventory == null ? null : inventory.UserId);
				if (user == null)
				{
					return Refuse(request, "unknown user");
				}
				user.Inventory = inventory;
				return Succeed();

			case PackageType.SaveGameState:
				var gameState = Item<GameStateData>(request);
				user = Find(gameState == null ? null : gameState.UserId);
				if (user == null)
				{
					return Refuse(request, "unknown user");
				}
				if (string.IsNullOrEmpty(gameState.Data))
				{
					return Refuse(request, "no game state");
				}
				user.GameState = gameState.Data;
				return Succeed();

			case PackageType.GetAuthToken:
				user = Find(Item<string>(request));
				if (user == null)
				{
					return Refuse(request, "unknown user");
				}
				if (user.GameState == null)
				{
					return Refuse(request, "nothing saved to hand on");
				}
				string token;
				do
				{
					var letters = new char[6];
					for (int i = 0; i < letters.Length; i++)
					{
						letters[i] = TokenLetters[random.Next(TokenLetters.Length)];
					}
					token = new string(letters);
				}
				while (tokens.ContainsKey(token));
				tokens.Add(token, user.Id);
				return Succeed(token);

			case PackageType.SendToken:
				string owner;
				string sent = Item<string>(request);
				if (sent == null || !tokens.TryGetValue(sent, out owner))
				{
					return Refuse(request, "unknown token");
				}
				user = users[owner];
				return Succeed(new GameStateData { UserId = user.Id, Data = user.GameState });

			default:
				return Refuse(request, "not a request this server answers");
		}
	}

	static UserRecord Find(string id)
	{
		UserRecord user;
		return id != null && users.TryGetValue(id, out user) ? user : null;
	}

	/// <summary>
	/// The request's first data item (a string, or a record sent as a document) as T.
	/// </summary>
	static T Item<T>(Package request) where T : class
	{
		object item = request.Data != null && request.Data.Count > 0 ? request.Data[0] : null;
		if (item == null)
		{
			return null;
		}
		JToken token = item as JToken ?? JToken.FromObject(item);
		return token.ToObject<T>();
	}

	static Package Succeed(params object[] data)
	{
		return new Package { PackageType = PackageType.Succed, Data = new List<object>(data) };
	}

	static Package Refuse(Package request, string reason)
	{
		Debug.LogWarning("[Game server stand-in] refused " + request.PackageType + ": " + reason);
		return new Package { PackageType = PackageType.Response, Data = new List<object> { reason } };
	}

	static JsonSerializer Serializer()
	{
		return JsonSerializer.Create(new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.None });
	}

	/// <summary>
	/// One BSON document, null when the client has gone.
	/// </summary>
	static Package Read(Stream stream)
	{
		var size = new byte[4];
		if (!Fill(stream, size, 0))
		{
			return null;
		}
		int length = BinaryPrimitives.ReadInt32LittleEndian(size);
		if (length < 5 || length > MaxPackageSize)
		{
			throw new IOException("not a BSON document");
		}
		var document = new byte[length];
		size.CopyTo(document, 0);
		if (!Fill(stream, document, size.Length))
		{
			return null;
		}
		using (var reader = new BsonReader(new MemoryStream(document)))
		{
			return Serializer().Deserialize<Package>(reader);
		}
	}

	static bool Fill(Stream stream, byte[] buffer, int offset)
	{
		while (offset < buffer.Length)
		{
			int read = stream.Read(buffer, offset, buffer.Length - offset);
			if (read == 0)
			{
				return false;
			}
			offset += read;
		}
		return true;
	}

	static void Write(Stream stream, Package package)
	{
		var buffer = new MemoryStream();
		using (var writer = new BsonWriter(buffer))
		{
			Serializer().Serialize(writer, package);
		}
		byte[] bytes = buffer.ToArray();
		stream.Write(bytes, 0, bytes.Length);
	}
}
