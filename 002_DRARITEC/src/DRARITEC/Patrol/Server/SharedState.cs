/*
 * Bridges local game state and the server. It stores the server user id in PlayerPrefs, pushes
 * currency and inventory changes as fire-and-forget save packages, and builds packages for
 * loading, saving and transactions. OnInjected must run before any send, because it captures the
 * GameState that the save methods read.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using Model.ServerModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Server
{
	public class SharedState : IDependent
	{
		private const string Id = "ServerID";

		public event Action PrepareForServerSaving = delegate { };

		[Dependency]
		public ISaveController SaveController { get; set; }

		[Dependency]
		public CurrencyModel CurrencyModel { get; set; }

		[Dependency]
		public IPlayerItemsModel PlayerItemsModel { get; set; }

		private GameState _gameState;

		public static string UserId
		{
			get
			{
				return PlayerPrefs.GetString(Id);
			}
			set
			{
				PlayerPrefs.SetString(Id, value);
			}
		}

		public static bool UserAuthorized
		{
			// Any non-empty stored id counts as authorized. TaskManager clears the id when the
			// server refuses authentication.
			get { return !string.IsNullOrEmpty(UserId); }
		}

		public void OnInjected()
		{
			_gameState = SaveController.GameState;
			// Every currency update and every inventory collection change sends a save, and
			// nothing batches or throttles them.
			CurrencyModel.DataUpdated += (type) => CurrencyDataSave();
			PlayerItemsModel.Inventory.OnCollectionChanged += SavePlayerItemsModel;
		}

		private void SavePlayerItemsModel()
		{
			var data = new UserInventoryData
			{
				Capacity = _gameState.InventoryCapacity,
				InventoryValues = _gameState.InventoryValues, 
				InventortyKeys = _gameState.InventoryKeys,
				UserId = UserId
			};
			SendSaveData(data, PackageType.SaveInventoryData);
		}

		/// <summary>
		/// The values are read from the captured GameState rather than from CurrencyModel.
		/// </summary>
		private void CurrencyDataSave()
		{
			var data = new UserCurrency
			{				
				Hard = _gameState.CurrencyState.CurrencyHard,
				Soft = _gameState.CurrencyState.CurrencySoft,
				UserId = UserId
			};
			SendSaveData(data, PackageType.CurrencyDataSave);
		}

		/// <summary>
		/// Returns the task unstarted for the caller to run. The request carries the user id as its
		/// only data item.
		/// </summary>
		public AsyncNetworkTask LoadCurrency()
		{
			var p = new Package
			{
				PackageType = PackageType.CurrencyDataRequest,
				Data = new global::System.Collections.Generic.List<object>() { UserId }
			};
			return new AsyncNetworkTask(p);
		}

		public void UpdateGameState(Package package)
		{
			// Data[0] holds the serialized GameStateData, whose Data field is itself a JSON string
			// of GameState. This is the same double encoding that SaveGameState produces.
			var gameData = DeserializeString<GameStateData>(package.Data[0].ToString());
			var gameState = DeserializeString<GameState>(gameData.Data);
			SaveController.LoadStateFromServer(gameState);
			Application.Quit();
		}

		private string SerializeToString(object value)
		{
			return JsonConvert.SerializeObject(value, new JsonSerializerSettings()
				{
					TypeNameHandling = TypeNameHandling.None
				});
		}

		private T DeserializeString<T>(string str)
		{
			return JsonConvert.DeserializeObject<T>(str);
		}

		private void SendSaveData(UserData userData, PackageType packageType)
		{
			var package = new Package
			{
				PackageType = packageType,
				Data = new global::System.Collections.Generic.List<object>() { userData }
			};
			var async = new AsyncNetworkTask(package);
			async.ExecuteAsyncTask().Subscribe();
		}

		public UniRx.IObservable<Package> SaveGameState()
		{
			// Listeners get a chance to update the game state before it is serialized.
			PrepareForServerSaving ();
			var gameData = new GameStateData()
			{
				Data = SerializeToString(_gameState),
				UserId = UserId
			};
			var package = new Package
			{
				PackageType = PackageType.SaveGameState,
				Data = new global::System.Collections.Generic.List<object>() { gameData }
			};
			var task = new AsyncNetworkTask(package);
			return task.ExecuteAsyncTask();
		}

		/// <summary>
		/// succed runs only for a non-null Succed reply. Errors, cancellation and any other reply
		/// run error.
		/// </summary>
		public void Transaction(PackageType type, UserData data, Action succed, Action error)
		{
			var package = new Package
			{
				PackageType = type,
				Data = new global::System.Collections.Generic.List<object>() { data }
			};

			var async = new AsyncNetworkTask(package).ExecuteAsyncTask()
				.DoOnError(exception =>
					{
						error.Invoke();
					})
				.DoOnCancel(error);

			async.Subscribe(p =>
				{
					if (p != null && p.PackageType == PackageType.Succed)
					{
						succed.Invoke();
					}
					else
					{
						error.Invoke();
					}
				});
		}
	}
}
