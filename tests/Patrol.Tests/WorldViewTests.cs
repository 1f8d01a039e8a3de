using System;
using System.IO;
using System.Reflection;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.UserInput.TouchHandler;
using DRARITEC.Patrol.UserInput.TouchProcessor;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// What the world shows and moves: the heroine and her plants, the unlock and upgrade screens,
	/// the attic's lighting and camera, traffic and the characters' animation events.
	/// </summary>
	[Collection("Game")]
	public class WorldViewTests
	{
		// An object of a location scene (scenes are not written here): its serialized fields are set
		// before it wakes, as the scene's data would set them.
		static T Place<T>(string name, Vector3 position, params (string field, object value)[] fields) where T : Component
		{
			var go = new GameObject(name);
			go.SetActive(false);
			go.transform.position = position;
			T component = go.AddComponent<T>();
			foreach (var (field, value) in fields)
			{
				FieldInfo info = null;
				for (Type type = typeof(T); info == null && type != null; type = type.BaseType)
				{
					info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				info.SetValue(component, value);
			}
			go.SetActive(true);
			return component;
		}

		static void GoTo(Game game, Teleport teleport)
		{
			game.Resolve<ISceneManager>().LoadScene(teleport);
			GameStart.Wait(2);
		}

		[Fact]
		public void ThePlayersCharacterCutsAPlacedPlantIntoTheInventory()
		{
			using (var game = new Game())
			{
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				// A player with the sickle and its charges, who has opened every place dandelions grow.
				game.Resolve<UnlocksModel>().ForceCompleteUnlock(UnlockID.UL_City_ParkGate);
				game.Resolve<UnlocksModel>().ForceCompleteUnlock(UnlockID.UL_Forest);
				game.Resolve<ToolsModel>().SickleLevel = 1;
				inventory.Add("SickleCharge", 5);
				GoTo(game, Teleport.TELEPORT_CITY);
				Place<PlayerSpawnPoint>("StartPoint", Vector3.zero, ("StartPoint", true));
				var point = Place<CollectableSpawnPoint>("PlantPoint", new Vector3(0, 0, 1),
					("_collectableType", CollectableType.Plant), ("_unlockID", UnlockID.UL_City), ("_location", Location.Flower));
				GameStart.RunFrames(2);

				Assert.True(game.Resolve<CharacterControl>().HasAnyAgentregistered);
				var plant = point.GetComponentInChildren<PlantBehaviour>();
				Assert.Equal("Plant_Dandelion", plant.name);
				plant.transform.Find("CollectIcon").GetComponent<ActionTapProcessor>().ProcessTap(TapType.Tap);
				GameStart.Wait(1.5f);

				Assert.Equal(1, inventory.GetQuantity(plant.IsRare ? "Plant_Dandelion_4" : "Plant_Dandelion_1"));
				Assert.Equal(4, game.Resolve<IPlayerItemsModel>().GetSickleChargesCount);
				Assert.Null(point.GetComponentInChildren<PlantBehaviour>());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ArrivingInTheAtticAppliesItsLighting()
		{
			using (var game = new Game())
			{
				TextWriter console = EngineHost.Log;
				var log = new StringWriter();
				EngineHost.Log = log;
				game.Resolve<ISceneManager>().LoadScene(Teleport.TELEPORT_ATTIC);
				GameStart.Wait(2);
				EngineHost.Log = console;

				Assert.DoesNotContain("Can't find settings", log.ToString());
				Assert.Equal(new Color(0.3f, 0.25f, 0.2f, 1), game.Resolve<Camera>().backgroundColor);
			}
		}
	}
}
