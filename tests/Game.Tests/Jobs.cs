/*
 * Walks each player-facing job from a fresh saved-data file, the way a player would: the launch
 * choice between the daily ladder and the menu, a run and its loss, pause, revive, the finish
 * screen, missions, the store, settings, the prize wheel, the daily ladder, the gift, notices and
 * opening another app. Each test seeds values through Start or StartAtMenu. It then steps frames
 * with Wait or WaitFor and taps buttons, reading coins and score from the counter. Tap fails at
 * once on a button that is not interactive, so every tap also checks that the button is offered.
 * Openings of outside links are checked through the console text captured in log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Telretor.Entities;
using Telretor.Application;
using Telretor.Application.Misc;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// One short test a job, from the start of the game, as the player walks it.
	/// </summary>
	public class Jobs : Play
	{
		[Fact]
		public void StartShowsTheDailyLadderWhenDueElseTheMenu()
		{
			// With no promotion.time saved, the daily ladder is due, so the game opens on it with
			// day 1 tappable.
			Start();
			Assert.Equal(Controller.State.PROMOTION, c.state);
			Assert.True(((Button)c.screens.promotion.element1).IsInteractive());

			// This is a second start on the same saved data, now with the ladder taken. The saved
			// best score of 42 shows on the menu.
			StartAtMenu(("values.score.best", 42));
			Assert.Equal(Controller.State.MENU, c.state);
			Assert.True(Shown(c.screens.menu.name));
			Assert.Equal("42", ((DisplayScore)c.screens.menu.score).text.text);
			Assert.All(new[] { c.screens.menu.buttons.start, c.screens.menu.buttons.store, c.screens.menu.buttons.more }, button => Assert.True(button.IsInteractive()));
		}

		[Fact]
		public void ARunRollsSteersScoresAndEndsInAFall()
		{
			StartAtMenu();
			Run();
			Assert.Contains(c.elements.plate.GetElements(), plate => plate.states.create);
			// 900 is 360 pixels right of Run's press at 540, so the ball moves right and the
			// camera follows it.
			Input.Move(900);
			Wait(1);
			Assert.True(c.character.transform.position.x > 1);
			Assert.True(c.cameras.parent.transform.position.x > 0);
			Assert.True(c.cameras.parent.transform.position.z > 5);
			int score = Score;
			Wait(0.5);
			// Half a second of rolling raises the score, and it was already above 0.
			Assert.True(Score > score && score > 0);
			Lose();
			// A first loss leads to REVIVE, not FINISH.
			WaitFor(Controller.State.REVIVE, 3);
		}

		[Fact]
		public void PauseStopsTheRunAndResumesRestartsOrLeaves()
		{
			StartAtMenu();
			Run();
			Tap(c.screens.game.buttons.pause);
			Assert.True(Shown(c.popups.pause));
			int score = Score;
			Wait(1);
			// While paused, a second of frames adds no score.
			Assert.Equal(score, Score);
			Tap(c.popups.pause.buttons.resume);
			Wait(0.5);
			Assert.True(Score > score);

			Wait(0.5);
			Tap(c.screens.game.buttons.pause);
			// Restart and menu are found by child name under the popup.
			Tap(c.popups.pause, "buttons.restart");
			Wait(0.5);
			Assert.Equal(Controller.State.GAME, c.state);
			// A score under 40 half a second after the restart shows that the run began again.
			Assert.True(Score < 40);

			Tap(c.screens.game.buttons.pause);
			Tap(c.popups.pause, "buttons.menu");
			WaitFor(Controller.State.MENU, 2);
		}

		[Fact]
		public void AFirstLossOffersOneReviveThatKeepsTheScore()
		{
			StartAtMenu();
			Run();
			Lose();
			WaitFor(Controller.State.REVIVE, 3);
			int score = Score;
			// Taking the revive returns to GAME, and the score is kept.
			Tap(c.screens.revive.buttons.action);
			WaitFor(Controller.State.GAME, 2);
			Assert.True(Score >= score);
			Lose();
			// A second loss in the same run goes straight to FINISH: only one revive is offered.
			WaitFor(Controller.State.FINISH, 3);
		}

		[Fact]
		public void AReviveVideoNotWatchedShakesTheButtonAndFinishes()
		{
			StartAtMenu();
			Run();
			Lose();
			WaitFor(Controller.State.REVIVE, 3);
			// The revive video is now reported as not watched.
			AdsManager.Instance.videoWatched = false;
			float x = c.screens.revive.buttons.action.transform.localPosition.x;
			Tap(c.screens.revive.buttons.action);
			Wait(0.1);
			// The button's local x has moved after the tap, which is the shake.
			Assert.NotEqual(x, c.screens.revive.buttons.action.transform.localPosition.x);
			WaitFor(Controller.State.FINISH, 2);
		}

		[Fact]
		public void TheFinishScreenShowsTheRunAndOffersVideoShareAndRestart()
		{
			StartAtMenu(("values.score.best", 5));
			c.screens.finish.counterVideoButton = 0;
			Finish();
			var finish = c.screens.finish;
			// The score shows both in the plain text and in the DisplayScore.
			Assert.Equal(Score.ToString(), finish.texts.score.text);
			Assert.Equal(Score.ToString(), ((DisplayScore)finish.score).text.text);
			Assert.True(Shown(finish.missions));

			int coins = Coins;
			Tap(finish.buttons.video);
			Wait(1);
			// The finish video pays 50 coins.
			Assert.Equal(coins + 50, Coins);

			float x = finish.buttons.share.transform.localPosition.x;
			Tap(finish.buttons.share);
			Wait(0.1);
			Assert.NotEqual(x, finish.buttons.share.transform.localPosition.x);
			Wait(0.5);
			// After the shake, the share button is back at its x within 3 digits.
			Assert.Equal(x, finish.buttons.share.transform.localPosition.x, 3);

			Tap(finish.buttons.restart);
			WaitFor(Controller.State.GAME, 2);
			// Restart goes straight to a new game, whose score has only just begun.
			Assert.InRange(Score, 0, 10);
		}

		[Fact]
		public void AMissionCountsProgressPaysItsRewardAndTheNextOneStarts()
		{
			// These keys are saved after StartAtMenu's defaults, so they override them: mission 1
			// becomes a score mission with a goal of 30.
			StartAtMenu(("missions.1.type", (int)Mission.Type.SCORE), ("missions.1.values.complete", 30));
			Run();
			Wait(1);
			// A second of play reaches 30, so the mission is complete before the run ends.
			Assert.Equal(Mission.State.COMPLETE, c.controllers.mission.GetCurrentMission().state);
			LoseAndDecline();
			// This waits for the reward popup that follows the decline.
			Wait(3.5);
			int coins = Coins;
			Assert.True(Shown(c.popups.currency.mission));
			Tap(c.popups.currency.mission.buttons.close);
			WaitFor(Controller.State.FINISH, 2);
			// The next mission, index 2, has started.
			Assert.Equal(2, c.controllers.mission.GetCurrentMissionIndex());
			// Closing the popup pays nothing more: StartAtMenu's reward of 30 was already counted
			// while the popup was shown.
			Assert.Equal(coins, Coins);
			Assert.True(Coins >= 30);
		}

		[Fact]
		public void AMissionTriedMoreThanFourTimesCanBeSkippedByVideo()
		{
			// With 4 saved attempts, the Finish below makes 5, which is more than four, so the
			// skip is offered. The fourth-attempt test shows none at 4.
			StartAtMenu(("missions.1.values.attempts", 4));
			Finish();
			var missions = (DisplayMissions)c.screens.finish.missions;
			Wait(1);
			Tap(missions.buttons.skip);
			Wait(2.5);
			Assert.Equal(2, c.controllers.mission.GetCurrentMissionIndex());
			// The skipped mission moves the index to 2 but counts as none complete.
			Assert.Equal(0, c.controllers.mission.GetCompleteMissions());
			Assert.Equal(c.controllers.mission.GetCurrentMissionDescription(), missions.texts.description.text);
			Start();
			// A restart on the same data keeps both the index and the count.
			Assert.Equal((2, 0), (c.controllers.mission.GetCurrentMissionIndex(), c.controllers.mission.GetCompleteMissions()));
		}

		[Fact]
		public void TheStoreSellsSelectsAndRefusesAndTheNextRunShowsTheBall()
		{
			StartAtMenu(("values.currency", 300));
			Tap(c.screens.menu.buttons.store);
			WaitFor(Controller.State.STORE, 2);
			Wait(1);
			var tiles = c.screens.store.elements.GetElements().Cast<DisplayStoreElement>().ToList();
			// A category that ends in a part row (two social balls) leaves the next one a row of its own.
			Assert.Equal(tiles.Count, tiles.Select(tile => tile.transform.position).Distinct().Count());
			DisplayStoreElement ball3 = tiles.First(tile => tile.GetItem().type == Item.Type.BALL && tile.GetItem().index == 3);
			DisplayStoreElement ball5 = tiles.First(tile => tile.GetItem().type == Item.Type.BALL && tile.GetItem().index == 5);

			Tap(ball5);
			Assert.Equal(300, Coins);
			// Tapping ball 5 leaves it locked and takes no coins.
			Assert.Equal(Item.State.LOCKED, ball5.GetItem().state);

			Tap(ball3);
			// Ball 3 costs 100 of the 300 coins and becomes the selected ball.
			Assert.Equal(200, Coins);
			Assert.Equal(Item.State.SELECTED, ball3.GetItem().state);
			Assert.Equal(3, c.controllers.store.GetCurrentIndex(Item.Type.BALL));
			Wait(1);
			Tap(c.popups.unlock.index.buttons.close);

			Tap(c.screens.store.buttons.video);
			Wait(1);
			// The store video adds 50 coins to the 200.
			Assert.Equal(250, Coins);

			Tap(c.screens.store.buttons.close);
			WaitFor(Controller.State.MENU, 2);
			Run();
			// The next run loads the ball chosen in the store.
			Assert.Equal("Balls/3", c.character.path);
		}

		[Fact]
		public void SettingsSwitchesAreKeptAndPurchasesAreRefused()
		{
			StartAtMenu();
			Tap(c.screens.menu.buttons.more);
			WaitFor(Controller.State.MORE, 2);
			Wait(1);
			Tap(c.screens.more.buttons.sound);
			// The sound switch turns the sound off for the whole game.
			Assert.Equal(Telretor.Audio.Sound.State.DISABLE, Telretor.Audio.Sound.state);
			float x = c.screens.more.buttons.restore.transform.localPosition.x;
			Tap(c.screens.more.buttons.restore);
			Wait(0.1);
			// Both restore and the ad-removal purchase are refused with a shake and not carried
			// out.
			Assert.NotEqual(x, c.screens.more.buttons.restore.transform.localPosition.x);
			x = c.screens.more.buttons.ad.transform.localPosition.x;
			Tap(c.screens.more.buttons.ad);
			Wait(0.1);
			Assert.NotEqual(x, c.screens.more.buttons.ad.transform.localPosition.x);
			Tap(c.screens.more.buttons.facebook);
			// The Facebook button's opening is written to the console, which log captures.
			Assert.Contains("OpenFacebook", log.ToString());
			Wait(1);
			Tap(c.screens.more.buttons.close);
			WaitFor(Controller.State.MENU, 2);

			StartAtMenu();
			Tap(c.screens.menu.buttons.more);
			Wait(1);
			// On a restart with the same data, sound is still off and music still on.
			Assert.Equal(SwitchButton.State.DISABLE, c.screens.more.buttons.sound.state);
			Assert.Equal(SwitchButton.State.ENABLE, c.screens.more.buttons.music.state);
		}

		[Fact]
		public void ThePrizeWheelPaysTheSliceItStopsOnAndSpinsAgainWhenItsTimeHasPassed()
		{
			StartAtMenu();
			Finish();
			Tap(c.screens.finish.buttons.wheel);
			WaitFor(Controller.State.WHEEL, 1);
			// The draw is random: spins until a coin slice and an item slice have paid.
			var kinds = new HashSet<bool>();
			// The draw is random, so the loop stops after both kinds have paid or after 20 spins.
			for (int spin = 0; spin < 20 && kinds.Count < 2; spin++)
			{
				Wait(0.5);
				int coins = Coins;
				// A snapshot of the items locked before the spin, to find the one the spin
				// unlocks.
				var locked = c.controllers.store.GetTypes().SelectMany(type => type).SelectMany(category => category).Where(item => item.state == Item.State.LOCKED).ToList();
				Tap(c.screens.wheel.buttons.action);
				Assert.False(Shown(c.screens.wheel.buttons.action));
				// Stopped (after 4 s) and not yet turned back (at 5 s): ten turns and 45 degrees a slice.
				Wait(4.5);
				// localEulerAngles.z lies between 0 and 360, so -z / 45 runs from -8 to 0, and
				// adding 800 keeps the modulo non-negative. For example, z = 90 gives -2, and 798
				// % 8 = 6.
				var slice = c.screens.wheel.wheel.elements[(800 + (int)System.Math.Round(-c.screens.wheel.wheel.background.transform.localEulerAngles.z / 45)) % 8];
				// Read now: a slice whose last item it pays turns to coins at 5 s.
				var (won, worth) = (slice.type, slice.parameter);
				Wait(1.5);
				var unlocked = locked.Where(item => item.state != Item.State.LOCKED).Select(item => item.type.ToString());
				Assert.Equal(won == DisplayWheel.Type.CURRENCY ? coins + worth : coins, Coins);
				// An item slice unlocks exactly one item, and that item's type name matches the
				// slice's type.
				Assert.Equal(won == DisplayWheel.Type.CURRENCY ? new string[0] : new[] { won.ToString() }, unlocked);
				kinds.Add(won == DisplayWheel.Type.CURRENCY);
				// Wall-clock time: a spin less than an hour ago leaves six hours or under.
				Assert.Matches("^0(5:\\d\\d|6:00):\\d\\d$", Child<Text>(c.screens.wheel.counter, "text").text);
				Assert.False(Shown(c.screens.wheel.buttons.action));
				PlayerPrefs.SetInt("wheel.time", Telretor.Times.Now());
			}
			Assert.Equal(2, kinds.Count);
			Tap(c.screens.wheel.buttons.close);
			WaitFor(Controller.State.FINISH, 1);
		}

		[Fact]
		public void TheDailyLadderGivesTheDaysCoins()
		{
			Start();
			var day1 = (DisplayPromotionElement)c.screens.promotion.element1;
			// Day 1 pays 50 coins, and its tile is no longer tappable.
			Tap(day1);
			Wait(1);
			Assert.Equal(50, Coins);
			Assert.False(day1.IsInteractive());
			Tap(c.screens.promotion.buttons.close);
			WaitFor(Controller.State.MENU, 2);
		}

		[Fact]
		public void TheGiftCountsDownThenGivesCoinsAndAVideoGivesMore()
		{
			StartAtMenu();
			Finish();
			var gift = (PresentButton)c.screens.finish.buttons.present;
			// The countdown reads between 04:00 and 05:00.
			Assert.Matches("^0(4:\\d\\d|5:00)$", gift.text1.text);
			// The stored time is moved 400 s back, past the five-minute wait, so the gift is
			// ready.
			PlayerPrefs.SetInt("present.time.current", Telretor.Times.Now() - 400);
			Wait(0.1);
			int coins = Coins;
			Tap(gift);
			Wait(1);
			Assert.Equal(coins + 50, Coins);
			Wait(2);
			// The popup's action gives 50 more on top of the gift's 50.
			Tap(c.popups.currency.present.buttons.action);
			Wait(1);
			Assert.Equal(coins + 100, Coins);
		}

		[Fact]
		public void NoticesOfABestScoreAColourAndAMissionLeaveByThemselves()
		{
			// The GAMES mission with a goal of 1 completes as the run starts, so its notice shows
			// first.
			StartAtMenu(("values.score.best", 10), ("missions.1.type", (int)Mission.Type.GAMES), ("missions.1.values.complete", 1));
			Run();
			Assert.True(Shown(c.controllers.notifications.mission));
			Wait(1);
			// Within a second the score passes the saved best of 10, which brings the best-score
			// notice.
			Assert.True(Shown(c.controllers.notifications.score));
			Wait(2.5);
			Assert.False(Shown(c.controllers.notifications.score));

			// Paused, so no landing of the ball pays a combo of its own meanwhile.
			Tap(c.screens.game.buttons.pause);
			c.counter.OnTimeFinish();
			Wait(2.5);
			Color color = c.environment.GetColor();
			// Rounds of the counter's timer are run, up to 30, until the environment colour
			// changes.
			for (int i = 0; i < 30 && c.environment.GetColor().Equals(color); i++)
			{
				c.counter.OnTimeStart();
				c.counter.OnTimeFinish();
			}
			Assert.NotEqual(color, c.environment.GetColor());
			Wait(1);
			Assert.True(Shown(c.controllers.notifications.color));
			Wait(2.5);
			Assert.False(Shown(c.controllers.notifications.color));

			// A mission completed while the best-score notice slides out (1.6 s to 2 s) shows after it.
			StartAtMenu(("values.score.best", 200), ("missions.1.type", (int)Mission.Type.SCORE), ("missions.1.values.complete", 300));
			Run();
			Tap(c.screens.game.buttons.pause);
			// This brings the score to 205, past the best of 200, which starts the best-score
			// notice.
			c.counter.OnScore(205 - Score);
			// At 1.8 s the notice is sliding out.
			Wait(1.8);
			// 205 + 95 = 300, which is the mission's goal.
			c.counter.OnScore(95);
			Wait(1);
			Assert.True(Shown(c.controllers.notifications.mission));
		}

		[Fact]
		public void TheSettingsScreenOpensAnotherApp()
		{
			StartAtMenu();
			Tap(c.screens.menu.buttons.more);
			Wait(1);
			var application = (DisplayApplication)c.screens.more.application;
			// The shown app is looked up by name in the JSON list, to get its id and bundle.
			var app = Telretor.Json.Get<ControllerApplications.Structure>("structure.applications").applications.Single(shown => shown.name == application.text.text);
			Tap(application);
			Assert.Contains("OpenApplication " + app.id + " " + app.bundle, log.ToString());
		}
	}
}
