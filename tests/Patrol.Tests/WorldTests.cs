/*
 * Drives a running game through travel and progression: map teleports and scene loads, unlocks and
 * location upgrades with their coin, plant and crystal costs, attic decoration through the
 * delivery shop and storage, heroine and outfit choice, and the rain and time spells. Each test
 * resolves models from the Game it opens, then either clicks GUI paths or calls the models
 * directly, advances frames, and reads the screen dump or model state. Several tests end with a
 * Restart to prove the change was saved and loaded again. The helpers switch on tutorial-gated GUI
 * controls before clicking them.
 */
using System.Linq;
using System.Reflection;
using DRARITEC.Patrol.ClothesChanger;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Magic;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// Moving about the world: teleports and the map, location unlocks and upgrades, the attic's
	/// decoration, the heroine and magic.
	/// </summary>
	[Collection("Game")]
	public class WorldTests
	{
		/// <summary>
		/// Path prefixes into the screen dump; each ends in a slash so a control's name can be
		/// appended, and "(Clone)" matches the name Unity gives an instantiated prefab.
		/// </summary>
		const string MapView = "GuiRoot/Camera/MapView(Clone)/";
		const string Ac = "GuiRoot/Camera/AtticCustomization(Clone)/";
		const string Girls = "GuiRoot/Camera/CharacterChoosePanel(Clone)/";
		const string Magic = "GuiRoot/Camera/HUD(Clone)/MagicPanel/";

		static string ActiveScene
		{
			// Read on every access, so it reflects any load that finished during the last wait.
			get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; }
		}

		// The screen shows the text within a few seconds (a message's button waits for its text).
		static void WaitFor(string text)
		{
			// The screen is checked before each batch, so this returns at once if the text is
			// already there; after 30 batches of 10 frames (300 frames) it gives up silently and
			// the caller's assertions report the miss.
			for (int i = 0; i < 30 && !GameStart.Screen().Contains(text); i++)
			{
				GameStart.RunFrames(10);
			}
		}

		// The HUD's map button, once the tutorial has shown it.
		static void OpenMap(Game game)
		{
			// The button only works once its control state is on, so the state is set first; the
			// click then opens MapView.
			game.Resolve<GuiControlsManager>().SetGuiControlState(GuiControlID.MapButton, true);
			Game.Click("GuiRoot/Camera/HUD(Clone)/MapButton");
		}

		// The attic scene's slot view (AtticView) zooms to a slot and reports it through the 3D
		// controller; scenes are empty here, so the test reports it as that view would.
		static void ZoomToSlot(Game game, int slot, DecorType decorType)
		{
			var controller = game.Resolve<IAttic3DController>();
			// OnSlotClick is non-public, so it is found by reflection on the runtime type; if its
			// name or parameters change, GetMethod returns null and the Invoke throws.
			controller.GetType().GetMethod("OnSlotClick", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(controller, new object[] { slot, decorType });
			// One frame lets the attic GUI react to the reported slot before the caller reads the
			// screen.
			GameStart.RunFrames(1);
		}

		static void GoToAttic(Game game)
		{
			// Goes through the scene manager directly rather than the map, then waits so the
			// caller can click the attic's GUI at once.
			game.Resolve<ISceneManager>().LoadScene(Teleport.TELEPORT_ATTIC);
			GameStart.Wait(2);
		}

		// The HUD's magic crystal opens the spells, once the tutorial has shown them.
		static void OpenSpells(Game game)
		{
			var controls = game.Resolve<GuiControlsManager>();
			// The magic control and both spell buttons are switched on, so that the collapse
			// button and each spell button can be clicked.
			controls.SetGuiControlState(GuiControlID.MagicControl, true);
			controls.SetGuiControlState(GuiControlID.BlueMagicButtonInMagicPanel, true);
			controls.SetGuiControlState(GuiControlID.RedMagicButtonInMagicPanel, true);
			Game.Click(Magic + "CollapseButton");
		}

		[Fact]
		public void MapTeleportFadesIntoTheCityAndARestartReturnsThere()
		{
			using (var game = new Game())
			{
				var scenes = game.Resolve<ISceneManager>();
				// Both handlers are attached before the click, so no event of this teleport is
				// missed; arrived keeps the last teleport reported.
				int fades = 0;
				var arrived = Teleport.EMPTY;
				game.Resolve<FaderMediator>().FadeComplete += () => fades++;
				scenes.OnTeleportComplete += teleport => arrived = teleport;

				OpenMap(game);
				Game.Click(MapView + "Map/Teleports/City");
				GameStart.Wait(3);

				// The fade ends once going in, before the load, and once coming out after it.
				Assert.Equal(2, fades);
				Assert.Equal(Teleport.TELEPORT_CITY, arrived);
				Assert.Equal("LOC_City", ActiveScene);
				Assert.False(scenes.IsInLoadProcess);
				Assert.Equal(Teleport.TELEPORT_CITY, game.Resolve<PlayerModel>().LastVisitedTeleportName);
				Assert.DoesNotContain(MapView, GameStart.Screen());
				Assert.Empty(EngineHost.Exceptions);

				// The last visited teleport was saved as the city, so the restart must land there
				// again.
				game.Restart(2.5f);
				Assert.Equal("LOC_City", ActiveScene);
			}
		}

		[Fact]
		public void ATeleportAskedForWhileOneLoadsIsDroppedAndTheAtticLoadsItsLevelScene()
		{
			using (var game = new Game())
			{
				var scenes = game.Resolve<ISceneManager>();
				scenes.LoadScene(Teleport.TELEPORT_ATTIC);
				// This request arrives while the attic load is still running; the asserts show it
				// is dropped, since the scene, the current teleport and the last visited teleport
				// all name the attic.
				scenes.LoadScene(Teleport.TELEPORT_FOREST);
				GameStart.Wait(2);

				// A fresh attic is at level 0, and its scene name carries that level.
				Assert.Equal("LOC_Attic_Level0", ActiveScene);
				Assert.Equal(Teleport.TELEPORT_ATTIC, scenes.CurrentScene);
				Assert.Equal(Teleport.TELEPORT_ATTIC, game.Resolve<PlayerModel>().LastVisitedTeleportName);
			}
		}

		[Fact]
		public void MapShowsTheParkTeleportOnlyOnceTheParkGateIsUnlocked()
		{
			using (var game = new Game())
			{
				OpenMap(game);
				string screen = GameStart.Screen();
				// City, Attic and Forest are present from the start; Park is absent entirely, not
				// merely disabled.
				Assert.Contains(MapView + "Map/Teleports/City [button]", screen);
				Assert.Contains(MapView + "Map/Teleports/Attic [button]", screen);
				Assert.Contains(MapView + "Map/Teleports/Forest [button]", screen);
				Assert.DoesNotContain(MapView + "Map/Teleports/Park", screen);

				// ForceCompleteUnlock skips price and waiting; one frame lets the open map redraw
				// its teleports without being reopened.
				game.Resolve<UnlocksModel>().ForceCompleteUnlock(UnlockID.UL_City_ParkGate);
				GameStart.RunFrames(1);

				Assert.Contains(MapView + "Map/Teleports/Park [button]", GameStart.Screen());
			}
		}

		[Fact]
		public void LocationInfoShowsLockedUnlocksAsDisabledRows()
		{
			using (var game = new Game())
			{
				OpenMap(game);
				Game.Click(MapView + "Map/LocationInfo/City");
				string screen = GameStart.Screen();
				// The city has five entries, one done: row 1 is the city itself, enabled, and row
				// 2 is the locked park gate, which appears only under Disabled.
				Assert.Contains(MapView + "Info/UpgradeCounter label=\"(1/5)\"", screen);
				Assert.Contains(MapView + "Info/Rows/Row1/Enabled/Name label=\"City\"", screen);
				Assert.Contains(MapView + "Info/Rows/Row2/Disabled/Name label=\"Park gate\"", screen);
				Assert.DoesNotContain(MapView + "Info/Rows/Row2/Enabled", screen);
				Assert.Empty(EngineHost.Exceptions);

				// BackButton returns to the map inside the same MapView instead of closing it.
				Game.Click(MapView + "Info/BackButton");
				Assert.Contains(MapView + "Map/Teleports/City [button]", GameStart.Screen());
			}
		}

		[Fact]
		public void ParkGateUnlockTakesItsPlantsAndCoinsAndOnceCompleteIsSaved()
		{
			using (var game = new Game())
			{
				var unlocks = game.Resolve<UnlocksModel>();
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				var currency = game.Resolve<CurrencyModel>();
				var settings = game.Resolve<ProjectSettingsDB>();
				var completed = UnlockID.Nothing;
				unlocks.UnlockComplete += id => completed = id;
				// The requirement names the dandelion group: any of its stars count.
				inventory.Add("Plant_Dandelion_1", 2);
				inventory.Add("Plant_Dandelion_4", 1);

				unlocks.StartUnlock(UnlockID.UL_City_ParkGate);
				Assert.Equal(UnlockState.InProgress, unlocks.GetUnlockState(UnlockID.UL_City_ParkGate));
				// Starting pays the 100-coin price at once.
				Assert.Equal(settings.StartSoftCurrencyAmount - 100, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(0, inventory.GetQuantity("Plant_Dandelion_1"));
				Assert.Equal(0, inventory.GetQuantity("Plant_Dandelion_4"));

				// The price is read before skipping, from the seconds still left; skipPrice > 0
				// keeps the hard-currency check from passing with a free skip.
				int skipPrice = settings.GetHardCountBySeconds(unlocks.GetUnlockSecondsTillFinish(UnlockID.UL_City_ParkGate));
				unlocks.SkipUnlockWaiting(UnlockID.UL_City_ParkGate);
				Assert.Equal(UnlockState.Finished, unlocks.GetUnlockState(UnlockID.UL_City_ParkGate));
				Assert.True(skipPrice > 0);
				Assert.Equal(settings.StartHardCurrencyAmount - skipPrice, currency.GetCurrentCurrency(CurrencyType.Hard));

				// The skip only moves the unlock to Finished; CompleteUnlock is a separate step
				// that raises UnlockComplete and sets Complete, which the restart must keep.
				unlocks.CompleteUnlock(UnlockID.UL_City_ParkGate);
				Assert.Equal(UnlockID.UL_City_ParkGate, completed);
				game.Restart(1);
				Assert.Equal(UnlockState.Complete, game.Resolve<UnlocksModel>().GetUnlockState(UnlockID.UL_City_ParkGate));
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void AnUnlockWaitsForItsCollectablesAndOnlyOneRunsAtATime()
		{
			using (var game = new Game())
			{
				var unlocks = game.Resolve<UnlocksModel>();
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				var currency = game.Resolve<CurrencyModel>();
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);

				inventory.Add("Plant_Dandelion_1", 2);
				unlocks.StartUnlock(UnlockID.UL_City_ParkGate);
				// Two dandelions are one short, so the start is refused and neither coins nor
				// plants are taken.
				Assert.Equal(UnlockState.Available, unlocks.GetUnlockState(UnlockID.UL_City_ParkGate));
				Assert.Equal(soft, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(2, inventory.GetQuantity("Plant_Dandelion_1"));

				inventory.Add("Plant_Fern_1", 2);
				unlocks.StartUnlock(UnlockID.UL_Forest_BusStop);
				Assert.Equal(UnlockState.InProgress, unlocks.GetUnlockState(UnlockID.UL_Forest_BusStop));

				inventory.Add("Plant_Dandelion_1", 1);
				// Three dandelions are now held, yet while the forest unlock is in progress the
				// check reports false, and a second start leaves the park gate Available with its
				// plants untouched.
				Assert.False(unlocks.CheckIfHasEnoughCollectables(UnlockID.UL_City_ParkGate));
				unlocks.StartUnlock(UnlockID.UL_City_ParkGate);
				Assert.Equal(UnlockState.Available, unlocks.GetUnlockState(UnlockID.UL_City_ParkGate));
				Assert.Equal(3, inventory.GetQuantity("Plant_Dandelion_1"));
			}
		}

		[Fact]
		public void AtticUpgradePaysItsPriceAndItsNewLevelAddsSlots()
		{
			using (var game = new Game())
			{
				var upgrades = game.Resolve<LocationUpgradesModel>();
				var attic = game.Resolve<AtticModel>();
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				var currency = game.Resolve<CurrencyModel>();
				var settings = game.Resolve<ProjectSettingsDB>();
				// A level-0 attic has 2 frame slots; reaching level 1 raises this to 4.
				Assert.Equal(2, attic.AtticSlots.GetSlotCountForType(DecorType.Frame));
				inventory.Add("Plant_Dandelion_1", 3);

				upgrades.StartLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);
				Assert.Equal(LocationUpgradeState.InProgress, upgrades.GetLocationUpgradeState(LocationUpgradeID.UP_Attic_Attic));
				// The attic upgrade costs 200 coins and the three dandelions.
				Assert.Equal(settings.StartSoftCurrencyAmount - 200, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(0, inventory.GetQuantity("Plant_Dandelion_1"));

				int skipPrice = settings.GetHardCountBySeconds(upgrades.GetLocationUpgradeSecondsTillFinish(LocationUpgradeID.UP_Attic_Attic));
				upgrades.SkipLocationUpgradeWaiting(LocationUpgradeID.UP_Attic_Attic);
				Assert.Equal(settings.StartHardCurrencyAmount - skipPrice, currency.GetCurrentCurrency(CurrencyType.Hard));
				upgrades.CompleteLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);

				// Two more levels remain, so the upgrade is ready for the next one.
				Assert.Equal(1, attic.Level);
				Assert.Equal(LocationUpgradeState.Ready, upgrades.GetLocationUpgradeState(LocationUpgradeID.UP_Attic_Attic));
				Assert.Equal(4, attic.AtticSlots.GetSlotCountForType(DecorType.Frame));
				game.Restart(1);
				Assert.Equal(1, game.Resolve<AtticModel>().Level);
				Assert.Equal(4, game.Resolve<AtticModel>().AtticSlots.GetSlotCountForType(DecorType.Frame));
			}
		}

		[Fact]
		public void AnUpgradeAtItsLastLevelIsCompleteAndOneWithoutTheCoinsDoesNotStart()
		{
			using (var game = new Game())
			{
				var upgrades = game.Resolve<LocationUpgradesModel>();
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				var currency = game.Resolve<CurrencyModel>();
				inventory.Add("Plant_Fern_1", 3);
				inventory.Add("Plant_Dandelion_1", 3);

				// The beach upgrade has only one level, so completing it gives Complete at level 1
				// rather than Ready.
				upgrades.StartLocationUpgrade(LocationUpgradeID.UP_City_Beach);
				upgrades.SkipLocationUpgradeWaiting(LocationUpgradeID.UP_City_Beach);
				upgrades.CompleteLocationUpgrade(LocationUpgradeID.UP_City_Beach);
				Assert.Equal(LocationUpgradeState.Complete, upgrades.GetLocationUpgradeState(LocationUpgradeID.UP_City_Beach));
				Assert.Equal(1, upgrades.GetLocationUpgradeCurrentLevel(LocationUpgradeID.UP_City_Beach));

				// Spends all but 199 coins; the billboard start is refused and neither the 199
				// coins nor the 3 dandelions are taken.
				currency.SpendCurrency(currency.GetCurrentCurrency(CurrencyType.Soft) - 199, CurrencyType.Soft);
				upgrades.StartLocationUpgrade(LocationUpgradeID.UP_City_Billboard);
				Assert.Equal(LocationUpgradeState.Ready, upgrades.GetLocationUpgradeState(LocationUpgradeID.UP_City_Billboard));
				Assert.Equal(199, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(3, inventory.GetQuantity("Plant_Dandelion_1"));
			}
		}

		[Fact]
		public void AFrameBoughtForAnAtticSlotIsDeliveredPlacedAndKept()
		{
			using (var game = new Game())
			{
				var currency = game.Resolve<CurrencyModel>();
				var settings = game.Resolve<ProjectSettingsDB>();
				GoToAttic(game);
				// Slot 0 of the frame type is zoomed, so the bought frame has a slot to go to.
				ZoomToSlot(game, 0, DecorType.Frame);

				Game.Click(Ac + "Storage/DeliveryShopButton");
				Game.Click(Ac + "DeliveryShop/Scroll/Content/Frame_Sunset");
				Game.Click(Ac + "Central/BuyButton");
				// The delivery shop adds its mark-up to the frame's 150 coins; delivery takes an hour.
				Assert.Equal(settings.StartSoftCurrencyAmount - Mathf.CeilToInt(150 * settings.DeliveryShopMod), currency.GetCurrentCurrency(CurrencyType.Soft));
				// Single proves exactly one storage item was made. While in delivery, its storage
				// row is named by this StorageId, and the slot holds the StorageId rather than the
				// item id.
				string storageId = game.Resolve<AtticModel>().Storage.StorageItems.Single().StorageId;
				Assert.Contains(Ac + "Storage/Scroll/Content/" + storageId + "/SkipButton/Price label=\"20\"", GameStart.Screen());

				// The skip asks for confirmation in an Alert; confirming pays the 20 crystals,
				// delivers the frame and places it in the zoomed slot.
				Game.Click(Ac + "Storage/Scroll/Content/" + storageId + "/SkipButton");
				Game.Click("GuiRoot/Camera/Alert(Clone)/ConfirmButton");
				GameStart.RunFrames(1);

				Assert.Equal(settings.StartHardCurrencyAmount - 20, currency.GetCurrentCurrency(CurrencyType.Hard));
				// Once delivered, the storage row is named by the item id Frame_Sunset and marked
				// Selected.
				Assert.Contains(Ac + "Storage/Scroll/Content/Frame_Sunset/Selected", GameStart.Screen());
				Assert.Equal(storageId, game.Resolve<AtticModel>().AtticSlots.GetItemsInSlotsByType(DecorType.Frame)[0]);
				game.Restart(1);
				Assert.Equal(storageId, game.Resolve<AtticModel>().AtticSlots.GetItemsInSlotsByType(DecorType.Frame)[0]);
			}
		}

		[Fact]
		public void AVaseSlotOffersOnlyDeliveredVasesAndItsClearButtonEmptiesIt()
		{
			using (var game = new Game())
			{
				var trade = game.Resolve<TradeModel>();
				// The three purchases differ in item type and in TryBuy's third argument; only
				// Vase_Tulips is both a vase and bought with true, and only it is listed for the
				// vase slot.
				trade.TryBuy("Frame_Owl", 1, true, false);
				trade.TryBuy("Vase_Tulips", 1, true, false);
				trade.TryBuy("Vase_Roses", 1, false, false);
				GoToAttic(game);
				ZoomToSlot(game, 0, DecorType.Vase);

				string screen = GameStart.Screen();
				Assert.Contains(Ac + "Storage/Scroll/Content/Vase_Tulips [button]", screen);
				Assert.DoesNotContain(Ac + "Storage/Scroll/Content/Frame_Owl", screen);
				Assert.DoesNotContain(Ac + "Storage/Scroll/Content/Vase_Roses", screen);

				Game.Click(Ac + "Storage/Scroll/Content/Vase_Tulips");
				var slots = game.Resolve<AtticModel>().AtticSlots;
				// The StorageId is looked up by item id so it can be compared with what slot 0
				// holds.
				string tulips = game.Resolve<AtticModel>().Storage.StorageItems.Single(x => x.ItemId == "Vase_Tulips").StorageId;
				Assert.Equal(tulips, slots.GetItemsInSlotsByType(DecorType.Vase)[0]);

				Game.Click(Ac + "ClearSlotButton");
				// Clearing removes key 0 from the slot map rather than leaving an empty entry.
				Assert.False(slots.GetItemsInSlotsByType(DecorType.Vase).ContainsKey(0));
			}
		}

		[Fact]
		public void PickingMashaInTheAtticMakesHerTheHeroineAndTheSaveKeepsHer()
		{
			using (var game = new Game())
			{
				var player = game.Resolve<PlayerModel>();
				// Counting OnCharacterChange tells a cancelled choice (0) from a confirmed one
				// (1).
				int changes = 0;
				player.OnCharacterChange += () => changes++;
				// Switched on before the load, so the girls panel is available on arrival in the
				// attic.
				game.Resolve<GuiControlsManager>().SetGuiControlState(GuiControlID.GirlsAtticSelection, true);
				GoToAttic(game);

				// Cancel closes the window and leaves the heroine as she was.
				Game.Click(Girls + "Girls/Varya");
				Game.Click(Girls + "ChooseWindow/CancelButton");
				Assert.DoesNotContain(Girls + "ChooseWindow", GameStart.Screen());
				Assert.Equal(0, changes);

				Game.Click(Girls + "Girls/Masha");
				Assert.Contains(Girls + "ChooseWindow/OkButton [button]", GameStart.Screen());
				Game.Click(Girls + "ChooseWindow/OkButton");

				Assert.Equal(1, changes);
				Assert.Equal(CharacterType.Masha, player.Character);
				string screen = GameStart.Screen();
				Assert.Contains(Girls + "Girls/Masha/Selected", screen);
				Assert.DoesNotContain(Girls + "ChooseWindow", screen);
				game.Restart(1);
				Assert.Equal(CharacterType.Masha, game.Resolve<PlayerModel>().Character);
			}
		}

		[Fact]
		public void AnOutfitNotYetBoughtCostsItsCrystalsBeforeItCanBeWorn()
		{
			using (var game = new Game())
			{
				var currency = game.Resolve<CurrencyModel>();
				var clothes = game.Resolve<ClothesSwitcherModel>();
				// Fifty crystals are added so the 50-crystal outfit is affordable whatever the
				// start amount; hard is read after the gain.
				currency.GainCurrency(50, CurrencyType.Hard);
				int hard = currency.GetCurrentCurrency(CurrencyType.Hard);
				game.Resolve<GuiControlsManager>().SetGuiControlState(GuiControlID.GirlsAtticSelection, true);
				GoToAttic(game);

				Game.Click(Girls + "Girls/Alyonka");
				// RightButton moves to Alyonka's next outfit, which is not owned, so BuyButton
				// with its cost replaces OkButton.
				Game.Click(Girls + "ChooseWindow/RightButton");
				string screen = GameStart.Screen();
				Assert.Contains(Girls + "ChooseWindow/BuyButton/Cost label=\"50\"", screen);
				Assert.DoesNotContain(Girls + "ChooseWindow/OkButton", screen);

				Game.Click(Girls + "ChooseWindow/BuyButton");
				Game.Click("GuiRoot/Camera/Alert(Clone)/ConfirmButton");
				Assert.Equal(hard - 50, currency.GetCurrentCurrency(CurrencyType.Hard));
				Assert.True(clothes.Purchased("Prem_Alyonka_1"));

				// After the purchase OkButton appears, and it makes both the outfit and Alyonka
				// current.
				Game.Click(Girls + "ChooseWindow/OkButton");
				Assert.Equal("Prem_Alyonka_1", clothes.GetCurrentClothes()[CharacterType.Alyonka]);
				Assert.Equal(CharacterType.Alyonka, game.Resolve<PlayerModel>().Character);
			}
		}

		[Fact]
		public void RainSpellAfterItsFirstDialogueMakesItRainForFreeAndOutlastsARestart()
		{
			using (var game = new Game())
			{
				var nature = game.Resolve<NatureController>();
				var currency = game.Resolve<CurrencyModel>();
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);
				int hard = currency.GetCurrentCurrency(CurrencyType.Hard);
				// Forcing clear weather first makes the change to rain observable.
				nature.SwitchWeather(Weather.Clear);

				OpenSpells(game);
				Game.Click(Magic + "Spells/Nature/Button");
				// The first cast plays a dialogue, and the weather stays clear until its Continue
				// button is clicked.
				WaitFor("GuiRoot/Camera/Dialogue/NpcMessage/ContinueButton [button]");
				Assert.Contains("GuiRoot/Camera/Dialogue/NpcMessage/Message label=\"Let it rain!\"", GameStart.Screen());
				Assert.Equal(Weather.Clear, nature.Weather);
				Game.Click("GuiRoot/Camera/Dialogue/NpcMessage/ContinueButton");
				GameStart.Wait(1.5f);

				Assert.Equal(Weather.Rain, nature.Weather);
				// Neither balance changes, so the cast is free.
				Assert.Equal(soft, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(hard, currency.GetCurrentCurrency(CurrencyType.Hard));
				// The spell's start is saved: its effect and then its recharge run from it.
				Assert.NotNull(game.Resolve<MagicModel>().GetSpellState(SpellType.NatureChange));
				game.Restart(1);
				Assert.Equal(Weather.Rain, game.Resolve<NatureController>().Weather);
				Assert.True(game.Resolve<ActiveSpellManager>().IsActiveRainEffect);
			}
		}

		[Fact]
		public void TimeSpellTurnsMorningToEveningAndARepeatCastSkipsTheDialogue()
		{
			using (var game = new Game())
			{
				var nature = game.Resolve<NatureController>();
				// Morning is set so the spell's move to Evening can be seen.
				nature.SetLichtCycle(LightCycle.Morning);
				// Cast once before, with its recharge long over.
				game.Resolve<MagicModel>().StartTimeMagic(SpellType.TimeChange).SpellStart = System.DateTime.UtcNow.AddDays(-1);

				OpenSpells(game);
				Game.Click(Magic + "Spells/Time/Button");
				// Because the spell has been cast before, no dialogue line is shown, and the
				// effect begins without a Continue click.
				Assert.DoesNotContain("label=\"Time, move on!\"", GameStart.Screen());
				GameStart.Wait(1.5f);

				Assert.Equal(LightCycle.Evening, nature.LightCycle);
				Assert.True(game.Resolve<ActiveSpellManager>().IsActiveTimeChangeEffect);
			}
		}
	}
}
