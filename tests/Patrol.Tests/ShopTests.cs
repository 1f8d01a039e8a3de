/*
 * Buys and sells through the same clicks a player makes: on the 2D showcase, on a 3D shop slot
 * built in code, and in the hard shop. After each purchase it checks money, inventory, stock and
 * screen labels. Each fresh Game starts with 500 soft and 20 hard currency, and the assertions
 * subtract from those balances. BuyInDialog drives the quantity dialog through its scroll bar.
 * PlaceMainShop uses Child and Game.Set to assemble the 3D shop's object tree and private fields
 * before activating it.
 */
using System.Linq;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.UserInput.TouchHandler;
using DRARITEC.Patrol.UserInput.TouchProcessor;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// The 2D showcase, the 3D shop's slots, the hard shop, and what buying shows back: offers and
	/// the reward popup.
	/// </summary>
	[Collection("Game")]
	public class ShopTests
	{
		/// <summary>
		/// On-screen paths; Fern is the showcase cell for Plant_Fern_1.
		/// </summary>
		const string Shop = "GuiRoot/Camera/Shop2D";
		const string Transaction = "GuiRoot/Camera/ShopTransaction/Window/";
		const string Fern = Shop + "/Scroll/Grid/Plant_Fern_1";

		// The dialog's quantity slider dragged to its step for that quantity.
		static void BuyInDialog(int quantity, int max)
		{
			// The scroll bar's 0..1 range is spread evenly over quantities 1..max. The value is
			// (quantity-1)/(max-1), so 3 of 5 gives 0.5.
			GameObject.Find(Transaction + "Quantity/ScrollBar").GetComponent<UIScrollBar>().value = (quantity - 1) / (float)(max - 1);
			Game.Click(Transaction + "ConfirmButton");
		}

		static int Soft(Game game)
		{
			return game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Soft);
		}

		[Fact]
		public void FullInventoryBuyKeepsTheMoneyAndTheStock()
		{
			using (var game = new Game())
			{
				var items = game.Resolve<IPlayerItemsModel>();
				// Inventory capacity is set to 1 and the one slot is taken, so a fern cannot fit.
				items.Inventory.Add("Fam_Owl_1", 1);
				items.Inventory.Capacity = 1;
				game.OpenShop("Showcase_Park");

				Game.Click(Fern);
				Game.Click(Transaction + "ConfirmButton");

				// The refused buy leaves the 500 soft, gives no fern and keeps all 5 in stock.
				Assert.Equal(500, Soft(game));
				Assert.Equal(0, items.GetConcreteItemQuantity("Plant_Fern_1"));
				Assert.Equal(5, game.Resolve<ShowcaseModel>().GetWares("Showcase_Park")["Plant_Fern_1"]);
			}
		}

		[Fact]
		public void ShowcaseBuyChargesTheShownPriceLowersTheStockAndRefusesMoreThanIsLeft()
		{
			using (var game = new Game())
			{
				var discounts = game.Resolve<DiscountModel>();
				var showcase = game.Resolve<ShowcaseModel>();
				game.OpenShop("Showcase_Park");
				Assert.Contains(Fern + "/Quantity label=\"5\"", GameStart.Screen());
				// The label must show the discounted buy price from TradeHelper, not a base price.
				int price = game.Resolve<TradeHelper>().GetDiscountedBuyPrice("Showcase_Park", "Plant_Fern_1");
				Assert.Contains(Fern + "/Price label=\"" + price + "\"", GameStart.Screen());

				Game.Click(Fern);
				// Buys 3 of the 5 in stock.
				BuyInDialog(3, 5);

				Assert.Equal(500 - 3 * price, Soft(game));
				Assert.Equal(3, game.Resolve<IPlayerItemsModel>().GetConcreteItemQuantity("Plant_Fern_1"));
				// DiscountModel totals soft spent per showcase; 3 ferns add 3 * price.
				Assert.Equal(3 * price, discounts.GetCurrencySoftSpentTotal("Showcase_Park"));
				Assert.Contains(Fern + "/Quantity label=\"2\"", GameStart.Screen());

				// Asking the model for 3 when 2 are left fails and changes neither the money nor
				// the stock.
				Assert.False(showcase.Buy("Showcase_Park", "Plant_Fern_1", 3));
				Assert.Equal(500 - 3 * price, Soft(game));
				Assert.Equal(2, showcase.GetWares("Showcase_Park")["Plant_Fern_1"]);
			}
		}

		[Fact]
		public void SellPriceShownIsWhatIsPaid()
		{
			using (var game = new Game())
			{
				game.Resolve<IPlayerItemsModel>().Inventory.Add("Fam_Owl_3", 1);
				game.OpenShop("Showcase_City");
				// ModeButton switches the showcase to selling, which lists the player's items with
				// their sell prices.
				Game.Click(Shop + "/ModeButton");
				// The owl's price line is captured before the sale changes the screen.
				string shown = GameStart.Screen().Split('\n').Single(l => l.StartsWith(Shop + "/Scroll/Grid/Fam_Owl_3/Price label="));

				Game.Click(Shop + "/Scroll/Grid/Fam_Owl_3");
				Game.Click(Transaction + "ConfirmButton");

				// Soft gained above 500 must equal the price label shown.
				Assert.EndsWith("label=\"" + (Soft(game) - 500) + "\"", shown);
			}
		}

		[Fact]
		public void ToolUpgradeBoughtInThe3DShopRaisesTheLevelAndSellsTheSlotOut()
		{
			using (var game = new Game())
			{
				var tools = game.Resolve<ToolsModel>();
				// Level 1 is the level the slot upgrades from.
				tools.CameraLevel = 1;
				// A new tool slot opens at the next refresh hour: the day has passed.
				var slots = game.Resolve<ShopsSlotsModel>();
				// A refresh timestamp one hour in the past makes slot 3 due for refresh.
				slots.GetToolShopSlotState(3).RefreshTimestamp = System.DateTime.UtcNow.AddHours(-1);
				var slot = PlaceMainShop();
				GameStart.RunFrames(1);

				// As ShopController does when the shop keeper is tapped.
				game.Resolve<ShopsManager>().EnterShop(ShopID.Main);
				// 1.5 s lets the shop's entry finish so the slot is active.
				GameStart.Wait(1.5f);
				Assert.True(slot.IsActive);
				// As the 3D input caster does when the slot is tapped; the camera zooms in, then the dialog opens.
				slot.GetComponent<ActionTapProcessor>().ProcessTap(TapType.Tap);
				GameStart.Wait(0.7f);
				Game.Click(Transaction + "ConfirmButton");

				// The upgrade costs 300 soft (500 to 200); slot 3 is marked sold out and
				// deactivated.
				Assert.Equal(2, tools.CameraLevel);
				Assert.Equal(200, Soft(game));
				Assert.True(slots.GetToolShopSlotState(3).SoldOut);
				Assert.False(slot.IsActive);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		// The city's main shop with its camera-upgrade slot, as the scene holds it.
		static ShopSlot PlaceMainShop()
		{
			// Built inactive so Shop3D and ShopSlot start only after Game.Set has filled their
			// private fields by name; the strings must match those field names. _slotID 3 matches
			// the slot whose state the test refreshes.
			var shop = new GameObject("MainShop");
			shop.SetActive(false);
			var slots = Child(shop, "Slots");
			var slot = Child(slots, "CameraSlot").AddComponent<ShopSlot>();
			Game.Set(slot, "_slotID", 3);
			Game.Set(slot, "_slotTapZone", slot.gameObject.AddComponent<ActionTapProcessor>());
			Game.Set(slot, "_slotCameraPosition", Child(slot.gameObject, "CameraPosition").transform);
			var view = shop.AddComponent<Shop3D>();
			Game.Set(view, "_shopID", ShopID.Main);
			Game.Set(view, "_camera", Child(shop, "Camera").AddComponent<Camera>());
			Game.Set(view, "_cameraPosition", Child(shop, "CameraPosition").transform);
			Game.Set(view, "_characterSpawnPoint", Child(shop, "Keeper").transform);
			Game.Set(view, "_exit", Child(shop, "Exit").AddComponent<ActionTapProcessor>());
			Game.Set(view, "_sell", Child(shop, "Sell").AddComponent<ActionTapProcessor>());
			Game.Set(view, "_hardShopEnabled", Child(shop, "HardShop").AddComponent<ActionTapProcessor>());
			Game.Set(view, "_hardShopDisabled", Child(shop, "HardShopLocked"));
			Game.Set(view, "_slotsParent", slots);
			shop.SetActive(true);
			return slot;
		}

		static GameObject Child(GameObject parent, string name)
		{
			var child = new GameObject(name);
			// worldPositionStays false keeps the child at its parent's origin.
			child.transform.SetParent(parent.transform, false);
			return child;
		}

		[Fact]
		public void HardShopListsACrystalFrameAndBuyingItPutsItInAtticStorage()
		{
			using (var game = new Game())
			{
				var currency = game.Resolve<CurrencyModel>();
				int price = game.Resolve<TradeHelper>().GetHardShopPrice("Frame_Owl");
				// As the 3D photo shop's hard-shop button does.
				game.Resolve<IGuiRoot>().IntTemp = (int)ShopID.Photo;
				game.Resolve<HardShopMediator>().Show();
				GameStart.RunFrames(1);
				const string Ware = "GuiRoot/Camera/HardShop/Scroll/Grid/Frame_Owl";
				Assert.Contains(Ware + "/Price label=\"" + price + "\"", GameStart.Screen());

				Game.Click(Ware);
				Game.Click(Transaction + "ConfirmButton");

				// Hard starts at 20; the frame goes into the attic's storage.
				Assert.Equal(20 - price, currency.GetCurrentCurrency(CurrencyType.Hard));
				Assert.Contains(game.Resolve<AtticModel>().Storage.StorageItems, x => x.ItemId == "Frame_Owl");
			}
		}

		[Fact]
		public void StartKitOfferStartsWhenThreeCloversAreHeldAndTheInventoryShowsThem()
		{
			using (var game = new Game())
			{
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				// Three items across Clever_00 and Clever_01; one frame later offer_start_kit is
				// the offer on show.
				inventory.Add("Clever_00", 2);
				inventory.Add("Clever_01", 1);
				GameStart.RunFrames(1);

				Assert.Equal("offer_start_kit", game.Resolve<OfferModel>().GetShowingOfferStoreId());
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);
				string screen = GameStart.Screen();
				Assert.Contains("Inventory(Clone)/Scroll/Grid/Clever_00/Icon sprite=icon_clever_00", screen);
				Assert.Contains("Inventory(Clone)/Scroll/Grid/Clever_01/Icon sprite=icon_clever_01", screen);
			}
		}

		[Fact]
		public void RewardPopupAfterBuyingInventorySlotsNamesTheReward()
		{
			using (var game = new Game())
			{
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);

				// IncreaseButton asks for confirmation in an alert; confirming buys the slots, and
				// the reward popup shows name, icon and a count of 8.
				Game.Click("GuiRoot/Camera/Inventory(Clone)/IncreaseButton");
				Game.Click("GuiRoot/Camera/Alert(Clone)/ConfirmButton");

				string screen = GameStart.Screen();
				Assert.Contains("RewardTemplate(Clone)/Name label=\"Inventory slots\"", screen);
				Assert.Contains("RewardTemplate(Clone)/Icon sprite=icon_bonus_inventory", screen);
				Assert.Contains("RewardTemplate(Clone)/Count label=\"8\"", screen);
			}
		}
	}
}
