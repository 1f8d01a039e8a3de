using System;
using System.Linq;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.UI;
using Patrol.Host;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using TradeCurrency = DRARITEC.Patrol.Trade.CurrencyType;

namespace Patrol.Tests
{
	/// <summary>
	/// The bank, the subscription and the timed offers. Every store purchase goes through the game's
	/// IAP manager, which pings its validation server before it asks the store and validates the
	/// receipt with that server afterwards; the server cannot be reached here, so no purchase passes,
	/// not even one the test's store completes.
	/// </summary>
	[Collection("Game")]
	public class PurchaseTests : IDisposable
	{
		const string Bank = "GuiRoot/Camera/Bank(Clone)/";
		const string AlertMessage = "GuiRoot/Camera/Alert(Clone)/Message label=\"";
		const string AlertOk = "GuiRoot/Camera/Alert(Clone)/OneButton";
		const string HudOffer = "GuiRoot/Camera/HUD(Clone)/Offer/";
		const string OfferWindow = "GuiRoot/Camera/Offer(Clone)/Window/";
		const string StartKit = "offer_start_kit";

		public PurchaseTests()
		{
			StoreStandIn.Reset();
		}

		public void Dispose()
		{
			StoreStandIn.Reset();
			EngineHost.InternetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		[Fact]
		public void BankPackIsNotGrantedWhenTheStoreIsUnpaidNorWhenItCompletesThePurchase()
		{
			using (var game = new Game())
			{
				var currency = game.Resolve<CurrencyModel>();
				int hard = currency.GetCurrentCurrency(TradeCurrency.Hard);
				int granted = 0;
				// Counts every grant PurchaseProcessor reports, so a grant that never reaches the
				// currency model would still fail the test.
				game.Resolve<PurchaseProcessor>().CurrencyPurchased += (type, count) => granted += count;
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Bank);
				GameStart.RunFrames(1);

				Game.Click(Bank + "GemGrid/GemPackTemplate(Clone)/BuyButton");
				AssertRefused();
				// The failure alert has to be dismissed before the second buy button can be
				// clicked.
				Game.Click(AlertOk);

				// The store would complete this one, but the validation server the game pings first is unreachable.
				StoreStandIn.CompleteNextPurchaseForTest();
				Game.Click(Bank + "GemGrid/GemPackTemplate(Clone)/BuyButton");
				AssertRefused();
				// The completed purchase does not stay pending in the store either.
				Assert.Empty(StoreStandIn.PendingPurchases);
				Assert.Empty(EngineHost.Exceptions);

				// Shared by both attempts: the failure alert, no crystals, no recorded purchase,
				// and an untouched first-buy bonus of 25.
				void AssertRefused()
				{
					string screen = GameStart.Screen();
					Assert.Contains(AlertMessage + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BUYINGFAILURE") + "\"", screen);
					Assert.Equal(hard, currency.GetCurrentCurrency(TradeCurrency.Hard));
					Assert.Equal(0, granted);
					Assert.False(game.Resolve<BankModel>().IsItemWereBought("hard_pack_small"));
					// The buy button is free again and the first-buy bonus is still on offer.
					Assert.DoesNotContain("GemPackTemplate(Clone)/DisabledBuyButton", screen);
					Assert.Contains("GemPackTemplate(Clone)/FirstBuy/Count label=\"25\"", screen);
				}
			}
		}

