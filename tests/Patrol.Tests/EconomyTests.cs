/*
 * Inventory, capacity and shop rules are checked on a live game. Each test starts a fresh Game and
 * changes items or currency through resolved models or screen clicks. It then compares model
 * values, fields of the saved GameState and labels in the screen dump. Collecting goes through
 * TakePhoto, which drives the photo path used in play and fails at once on any engine exception.
 * The assertions take a fresh profile to hold 500 soft and 20 hard currency and 16 inventory
 * slots, with each capacity purchase adding 8.
 */
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.UI.MiniGames;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// This class shares the Game collection with the other game tests, so none of them run in
	/// parallel.
	/// </summary>
	[Collection("Game")]
	public class EconomyTests
	{
		/// <summary>
		/// These are screen-dump path prefixes. Shop2D and ShopTransaction carry no clone suffix,
		/// unlike the panels instantiated from prefabs.
		/// </summary>
		const string Alert = "GuiRoot/Camera/Alert(Clone)";
		const string Inventory = "GuiRoot/Camera/Inventory(Clone)";
		const string Shop = "GuiRoot/Camera/Shop2D";
		const string Transaction = "GuiRoot/Camera/ShopTransaction";

		/// <summary>
		/// The collected item id is the group name, an underscore and the star count, so Fam_Cat
		/// with 2 stars becomes Fam_Cat_2, as the callers check.
		/// </summary>
		static void TakePhoto(Game game, string group, int stars)
		{
			// The tutorial hands the first camera (SetToolToPlayer); then, as CollectablesManager does
			// when a familiar is tapped and its photo is taken.
			game.Resolve<ToolsModel>().CameraLevel = 1;
			var photo = game.Resolve<PhotoMediator>();
			photo.CollectName = group;
			photo.Show();
			game.Resolve<CharacterControl>().CollectFamiliar(group, stars);
			GameStart.RunFrames(1);
			// An exception logged during the collecting frame fails the caller here, before its
			// own assertions run.
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void CollectedFamiliarGoesIntoTheInventoryAndTheSaveAndSurvivesARestart()
		{
			using (var game = new Game())
			{
				var items = game.Resolve<IPlayerItemsModel>();
				// Two charges go in so the photo's use of one shows as the count falling from 2 to
				// 1.
				items.Inventory.Add("CameraCharge", 2);

				TakePhoto(game, "Fam_Cat", 2);

				Assert.Equal(1, items.GetConcreteItemQuantity("Fam_Cat_2"));
				// One stack means only the familiar takes a slot; the remaining charge does not.
				Assert.Equal(1, items.Inventory.StacksCount);
				Assert.Equal(1, items.GetCameraChargesCount);
				var state = game.Resolve<ISaveController>().GameState;
				// The save holds the inventory as parallel key and value lists, so the quantity is
				// read at the key's index.
				int index = state.InventoryKeys.IndexOf("Fam_Cat_2");
				Assert.Equal(1, state.InventoryValues[index]);

				// After the restart the same checks run on the game loaded from the save. The
				// inventory panel must show both the item's quantity and the one used stack.
				game.Restart(1);
				items = game.Resolve<IPlayerItemsModel>();
				Assert.Equal(1, items.GetConcreteItemQuantity("Fam_Cat_2"));
				Assert.Equal(1, items.GetCameraChargesCount);
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);
				string screen = GameStart.Screen();
				Assert.Contains(Inventory + "/Scroll/Grid/Fam_Cat_2/Quantity label=\"1\"", screen);
				Assert.Contains(Inventory + "/Stacks/Current label=\"1\"", screen);
			}
		}

		[Fact]
		public void FullInventoryRefusesACollectedItemAndCancelLeavesItOut()
		{
			using (var game = new Game())
			{
				var items = game.Resolve<IPlayerItemsModel>();
				var currency = game.Resolve<CurrencyModel>();
				// One owl in a one-slot inventory leaves no room, so the next collected item is
				// refused.
				items.Inventory.Add("Fam_Owl_1", 1);
				items.Inventory.Capacity = 1;

				TakePhoto(game, "Fam_Cat", 1);

				Assert.Equal(0, items.GetConcreteItemQuantity("Fam_Cat_1"));
				string screen = GameStart.Screen();
				Assert.Contains(Alert + "/Message label=\"SCRIPTABLE_TEXTDB_TEXT_NOSTORAGE\"", screen);
				// The confirm label is the buy text key followed directly by the current capacity
				// price, with no space between them.
				Assert.Contains(Alert + "/ConfirmButton/Label label=\"SCRIPTABLE_TEXTDB_TEXT_BUY" + items.GetPriceToIncreaseCapacity + "\"", screen);

				// Closing the alert is the cancel: no slot is bought, the 20 hard currency is
				// untouched, the item stays out and IsActivatePermoment stays false.
				Game.Click(Alert + "/CloseButton");
				Assert.Equal(0, items.GetConcreteItemQuantity("Fam_Cat_1"));
				Assert.Equal(1, items.Inventory.Capacity);
				Assert.Equal(20, currency.GetCurrentCurrency(CurrencyType.Hard));
				Assert.False(game.Resolve<PermomentCollectModel>().IsActivatePermoment);
			}
		}

		[Fact]
		public void FullInventoryAlertBuysEightSlotsAndThenCollectsTheItem()
		{
			using (var game = new Game())
			{
				var items = game.Resolve<IPlayerItemsModel>();
				items.Inventory.Add("Fam_Owl_1", 1);
				items.Inventory.Capacity = 1;

				TakePhoto(game, "Fam_Cat", 1);
				// Confirming buys 8 slots (1 to 9) for 10 of the 20 hard currency, then collects
				// the refused familiar.
				Game.Click(Alert + "/ConfirmButton");

				Assert.Equal(9, items.Inventory.Capacity);
				Assert.Equal(10, game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Hard));
				Assert.Equal(1, items.GetConcreteItemQuantity("Fam_Cat_1"));
			}
		}

		[Fact]
		public void IncreaseButtonPaysTheFirstLevelPriceForEightSlotsAndTheLevelIsSaved()
		{
			using (var game = new Game())
			{
				// HardToUpInventory gives the price per purchase level: the first purchase pays
				// prices[0], and the button then shows prices[1].
				var prices = game.Resolve<UpInventorySettings>().HardToUpInventory.ToArray();
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);
				Assert.Contains(Inventory + "/IncreaseButton/Price label=\"" + prices[0] + "\"", GameStart.Screen());

				Game.Click(Inventory + "/IncreaseButton");
				// The increase button only opens an alert; the purchase happens on the alert's
				// confirm.
				Game.Click(Alert + "/ConfirmButton");

				var items = game.Resolve<IPlayerItemsModel>();
				Assert.Equal(24, items.Inventory.Capacity);
				Assert.Equal(20 - prices[0], game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Hard));
				string screen = GameStart.Screen();
				Assert.Contains(Inventory + "/Stacks/Max label=\"24\"", screen);
				Assert.Contains(Inventory + "/IncreaseButton/Price label=\"" + prices[1] + "\"", screen);

				// The bought level is saved, so after the restart the capacity stays 24 and the
				// price asked is still the second level's.
				game.Restart(1);
				items = game.Resolve<IPlayerItemsModel>();
				Assert.Equal(24, items.Inventory.Capacity);
				Assert.Equal(prices[1], items.GetPriceToIncreaseCapacity);
			}
		}

		[Fact]
		public void IncreaseWithTooFewCrystalsFailsSendsToTheBankAndChangesNothing()
		{
			using (var game = new Game())
			{
				var currency = game.Resolve<CurrencyModel>();
				// 20 minus 15 leaves 5, less than the first-level price of 10, so the purchase
				// must fail.
				currency.SpendCurrency(15, CurrencyType.Hard);
				bool failed = false;
				var items = game.Resolve<IPlayerItemsModel>();
				// IncreaseFailed is the model's signal of a refused purchase; the flag records
				// that it fired.
				items.IncreaseFailed += () => failed = true;
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);

				Game.Click(Inventory + "/IncreaseButton");
				Game.Click(Alert + "/ConfirmButton");

				Assert.True(failed);
				Assert.Equal(16, items.Inventory.Capacity);
				Assert.Equal(5, currency.GetCurrentCurrency(CurrencyType.Hard));
				// Level 0 in the saved GameState shows the failed attempt did not advance the
				// price level.
				Assert.Equal(0, game.Resolve<ISaveController>().GameState.UpInventorySlotLvl);
				Assert.Contains(Alert + "/Message label=\"SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWGEMS\"", GameStart.Screen());
			}
		}

		[Fact]
		public void CapacityPriceRisesLevelByLevelAndStaysAtTheLastPrice()
		{
			using (var game = new Game())
			{
				var prices = game.Resolve<UpInventorySettings>().HardToUpInventory.ToArray();
				var currency = game.Resolve<CurrencyModel>();
				currency.GainCurrency(1000, CurrencyType.Hard);
				var items = game.Resolve<IPlayerItemsModel>();

				// The loop makes one call more than there are prices. The expected list is the
				// table followed by its last price again, so a level past the end keeps charging
				// the last price. With three prices, four calls would give 16 + 32 = 48 slots.
				var paid = new int[prices.Length + 1];
				for (int i = 0; i < paid.Length; i++)
				{
					int before = currency.GetCurrentCurrency(CurrencyType.Hard);
					// The model is called directly, without the alert that the button opens. Each
					// payment is measured as the drop in hard currency, so a refused call would
					// show as 0 paid.
					items.IncreaseInventoryCapacity();
					paid[i] = before - currency.GetCurrentCurrency(CurrencyType.Hard);
				}

				Assert.Equal(prices.Concat(new[] { prices.Last() }), paid);
				Assert.Equal(16 + 8 * paid.Length, items.Inventory.Capacity);
			}
		}

		[Fact]
		public void BuyingAWareInTheShopSpendsItsPriceAndDeliversIt()
		{
			using (var game = new Game())
			{
				// The park showcase lists the dandelion at 8 soft.
				game.OpenShop("Showcase_Park");
				Assert.Contains(Shop + "/Scroll/Grid/Plant_Dandelion_1/Price label=\"8\"", GameStart.Screen());

				// Clicking a ware opens the transaction window. The trade happens only on its
				// confirm, taking 500 down to 492.
				Game.Click(Shop + "/Scroll/Grid/Plant_Dandelion_1");
				Game.Click(Transaction + "/Window/ConfirmButton");

				Assert.Equal(492, game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(1, game.Resolve<IPlayerItemsModel>().GetConcreteItemQuantity("Plant_Dandelion_1"));
				Assert.Contains(Shop + "/Currency/Soft label=\"492\"", GameStart.Screen());
			}
		}

		[Fact]
		public void ShopRefusesAWareThePlayerCannotPayForAndSendsToTheBank()
		{
			using (var game = new Game())
			{
				var currency = game.Resolve<CurrencyModel>();
				// 500 minus 495 leaves 5, below the dandelion's price of 8.
				currency.SpendCurrency(495, CurrencyType.Soft);
				game.OpenShop("Showcase_Park");

				Game.Click(Shop + "/Scroll/Grid/Plant_Dandelion_1");
				Game.Click(Transaction + "/Window/ConfirmButton");

				Assert.Equal(5, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(0, game.Resolve<IPlayerItemsModel>().GetConcreteItemQuantity("Plant_Dandelion_1"));
				Assert.Contains(Alert + "/Message label=\"SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWCOINS\"", GameStart.Screen());

				// The trade itself refuses too, whoever calls it.
				Assert.False(game.Resolve<TradeModel>().TryBuy("Plant_Dandelion_1", 1, false, false));
				Assert.Equal(5, currency.GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(0, game.Resolve<IPlayerItemsModel>().GetConcreteItemQuantity("Plant_Dandelion_1"));
			}
		}

		[Fact]
		public void ChargesBoughtInTheShopCountUpAndTakeNoSlot()
		{
			using (var game = new Game())
			{
				var items = game.Resolve<IPlayerItemsModel>();
				// Zero capacity shows that charges need no free slot, since a collected item is
				// refused when the inventory is full.
				items.Inventory.Capacity = 0;
				game.OpenShop("Showcase_City");

				Game.Click(Shop + "/Scroll/Grid/CameraCharge");
				Game.Click(Transaction + "/Window/ConfirmButton");
				Game.Click(Shop + "/Scroll/Grid/SickleCharge");
				Game.Click(Transaction + "/Window/ConfirmButton");

				Assert.Equal(1, items.GetCameraChargesCount);
				Assert.Equal(1, items.GetSickleChargesCount);
				Assert.Equal(0, items.Inventory.StacksCount);
				// The two charges together cost 10 of the 500 soft. The save keeps them as
				// separate counters, not as inventory entries.
				Assert.Equal(490, game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Soft));
				var state = game.Resolve<ISaveController>().GameState;
				Assert.Equal(1, state.InventoryCameraCharges);
				Assert.Equal(1, state.InventorySickleCharges);
			}
		}

		[Fact]
		public void SellingACollectedItemPaysHalfItsStarPriceRoundedUpAndRemovesIt()
		{
			using (var game = new Game())
			{
				var items = game.Resolve<IPlayerItemsModel>();
				TakePhoto(game, "Fam_Cat", 2);
				game.OpenShop("Showcase_City");

				// ModeButton switches the shop to the player's own items, where the collected
				// familiar is listed for sale.
				Game.Click(Shop + "/ModeButton");
				Game.Click(Shop + "/Scroll/Grid/Fam_Cat_2");
				Game.Click(Transaction + "/Window/ConfirmButton");

				// Price 20 x SellingMod 0.5 x two-star mod 1.25 = 12.5, paid rounded up.
				Assert.Equal(500 + 13, game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Soft));
				Assert.Equal(0, items.GetConcreteItemQuantity("Fam_Cat_2"));
				// The sold item leaves the save's key list entirely rather than staying there with
				// quantity 0.
				Assert.DoesNotContain("Fam_Cat_2", game.Resolve<ISaveController>().GameState.InventoryKeys);
			}
		}
	}
}
