/*
 * Keeps the local player account in step with the game server. At Start the saved id, name and
 * password are read from PlayerPrefs. If an id is present the full player state is fetched from
 * the server; otherwise a random name and password are made and registered. Every request is a
 * Message whose name is one of the API paths below. Calls made for an existing account send the id
 * and password first. Server replies update Player and then save the credentials back to
 * PlayerPrefs.
 */
using System;
using System.IO;
using DRARITEC.GameServer.Client;
using UnityEngine;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.Server
{
	public class ServerAPI: SceneObject 
	{
		public Player Player { get; private set; }
	    
        #region Public methods
		public void Start()
		{
			// LoadPlayerFromPlayerPrefs never returns null, so the registered check depends only
			// on whether a stored id exists.
			Player = LoadPlayerFromPlayerPrefs();
			if (!IsPlayerRegistered())
			{
				RegisterPlayer();
			}
			else
			{
				LoadGameState();
			}
		}

		/// <summary>
		/// The friend is added to the local list only after the server reports success, and the
		/// list is created on first use.
		/// </summary>
		public INetworkTask AddFriend(string friendName)
		{
			var message = new GameNetwork.Message(AddFriendMessageName);
			message.Add(Player.Id);
			message.Add(Player.Password);
			message.Add(friendName);

		    return ClientMain.Instance.Call(message).Subscribe(t =>
            {
                if (t.Success)
                {
                    if (Player.Friends == null)
                    {
                        Player.Friends = new global::System.Collections.Generic.List<string>();
                    }
                    Player.Friends.Add(friendName);
                    SavePlayerToPlayerPrefs();
                }
                
            });

		}

        /// <summary>
        /// Returns the task without handling the reply, so the caller reads the attic from Result.
        /// </summary>
        public INetworkTask GetFriendAttic(string friendName)
        {
            var message = new GameNetwork.Message(GetFriendAtticMessageName);
            message.Add(Player.Id);
            message.Add(Player.Password);
            message.Add(friendName);
           return ClientMain.Instance.Call(message).LogNRetry(5, "[Server Connection]: Get friend attic failed");
        }

		public void SendAtticData(string atticData)
		{
		    // Id stays null until registration's reply arrives, so data sent before then is
		    // dropped with a warning.
		    if (Player.Id == null)
		    {
		        Debug.LogWarning("Player.Id is NULL");
                return;
		    }
			var message = new GameNetwork.Message(SetAtticMessageName);
			message.Add(Player.Id);
			message.Add(Player.Password);
			message.Add(atticData);
			ClientMain.Instance.Call(message).LogNRetry(3, "[Server Connection]: Add friend failed").Subscribe(t =>
			{
				if(t.Success)
				    Debug.Log("Attic data successfully saved");
				else
				    Debug.LogWarning("Error sending attic data: " + t.ErrorMessage);
            });
		}
        #endregion

        #region Private methods
        /// <summary>
        /// An empty stored id counts as unregistered.
        /// </summary>
        private bool IsPlayerRegistered()
		{
			return Player != null && !String.IsNullOrEmpty(Player.Id);
		}

		private void RegisterPlayer()
		{
            // GetRandomFileName returns an 8.3 style name, so the first six characters come from
            // its random part and are then uppercased.
            Player = new Player
            {
                PlayerName = Path.GetRandomFileName().Substring(0, 6).ToUpper(),
                Password = Path.GetRandomFileName().Substring(0, 6).ToUpper()
            };

		    var message = new GameNetwork.Message(AddPlayerMessageName);
            message.Add(Player.PlayerName);
            message.Add(Player.Password);
            ClientMain.Instance.Call(message).LogNRetry("[Server Connection]: Register failed").Subscribe(t =>
			{
				// Requires ErrorMessage to be exactly empty, so a null error string is also
				// treated as failure.
				if (t == null || t.ErrorMessage != String.Empty || !t.Success || t.Result == null)
				{
					return;
				}

				// The reply's first value is the new player id; without it the player stays
				// unregistered and registers again on the next Start.
				Player.Id = t.Result.GetString(0);
				SavePlayerToPlayerPrefs();
			});
		}

		private void LoadGameState()
		{
			var message = new GameNetwork.Message(GetPlayerMessageName);
			message.Add(Player.Id);
			message.Add(Player.Password);
			ClientMain.Instance.Call(message).LogNRetry("[Server Connection]: Can't get game state from server").Subscribe(t =>
			{
				if (t == null || t.ErrorMessage != String.Empty || !t.Success || t.Result == null)
				{
					return;
				}
				
				// Replaces the whole Player, so changes made locally before the reply arrives are
				// lost.
				Player = new Player
				{
					Id = t.Result.GetString(0),
					PlayerName = t.Result.GetString(1),
					Password = t.Result.GetString(2),
					AtticData = t.Result.GetString(3)
				};
				// Friend names follow the count, for example a count of 2 means names at indices 5
				// and 6.
				var friendsCount = t.Result.GetInteger(4);
				var friends = new global::System.Collections.Generic.List<string>();
				for (int i = 0; i < friendsCount; i++)
				{
					friends.Add(t.Result.GetString(i + 5));
				}
				Player.Friends = friends;

			    SavePlayerToPlayerPrefs();
			});
		}

        /// <summary>
        /// Only id, name and password are kept; attic data and friends are fetched from the server
        /// on each start.
        /// </summary>
        private void SavePlayerToPlayerPrefs()
        {
            PlayerPrefs.SetString("ServerUserId", Player.Id);
            PlayerPrefs.SetString("ServerUserName", Player.PlayerName);
            PlayerPrefs.SetString("ServerUserPass", Player.Password);
            PlayerPrefs.Save();
        }

        private static Player LoadPlayerFromPlayerPrefs()
        {
            return new Player
            {
                Id = PlayerPrefs.GetString("ServerUserId", null),
                PlayerName = PlayerPrefs.GetString("ServerUserName", null),
                Password = PlayerPrefs.GetString("ServerUserPass", null)
            };
        }
        #endregion

        #region Message names
        const string GetPlayerMessageName = "api/v1/patrol/getplayer";
		const string AddPlayerMessageName = "api/v1/patrol/addplayer";
		const string AddFriendMessageName = "api/v1/patrol/addfriend";
		const string GetFriendAtticMessageName = "api/v1/patrol/getfriendattic";
		const string SetAtticMessageName = "api/v1/patrol/setattic";
		#endregion
	}
}
