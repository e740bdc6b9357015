/*
 * Checks the timed rewards by saving timestamps moved back by hand before a start. Day() starts
 * the game with promotion.time set hoursAgo in the past and the given stored index. It returns the
 * offered day, or 0 when the menu opens instead. The gift and wheel tests seed their keys through
 * StartAtMenu, then read the effects from PlayerPrefs and the finish and wheel screens.
 */
using System.Linq;
using Telretor;
using Telretor.Entities;
using Telretor.Application;
using Telretor.Application.Misc;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The timed rewards: the daily ladder's days, the gift's waits and the wheel's slices.
	/// </summary>
	public class LadderRules : Play
	{
		int Day(int hoursAgo, int stored)
		{
			Start(("promotion.time", Times.Now() - Times.Hours(hoursAgo)), ("promotion.index", stored));
			// 0 stands for the menu having opened, meaning the ladder was not due.
			return c.state == Controller.State.PROMOTION ? c.screens.promotion.GetIndex() : 0;
		}

		[Fact]
		public void TheLadderGoesOnWithinTwoDaysRestartsAfterAndWrapsAfterDaySeven()
		{
			// At 23 hours the ladder is not due yet.
			Assert.Equal(0, Day(23, 3));
			// At 30 hours day 4 follows the stored 3, and the new index is saved at once.
			Assert.Equal(4, Day(30, 3));
			Assert.Equal(4, PlayerPrefs.GetInt("promotion.index"));
			var elements = new[] { c.screens.promotion.element1, c.screens.promotion.element2, c.screens.promotion.element3, c.screens.promotion.element4, c.screens.promotion.element5 };
			// Only day 4's tile is tappable, and the days before it are not.
			Assert.Equal(new[] { false, false, false, true, false }, elements.Select(element => ((Button)element).IsInteractive()));
			// At 50 hours, past two days, the ladder restarts at day 1, and after day 7 it wraps
			// to day 1.
			Assert.Equal(1, Day(50, 5));
			Assert.Equal(1, Day(30, 7));
			Assert.Equal(1, PlayerPrefs.GetInt("promotion.index"));
		}

		[Fact]
		public void DaysTwoToSixPayTheirPrices()
		{
			int[] prices = { 100, 250, 500, 800, 1500 };
			for (int day = 2; day < 7; day++)
			{
				// A stored day - 1 at 30 hours offers the day itself.
				Assert.Equal(day, Day(30, day - 1));
				var promotion = c.screens.promotion;
				int coins = Coins;
				// The tiles for days 2 to 6 are in order, so day - 2 picks the one offered.
				Tap((Button)new[] { promotion.element2, promotion.element3, promotion.element4, promotion.element5, promotion.element6 }[day - 2]);
				Wait(1);
				Assert.Equal(coins + prices[day - 2], Coins);
			}
		}

		[Fact]
		public void DaySevenUnlocksABallOrPlateForFree()
		{
			Assert.Equal(7, Day(30, 6));
			Tap((Button)c.screens.promotion.element7);
			Wait(1);
			Assert.Equal(0, Coins);
			Item ball = c.controllers.store.GetItemByIndex(Item.Type.BALL, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
			Item plate = c.controllers.store.GetItemByIndex(Item.Type.PLATE, c.controllers.store.GetCurrentIndex(Item.Type.PLATE));
			// Exactly one of the current ball and the current plate moved off index 0.
			Assert.True(ball.index != 0 ^ plate.index != 0);
			Assert.Contains((ball.index != 0 ? ball : plate).category, new[] { Item.Category.CURRENCY, Item.Category.FLAG });
			Tap(c.popups.unlock.random.buttons.close);
			WaitFor(Controller.State.MENU, 2);
		}

		[Fact]
		public void TheGiftWaitsGrowInACycleAndAnEarlyTapGivesNothing()
		{
			StartAtMenu(("present.index", 6), ("present.time.current", Times.Now() - 4000), ("present.time.elapsed", 3600));
			Finish();
			var gift = (PresentButton)c.screens.finish.buttons.present;
			Tap(gift);
			Assert.Equal(1, PlayerPrefs.GetInt("present.index"));
			// The index wraps from 6 to 1, and the wait saved for the next gift is 60 minutes.
			Assert.Equal(Times.Minutes(60), PlayerPrefs.GetInt("present.time.elapsed"));
			Wait(3);
			Tap(c.popups.currency.present.buttons.close);
			Wait(1);
			int coins = Coins;
			Tap(gift);
			Wait(1);
			// A tap before the new wait is over gives no coins and leaves the index at 1.
			Assert.Equal(coins, Coins);
			Assert.Equal(1, PlayerPrefs.GetInt("present.index"));
		}

		[Fact]
		public void WheelSlicesOfPlatesPayCoinsOnceNoPlateIsLeft()
		{
			// Plates 1 to 3 are saved as owned (state NORMAL).
			StartAtMenu(("store.element.2.1.state", (int)Item.State.NORMAL), ("store.element.2.2.state", (int)Item.State.NORMAL), ("store.element.2.3.state", (int)Item.State.NORMAL));
			Finish();
			Tap(c.screens.finish.buttons.wheel);
			Wait(0.5);
			var types = c.screens.wheel.wheel.elements.Select(element => element.type).ToList();
			Assert.DoesNotContain(DisplayWheel.Type.PLATE, types);
			Assert.Contains(DisplayWheel.Type.BALL, types);
			// That is 6 currency slices on the 8-slice wheel.
			Assert.Equal(4, types.Count(type => type == DisplayWheel.Type.CURRENCY) - 2);
		}
	}
}