		[Fact]
		public void BankBuyOfflineTellsSoAndNeverAsksTheStore()
		{
			using (var game = new Game())
			{
				bool asked = false;
				game.Resolve<IInAppPurchases>().PurchaseProcessCompleted += (result, id) => asked = true;
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Bank);
				GameStart.RunFrames(1);
				// Reachability is turned off only after the bank is drawn, so just the buy click
				// runs offline.
				EngineHost.InternetReachability = NetworkReachability.NotReachable;

				Game.Click(Bank + "CoinGrid/CoinPackTemplate(Clone)/BuyButton");

				string screen = GameStart.Screen();
				Assert.Contains(AlertMessage + Localization.Get(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_NOCONNECTION")) + "\"", screen);
				Assert.DoesNotContain("CoinPackTemplate(Clone)/DisabledBuyButton", screen);
				// No PurchaseProcessCompleted event was raised, so the purchase never got as far
				// as the store.
				Assert.False(asked);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void BankShowsTheFirstBuyBonusOnlyOnPacksNeverBought()
		{
			using (var game = new Game())
			{
				// What PurchaseProcessor records when a pack is granted.
				game.Resolve<BankModel>().SetBankItemDate("hard_pack_small", game.Resolve<ICurrentTimeProvider>().CurrentTimeUtc);
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Bank);
				GameStart.RunFrames(1);

				var packs = GameObject.Find(Bank + "GemGrid").GetComponentsInChildren<ProductBankItem>();
				Assert.False(packs.Single(p => p.StoreId == "hard_pack_small").FirstBuyLabel.activeSelf);
				Assert.True(packs.Single(p => p.StoreId == "hard_pack_large").FirstBuyLabel.activeSelf);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void UnpaidPlayerIsNotSubscribedAndTheSubscriptionPurchaseIsRefused()
		{
			using (var game = new Game())
			{
				var purchases = game.Resolve<IInAppPurchases>();
				bool subscribed = false;
				game.Resolve<PurchaseProcessor>().SubscriptionPurchased += id => subscribed = true;
				// Daily quests switched on, as the scenario action does: the inventory offers selling.
				game.Resolve<DailyQuestModel>().GeneratorIsActive = new[] { true, false, false, false };
				game.Resolve<IGuiRoot>().Show(GuiPanelID.Inventory);
				GameStart.RunFrames(1);

				// Selling is for subscribers: the store holds no subscription, so its screen opens instead.
				Game.Click("GuiRoot/Camera/Inventory(Clone)/SellButton");
				Assert.False(purchases.IsSubscriptionActive);
				Assert.Contains("GuiRoot/Camera/SubscriptionAccept(Clone)/Window/PurchaseButton [button]", GameStart.Screen());

				StoreStandIn.CompleteNextPurchaseForTest();
				Game.Click("GuiRoot/Camera/SubscriptionAccept(Clone)/Window/PurchaseButton");

				Assert.Contains(AlertMessage + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED") + "\"", GameStart.Screen());
				Assert.False(subscribed);
				Assert.False(purchases.IsSubscriptionActive);
				// With no active subscription, the daily quests' hard reward stays unavailable.
				Assert.False(game.Resolve<DailyQuestModel>().CanGetHardReward);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void StartKitOfferShowsWhenEarnedCoolsDownEndsAndDoesNotReturnSoon()
		{
			using (var game = new Game())
			{
				var offers = game.Resolve<OfferModel>();
				var inventory = game.Resolve<IPlayerItemsModel>().Inventory;
				var currency = game.Resolve<CurrencyModel>();
				int hard = currency.GetCurrentCurrency(TradeCurrency.Hard);
				var kit = game.Resolve<IInAppPurchases>().EventOffers.Single(o => o.StoreId == StartKit);
				// The start kit shown for 2 s and then on a 1 s cooldown keeps the waits below
				// within their 5 s limits.
				kit.OfferDuration = 2;
				kit.CoolDownDuration = 1;

				inventory.Add("Clever_00", 2);
				// Two Clever_00 are not enough; the Clever_01 added next is what brings the offer
				// up after a frame.
				Assert.Equal(string.Empty, offers.GetShowingOfferStoreId());
				inventory.Add("Clever_01", 1);
				GameStart.RunFrames(1);
				Assert.Equal(StartKit, offers.GetShowingOfferStoreId());
				Assert.Contains(HudOffer + "Name label=\"Starter kit\"", GameStart.Screen());

				Game.Click(HudOffer + "OfferButton");
				string screen = GameStart.Screen();
				Assert.Contains(OfferWindow + "Description label=\"Crystals and coins for a good start\"", screen);
				Assert.Contains(OfferWindow + "BonusGrid/BonusItemTemplate(Clone)/Count label=\"10\"", screen);

				// Buying is refused like every store purchase here: nothing is given, the offer stays.
				StoreStandIn.CompleteNextPurchaseForTest();
				Game.Click(OfferWindow + "BuyButton");
				Assert.Contains(AlertMessage + Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED") + "\"", GameStart.Screen());
				Assert.Equal(hard, currency.GetCurrentCurrency(TradeCurrency.Hard));
				// The refused buy leaves the offer showing, so its own timer is what ends it.
				Assert.Equal(StartKit, offers.GetShowingOfferStoreId());

				Game.WaitFor(() => offers.GetCooldownStoreId().Contains(StartKit), 5);
				// Once the 2 s run out, the kit moves to cooldown and leaves the HUD.
				Assert.Equal(string.Empty, offers.GetShowingOfferStoreId());
				Assert.DoesNotContain(HudOffer, GameStart.Screen());

				Game.WaitFor(() => !offers.GetCooldownStoreId().Any(), 5);
				inventory.Add("Clever_00", 1);
				// After the cooldown, another earning item does not bring the kit back.
				Assert.Equal(string.Empty, offers.GetShowingOfferStoreId());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void EndedOfferReturnsAfterItsReactiveTimeOneShownUntilBoughtAtOnceABoughtOneNever()
		{
			using (var game = new Game())
			{
				// The calls OfferMediator makes as the offer's timers run out and as a purchase completes.
				var offers = game.Resolve<OfferModel>();
				// AddOffer(StartKit, 2, 1) shows the kit. The tests below vary only how it is
				// stopped.
				offers.AddOffer(StartKit, 2, 1);
				Assert.Equal(StartKit, offers.GetShowingOfferStoreId());

				offers.SetCoolDownOffer(StartKit);
				// Stopped with true, the kit is showing again at once.
				offers.StopActiveOffer(string.Empty, 0, true);
				Assert.Equal(StartKit, offers.GetShowingOfferStoreId());

				offers.SetCoolDownOffer(StartKit);
				offers.StopActiveOffer(string.Empty, 0, false);
				offers.AddOffer(StartKit, 2, 1);
				// Stopped with false, AddOffer is refused until the 1.1 s wait has passed, and
				// then it succeeds.
				Assert.Equal(string.Empty, offers.GetShowingOfferStoreId());
				GameStart.Wait(1.1f);
				offers.AddOffer(StartKit, 2, 1);
				Assert.Equal(StartKit, offers.GetShowingOfferStoreId());

				offers.SetCoolDownOffer(StartKit);
				offers.SetOfferBought(StartKit);
				offers.StopActiveOffer(string.Empty, 0, true);
				GameStart.Wait(1.1f);
				offers.AddOffer(StartKit, 2, 1);
				Assert.Equal(string.Empty, offers.GetShowingOfferStoreId());
				// Once marked bought, the kit is not shown again after the wait, and it is not
				// left on cooldown.
				Assert.Empty(offers.GetCooldownStoreId());
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void DiscountOfferComesBackUntilCancelledEnoughThenTheNextOneAHigherPriorityOfferGoesFirst()
		{
			using (var game = new Game())
			{
				var offers = game.Resolve<OfferModel>();
				var currency = game.Resolve<CurrencyModel>();
				foreach (var discount in game.Resolve<IInAppPurchases>().DiscountOffers)
				{
					// Half-second offers and cooldowns let the whole chain run within the WaitFor
					// limits.
					discount.OfferDuration = 0.5f;
					discount.CoolDownDuration = 0.5f;
				}

				// Low on crystals after spending them: the discount chain starts at its first offer.
				currency.SpendCurrency(currency.GetCurrentCurrency(TradeCurrency.Hard) - 2, TradeCurrency.Hard);
				Assert.Equal("offer_discount_hard_small", offers.GetShowingOfferStoreId());
				Assert.Contains(HudOffer + "Name label=\"Crystal sale\"", GameStart.Screen());

				Game.WaitFor(() => offers.GetShowingOfferStoreId() == string.Empty, 5);
				Game.WaitFor(() => offers.GetShowingOfferStoreId() == "offer_discount_hard_small", 5);
				// The small offer ends, shows once more, and is then followed by the large one,
				// which becomes the last discount.
				Game.WaitFor(() => offers.GetShowingOfferStoreId() == "offer_discount_hard_large", 5);
				Assert.Equal("offer_discount_hard_large", offers.GetLastDiscountId());

				game.Resolve<IPlayerItemsModel>().Inventory.Add("Clever_00", 3);
				// The start kit is earned now, but the discount on screen stays until its time
				// runs out; the kit shows after it.
				Assert.Equal("offer_discount_hard_large", offers.GetShowingOfferStoreId());
				Game.WaitFor(() => offers.GetShowingOfferStoreId() == StartKit, 5);
				Assert.Empty(EngineHost.Exceptions);
			}
		}
	}
}
