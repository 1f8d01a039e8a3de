/*
 * Tests the crystal skip on the HUD magic panel's Nature spell, which ends the spell's recharge.
 * Each test boots a fresh game, backdates the rain spell's start so it is part way through its
 * recharge, and opens the panel through OpenSpells. SkipAndRestart is the shared check for the
 * paid path. It covers the shown time and price, the alert, the charge on confirm, and a restart
 * that finds the spell ready. The low-crystals test checks that the refusal leaves the crystals,
 * the spell's start and the skip button as they were.
 */
using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Magic;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// Paying crystals to end a spell's recharge from the HUD's magic panel.
	/// </summary>
	[Collection("Game")]
	public class MagicSkipTests
	{
		const string Nature = "GuiRoot/Camera/HUD(Clone)/MagicPanel/Spells/Nature/";
		const string Alert = "GuiRoot/Camera/Alert(Clone)";

		/// <summary>
		/// Turns on both magic controls before the click, so the collapse button is there to expand
		/// the panel. Callers run it again after each restart.
		/// </summary>
		static void OpenSpells(Game game)
		{
			var controls = game.Resolve<GuiControlsManager>();
			controls.SetGuiControlState(GuiControlID.MagicControl, true);
			controls.SetGuiControlState(GuiControlID.BlueMagicButtonInMagicPanel, true);
			Game.Click("GuiRoot/Camera/HUD(Clone)/MagicPanel/CollapseButton");
		}

		// A start from a save whose rain spell was cast 400 s ago (effect 300 s, recharge 3600 s).
		static void RestartRecharging(Game game)
		{
			// The backdated start only shows after Restart, which quits and boots again from the
			// player's data. So it must go through the save. The 3500 s left in SkipAndRestart is
			// 300 + 3600 − 400.
			game.Resolve<MagicModel>().StartTimeMagic(SpellType.NatureChange).SpellStart = DateTime.UtcNow.AddSeconds(-400);
			game.Restart(2.5f);
		}

		static int Crystals(Game game)
		{
			return game.Resolve<CurrencyModel>().GetCurrentCurrency(CurrencyType.Hard);
		}

		// Skips the shown recharge, checks its price is paid, and that a restart finds the spell ready.
		static void SkipAndRestart(Game game)
		{
			// 3500 s left: 58 min shown, priced 19.
			Assert.Contains(Nature + "Time label=\"00:58\"", GameStart.Screen());
			Assert.Contains(Nature + "SkipButton/Price label=\"19\"", GameStart.Screen());
			int crystals = Crystals(game);

			// The first click only asks. Crystals stay the same until the alert's confirm.
			Game.Click(Nature + "SkipButton");
			Assert.Contains(Alert + "/Message label=\"SCRIPTABLE_TEXTDB_TEXT_ALERT_SPENDGEMS\"", GameStart.Screen());
			Assert.Equal(crystals, Crystals(game));
			Game.Click(Alert + "/ConfirmButton");

			Assert.Equal(crystals - 19, Crystals(game));
			// Once the recharge is over, the panel no longer offers a skip.
			Assert.DoesNotContain(Nature + "SkipButton", GameStart.Screen());
			game.Restart(2.5f);
			Assert.Equal(crystals - 19, Crystals(game));
			// The skip ends the recharge without starting the rain effect again.
			Assert.False(game.Resolve<ActiveSpellManager>().IsActiveRainEffect);
			OpenSpells(game);
			Assert.DoesNotContain(Nature + "Time", GameStart.Screen());
		}

		[Fact]
		public void SkipOnARechargingSpellTakesItsPriceOnConfirmAndTheReadySpellIsSaved()
		{
			using (var game = new Game())
			{
				RestartRecharging(game);
				OpenSpells(game);
				SkipAndRestart(game);
			}
		}

		[Fact]
		public void SkipAfterARepeatCastIsSavedToo()
		{
			using (var game = new Game())
			{
				var magic = game.Resolve<MagicModel>();
				// Backdated a whole day, so both the effect and the recharge are long past and the
				// spell button casts.
				magic.StartTimeMagic(SpellType.NatureChange).SpellStart = DateTime.UtcNow.AddDays(-1);
				OpenSpells(game);
				Game.Click(Nature + "Button");
				GameStart.Wait(1.5f);
				Assert.True(game.Resolve<ActiveSpellManager>().IsActiveRainEffect);

				// As if 400 s had passed since the cast.
				magic.GetSpellState(SpellType.NatureChange).SpellStart = DateTime.UtcNow.AddSeconds(-400);
				OpenSpells(game);
				SkipAndRestart(game);
			}
		}

		[Fact]
		public void SkipWithTooFewCrystalsShowsTheLowGemsAlertAndChangesNothing()
		{
			using (var game = new Game())
			{
				game.Resolve<CurrencyModel>().SpendCurrency(15, CurrencyType.Hard);
				RestartRecharging(game);
				// Kept so that the refused skip can be shown to leave the recharge's start as it
				// was.
				var start = game.Resolve<MagicModel>().GetSpellState(SpellType.NatureChange).SpellStart;
				OpenSpells(game);

				Game.Click(Nature + "SkipButton");

				Assert.Contains(Alert + "/Message label=\"SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWGEMS\"", GameStart.Screen());
				// With 5 crystals left after spending 15, the 19 a skip costs cannot be paid.
				Assert.Equal(5, Crystals(game));
				Assert.Equal(start, game.Resolve<MagicModel>().GetSpellState(SpellType.NatureChange).SpellStart);
				// The skip button is still there and can still be tapped.
				Assert.Contains(Nature + "SkipButton [button]", GameStart.Screen());
			}
		}
	}
}
