/*
 * Builds location objects in code and checks how they behave as frames run. The covered cases are
 * cutting a plant, opening unlock and upgrade screens by tap, dragging the attic camera, walking
 * on a press, a car stopping at a red light, animation-timed sound and glow, and attic lighting.
 * Place is the shared builder: it creates an inactive object, writes its private fields, and only
 * then activates it, so the component wakes with those values. Tests first load a location with
 * GoTo, so the new objects go into that active scene.
 */
using System.IO;
using System.Reflection;
using DarkTonic.MasterAudio;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Environment;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Interactivity.Attic;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UserInput.TouchHandler;
using DRARITEC.Patrol.UserInput.TouchProcessor;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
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
		const string Panel = "GuiRoot/Camera/Unlock/";
		const string Upgrade = "GuiRoot/Camera/LocationUpgrade/";
		/// <summary>
		/// Input has no trailing slash because it names the input object itself, which Drag targets
		/// and the walking test finds with GameObject.Find.
		/// </summary>
		const string Input = "GuiRoot/Camera/GameInput(Clone)";

		// An object of a location scene (scenes are not written here): its serialized fields are set
		// before it wakes, as the scene's data would set them.
		static T Place<T>(string name, Vector3 position, params (string field, object value)[] fields) where T : Component
		{
			var go = new GameObject(name);
			// Unity does not wake components on an inactive object, so Awake and OnEnable run only
			// at the final SetActive, after every field has been written.
			go.SetActive(false);
			go.transform.position = position;
			// An interactive object is tapped through the tap processor beside it.
			var tap = typeof(InteractiveObject).IsAssignableFrom(typeof(T)) ? go.AddComponent<ActionTapProcessor>() : null;
			T component = go.AddComponent<T>();
			if (tap != null)
			{
				// The private field on InteractiveObject is written by reflection, so a test can
				// tap the object through the processor's ProcessTap.
				typeof(InteractiveObject).GetField("_actionTapProcessor", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, tap);
			}
			foreach (var (field, value) in fields)
			{
				// Each tuple names a private field of T exactly as it stands, and Game.Set writes
				// the value into it.
				Game.Set(component, field, value);
			}
			go.SetActive(true);
			return component;
		}

		static void GoTo(Game game, Teleport teleport)
		{
			game.Resolve<ISceneManager>().LoadScene(teleport);
			// The wait lets the load finish before the caller places objects, so they join the
			// loaded location.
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
				// Sickle level 1 and five charges let the character cut; the one cut spends a
				// charge, leaving 4.
				game.Resolve<ToolsModel>().SickleLevel = 1;
				inventory.Add("SickleCharge", 5);
				GoTo(game, Teleport.TELEPORT_CITY);
				// A spawn flagged StartPoint lets a character agent register, which the assert on
				// HasAnyAgentregistered checks.
				Place<PlayerSpawnPoint>("StartPoint", Vector3.zero, ("StartPoint", true));
				// The point grows a flower-location plant under the city unlock, one unit from the
				// spawn.
				var point = Place<CollectableSpawnPoint>("PlantPoint", new Vector3(0, 0, 1),
					("_collectableType", CollectableType.Plant), ("_unlockID", UnlockID.UL_City), ("_location", Location.Flower));
				GameStart.RunFrames(2);

				Assert.True(game.Resolve<CharacterControl>().HasAnyAgentregistered);
				var plant = point.GetComponentInChildren<PlantBehaviour>();
				Assert.Equal("Plant_Dandelion", plant.name);
				// The tap goes to the CollectIcon child's own processor, not to the plant's root.
				plant.transform.Find("CollectIcon").GetComponent<ActionTapProcessor>().ProcessTap(TapType.Tap);
				GameStart.Wait(1.5f);

				// The plant may spawn rare, in which case the star-4 item is collected instead of
				// star 1.
				Assert.Equal(1, inventory.GetQuantity(plant.IsRare ? "Plant_Dandelion_4" : "Plant_Dandelion_1"));
				Assert.Equal(4, game.Resolve<IPlayerItemsModel>().GetSickleChargesCount);
				// The cut plant is removed from its spawn point.
				Assert.Null(point.GetComponentInChildren<PlantBehaviour>());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ATappedUnlockOpensItsScreenWhereItStartsSkipsForCrystalsAndCompletes()
		{
			using (var game = new Game())
			{
				var unlocks = game.Resolve<UnlocksModel>();
				var currency = game.Resolve<CurrencyModel>();
				var settings = game.Resolve<ProjectSettingsDB>();
				game.Resolve<IPlayerItemsModel>().Inventory.Add("Plant_Dandelion_1", 3);
				GoTo(game, Teleport.TELEPORT_CITY);
				// Plain objects act as the gate's locked and opened states; the Unlock switches
				// their active flags by its state.
				var locked = new GameObject("Gate");
				var open = new GameObject("OpenGate");
				var gate = Place<Unlock>("ParkGate", new Vector3(0, 0, 1), ("_id", InteractiveObjectID.UL_City_ParkGate),
					("_lockedState", new[] { locked }), ("_unlockedState", new[] { open }));
				GameStart.RunFrames(1);
				// On waking, the unlock adds an UnlockNPCPrefab child and keeps its opened state
				// hidden.
				Assert.NotNull(gate.transform.Find("UnlockNPCPrefab(Clone)"));
				Assert.False(open.activeSelf);

				gate.GetComponent<ActionTapProcessor>().ProcessTap(TapType.Tap);
				GameStart.RunFrames(1);
				string screen = GameStart.Screen();
				Assert.Contains(Panel + "Name label=\"Park gate\"", screen);
				// Collected shows the 3 dandelions added above, and the start button shows the
				// 100-coin price.
				Assert.Contains(Panel + "Info/Slot0/Collected label=\"3\"", screen);
				Assert.Contains(Panel + "StartButton/Coins label=\"100\"", screen);

				Game.Click(Panel + "StartButton");
				Assert.Equal(UnlockState.InProgress, unlocks.GetUnlockState(UnlockID.UL_City_ParkGate));
				Assert.Contains(Panel + "Progress/SkipButton [button]", GameStart.Screen());
				// The price is read before the skip, since it is derived from the seconds still
				// left.
				int price = settings.GetHardCountBySeconds(unlocks.GetUnlockSecondsTillFinish(UnlockID.UL_City_ParkGate));
				Game.Click(Panel + "Progress/SkipButton");
				Game.Click("GuiRoot/Camera/Alert(Clone)/ConfirmButton");
				GameStart.RunFrames(1);
				Assert.Equal(settings.StartHardCurrencyAmount - price, currency.GetCurrentCurrency(CurrencyType.Hard));
				Assert.Contains(Panel + "CompleteButton [button]", GameStart.Screen());

				// Completing closes the panel and swaps the states: the opened object is active
				// and the locked one is inactive.
				Game.Click(Panel + "CompleteButton");
				Assert.Equal(UnlockState.Complete, unlocks.GetUnlockState(UnlockID.UL_City_ParkGate));
				Assert.DoesNotContain(Panel, GameStart.Screen());
				Assert.True(open.activeSelf);
				Assert.False(locked.activeSelf);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ATappedLocationUpgradeOpensItsScreenAndItsCloseButtonShutsIt()
		{
			using (var game = new Game())
			{
				GoTo(game, Teleport.TELEPORT_ATTIC);
				var level0 = new GameObject("Plain");
				var level1 = new GameObject("Upgraded");
				// Index 0 holds the level-0 object and index 1 the level-1 object; only the
				// current level's object is active.
				var upgrade = Place<LocationUpgrade>("AtticUpgrade", new Vector3(0, 0, 10), ("_id", InteractiveObjectID.UP_Attic_Attic),
					("_locationUpgradeLevelObjects", new[] { Level(level0), Level(level1) }));
				GameStart.RunFrames(1);
				Assert.True(level0.activeSelf);
				Assert.False(level1.activeSelf);

				upgrade.GetComponent<ActionTapProcessor>().ProcessTap(TapType.Tap);
				GameStart.RunFrames(1);
				string screen = GameStart.Screen();
				Assert.Contains(Upgrade + "Name label=\"Attic\"", screen);
				// Three dandelions are wanted and the player has none, so the start stays disabled.
				Assert.Contains(Upgrade + "DisabledStartButton/Coins label=\"200\"", screen);
				Assert.Contains(Upgrade + "Info/Slot0/Required label=\"3\"", screen);
				Assert.DoesNotContain(Upgrade + "StartButton ", screen);

				Game.Click(Upgrade + "CloseButton");
				Assert.DoesNotContain(Upgrade, GameStart.Screen());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		static LocationUpgradeLevelObjects Level(GameObject go)
		{
			// Wraps one object as a level's object list for _locationUpgradeLevelObjects.
			return new LocationUpgradeLevelObjects { GameObjects = new[] { go } };
		}

		static void Drag(float dx, float dy)
		{
			// Hands the host a text command: a drag over the game input object by dx and dy.
			Game.Execute("drag " + Input + " " + dx + " " + dy);
		}

		[Fact]
		public void DraggingInTheAtticScrollsTheCameraWithinTheAtticsBounds()
		{
			using (var game = new Game())
			{
				GoTo(game, Teleport.TELEPORT_ATTIC);
				Transform camera = game.Resolve<Camera>().transform;
				float start = camera.position.x;

				// The camera moves against the finger, and no further than the attic's edges.
				Drag(-100, 0);
				GameStart.Wait(0.5f);
				float left = camera.position.x;
				// A drag of -100 moves the camera to the left of where it started.
				Assert.True(left < start);
				Drag(-1000, 0);
				GameStart.Wait(0.5f);
				// A much larger drag the same way leaves it where it was (to three decimals), so
				// it already sat at the left bound, and that bound lies within 15.
				Assert.Equal(left, camera.position.x, 3);
				Assert.True(left > -15);

				Drag(1000, 0);
				GameStart.Wait(0.5f);
				// Dragging back 1000 passes the start and stops at the right bound, also within
				// 15.
				Assert.True(camera.position.x > start && camera.position.x < 15);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void APressOnTheGameInputWalksTheCharacterUntilReleased()
		{
			using (var game = new Game())
			{
				var control = game.Resolve<CharacterControl>();
				GoTo(game, Teleport.TELEPORT_CITY);
				Place<PlayerSpawnPoint>("StartPoint", Vector3.zero, ("StartPoint", true));
				GameStart.RunFrames(1);
				int moved = 0, stopped = 0;
				control.PlayerMoved += () => moved++;
				control.PlayerStopped += () => stopped++;

				// Presses on the game input object at the screen's right edge, at half height;
				// Press must report that it took the press.
				Assert.True(UICamera.Press(GameObject.Find(Input), new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height * 0.5f)));
				GameStart.RunFrames(5);
				Assert.True(moved > 0);
				// While held, the character keeps moving and never stops.
				Assert.Equal(0, stopped);

				UICamera.Release();
				// Release stops it with no extra frame, raising PlayerStopped exactly once.
				Assert.Equal(1, stopped);
			}
		}

		[Fact]
		public void ACarOnAPlacedSplineStopsAtARedLightAndGoesOnAtGreen()
		{
			using (var game = new Game())
			{
				GoTo(game, Teleport.TELEPORT_CITY);
				// A road: from the start 20 units to the crossing's stop point, then on.
				var road = new GameObject("Road").AddComponent<CurvySpline>();
				CurvySplineSegment stop = null;
				// Points at x 0, 20 and 60, then a turn to z 40; ?? keeps the first non-null, so
				// stop is the point at x 20, the first with x > 0.
				foreach (var at in new[] { Vector3.zero, new Vector3(20, 0, 0), new Vector3(60, 0, 0), new Vector3(60, 0, 40) })
				{
					var point = new GameObject("Point" + at.x + "_" + at.z).AddComponent<CurvySplineSegment>();
					point.transform.SetParent(road.transform);
					point.transform.position = at;
					stop = stop ?? (at.x > 0 ? point : null);
				}
				var stopView = new GameObject("StopPoint").AddComponent<CurvyPointView>();
				stopView.Point = stop;
				// The stop manager knows just one stop point, the segment at x 20.
				var stops = Place<StopManager>("Stops", Vector3.zero, ("_stopPointList", new[] { stopView }));
				var red = new GameObject("Red");
				var green = new GameObject("Green");
				var lights = Place<TrafficController>("Crossing", Vector3.zero, ("_trafficLight_P_Red", new GameObject("PRed")),
					("_trafficLight_P_Green", new GameObject("PGreen")), ("_trafficLight_Red", red),
					("_trafficLight_Yellow", new GameObject("Yellow")), ("_trafficLight_Green", green));

				var car = new GameObject("Car");
				car.SetActive(false);
				car.AddComponent<Animator>();
				var mover = car.AddComponent<SplineController>();
				Game.Set(mover, "_spline", road);
				mover.Speed = 10;
				var driver = car.AddComponent<CarAnimationController>();
				Game.Set(driver, "_trafficController", lights);
				Game.Set(driver, "_splineController", mover);
				Game.Set(driver, "_stopManager", stops);
				car.SetActive(true);
				// Every control point reached is passed to the driver's StopObject; the listener
				// is added after activation.
				mover.OnControlPointReached.AddListener(driver.StopObject);
				GameStart.Wait(1);
				Assert.True(green.activeSelf);
				// After one wait at speed 10 the light is green and the car lies between x 5 and
				// 15, short of the stop point.
				Assert.InRange(car.transform.position.x, 5, 15);

				// The heroine steps onto the crossing, as the engine's physics reports it.
				var heroine = new GameObject("Heroine").AddComponent<CapsuleCollider>();
				lights.gameObject.SendMessage("OnTriggerEnter", heroine, SendMessageOptions.DontRequireReceiver);
				GameStart.Wait(3);
				Assert.True(red.activeSelf);
				Assert.Equal(0, mover.Speed);
				float stopped = car.transform.position.x;
				// The car halts between the stop point at x 20 and x 30 with speed 0, and half a
				// wait later it has not moved.
				Assert.InRange(stopped, 20, 30);
				GameStart.Wait(0.5f);
				Assert.Equal(stopped, car.transform.position.x);

				// The heroine leaving the trigger turns the light green; speed returns to 10 and
				// the car moves past where it stopped.
				lights.gameObject.SendMessage("OnTriggerExit", heroine, SendMessageOptions.DontRequireReceiver);
				GameStart.Wait(1.5f);
				Assert.True(green.activeSelf);
				Assert.Equal(10, mover.Speed);
				Assert.True(car.transform.position.x > stopped);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void AnAtticHeroinesComputerAnimationTypesAndGlowsAtItsTimesAndTheGlowIsReused()
		{
			using (var game = new Game())
			{
				GoTo(game, Teleport.TELEPORT_ATTIC);
				// Masha's place, as the attic scene holds it.
				var masha = Place<CharacterAtticAI>("Masha", Vector3.zero, ("_characterType", CharacterType.Masha));
				GameStart.RunFrames(1);
				var animator = masha.GetComponentInChildren<Animator>();

				// Her animator enters the computer state (its controller is the engine's); the shipped
				// settings type from 0.2 to 0.8 of it and glow from 0.3 to 0.7.
				// The audio device is one per process: an earlier test's key tap may still sound.
				MasterAudio.StopAllOfSound("ButtonTap");
				SoundGroupVariation typing = MasterAudio.GrabGroup("ButtonTap").groupVariations[0];
				Transform body = animator.transform.Find("Body");
				animator.Play(Animator.StringToHash("Base Layer.Computer"));
				GameStart.Wait(0.1f);
				// At 0.1, before either window opens, there is no tap sound and no glow child on
				// Body.
				Assert.False(typing.IsPlaying);
				Assert.Equal(0, body.childCount);

				GameStart.Wait(0.4f);
				// At 0.5, inside both windows, the tap sound plays following the animator's
				// transform, and a ScreenGlow clone is active under Body.
				Assert.True(typing.IsPlaying);
				Assert.Equal(animator.transform, typing.FollowTransform);
				GameObject glow = body.Find("ScreenGlow(Clone)").gameObject;
				Assert.True(glow.activeInHierarchy);

				GameStart.Wait(0.5f);
				Assert.False(typing.IsPlaying);
				// At 1.0, past both windows, the sound has stopped and the glow has left Body but
				// still exists, inactive.
				Assert.Equal(0, body.childCount);
				Assert.False(glow.activeInHierarchy);

				animator.Play(Animator.StringToHash("Base Layer.Idle"));
				GameStart.RunFrames(2);
				animator.Play(Animator.StringToHash("Base Layer.Computer"));
				GameStart.Wait(0.5f);
				// Leaving for Idle and re-entering Computer puts the same glow object back under
				// Body instead of making a new one.
				Assert.Same(glow, body.Find("ScreenGlow(Clone)").gameObject);
				Assert.True(glow.activeInHierarchy);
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
				// The host log is swapped for a StringWriter during the load and restored after
				// it, so the load's messages can be searched.
				EngineHost.Log = log;
				game.Resolve<ISceneManager>().LoadScene(Teleport.TELEPORT_ATTIC);
				GameStart.Wait(2);
				EngineHost.Log = console;

				Assert.DoesNotContain("Can't find settings", log.ToString());
				// The attic's lighting is applied: no missing-settings message was logged, and the
				// camera background takes the attic colour.
				Assert.Equal(new Color(0.3f, 0.25f, 0.2f, 1), game.Resolve<Camera>().backgroundColor);
			}
		}
	}
}
