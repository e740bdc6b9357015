/*
 * Drives the mission controller directly, between runs and inside paused runs, to check how
 * missions are drawn, saved, counted and ended. Missions re-reads c.controllers.mission on each
 * use, because each Start loads a new scene. The early table gives, for each type, the goals an
 * early mission may draw. Progress is fed through OnScore, OnCurrency, OnJump and OnBoost. Pausing
 * the run first keeps the running game from adding its own progress.
 */
using System.Collections.Generic;
using System.Linq;
using Telretor.Application;
using Telretor.Application.Misc;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The rules the missions job rests on: how a new mission is drawn and kept, how progress
	/// counts, and how a mission ends by completion, by its window of games or by a skip.
	/// </summary>
	public class MissionRules : Play
	{
		ControllerMissions Missions => c.controllers.mission;

		/// <summary>
		/// The goals an early mission draws, by type.
		/// </summary>
		static readonly Dictionary<Mission.Type, IEnumerable<int>> early = new Dictionary<Mission.Type, IEnumerable<int>>
		{
			[Mission.Type.GAMES] = new[] { 2 }, [Mission.Type.CURRENCY] = new[] { 10, 20 }, [Mission.Type.SCORE] = new[] { 1000, 2000 },
			[Mission.Type.JUMP] = Enumerable.Range(10, 11), [Mission.Type.BOOST] = Enumerable.Range(5, 16),
		};

		[Fact]
		public void ANewMissionNeverRepeatsTheTwoBeforeEarlyOnesAreEasyAndItLoadsBackTheSame()
		{
			StartAtMenu();
			// BOOST is the type StartAtMenu saves for mission 1, so types[0] is the mission
			// already current.
			var types = new List<Mission.Type> { Mission.Type.BOOST };
			for (int i = 0; i < 100; i++)
			{
				Missions.NextMission();
				types.Add(Missions.GetCurrentMission().type);
				Assert.NotEqual(types[i], types[i + 1]);
				// For i = 0 there is no mission two before, so only the previous one is compared.
				Assert.True(i == 0 || types[i - 1] != types[i + 1], "mission " + (i + 2) + " repeats the type two before");
			}
			Mission last = Missions.GetCurrentMission();
			Start();
			// 1 + 100 NextMission calls.
			Assert.Equal(101, Missions.GetCurrentMissionIndex());
			Assert.Equal((last.type, last.behaviour, last.state), (Missions.GetCurrentMission().type, Missions.GetCurrentMission().behaviour, Missions.GetCurrentMission().state));
			Assert.Equal(last.values, Missions.GetCurrentMission().values);

			for (int run = 0; run < 20; run++)
			{
				// Clearing missions 1 to 6 and the index makes the first six missions be drawn
				// afresh. Twenty rounds give the random draw room to vary.
				Start(Enumerable.Range(1, 6).Select(i => ("missions." + i, 0)).Append(("missions.index", 0)).ToArray());
				for (int i = 1; i < 7; i++)
				{
					Mission mission = Missions.GetCurrentMission();
					Assert.Equal(i, mission.index);
					Assert.Equal((Mission.Behaviour.PROGRESSIVE, Mission.State.NORMAL), (mission.behaviour, mission.state));
					// Enumerable.Range takes a start and a count, so JUMP goals run from 10 to 20
					// and BOOST goals from 5 to 20.
					Assert.Contains(mission.values.complete, early[mission.type]);
					Assert.Contains(mission.values.currency, new[] { 20, 30, 40, 50 });
					Missions.NextMission();
				}
			}
		}

		[Fact]
		public void ScoreCountsOnlyInAGameAndCompletesAtTheGoal()
		{
			StartAtMenu(("missions.1.type", (int)Mission.Type.SCORE), ("missions.1.values.start", 950));
			// Score reported at the menu is not counted.
			Missions.OnScore(50);
			Run();
			Tap(c.screens.game.buttons.pause);
			Mission mission = Missions.GetCurrentMission();
			Assert.Equal(950, mission.values.start);
			// This brings start plus current to 999, one short of StartAtMenu's goal of 1000.
			Missions.OnScore(999 - mission.values.start - mission.values.current);
			Assert.Equal(Mission.State.NORMAL, mission.state);
			Missions.OnScore(1);
			Assert.Equal(Mission.State.COMPLETE, mission.state);
			int current = mission.values.current;
			Missions.OnScore(5);
			// Once the mission is complete, more score no longer counts.
			Assert.Equal(current, mission.values.current);
		}

		[Theory]
		[InlineData(Mission.Type.CURRENCY)]
		[InlineData(Mission.Type.JUMP)]
		public void CoinsAndJumpsCountOnlyInAGame(Mission.Type type)
		{
			StartAtMenu(("missions.1.type", (int)type));
			// Both are reported; the mission counts the one of its type.
			Missions.OnCurrency(5);
			Missions.OnJump(5);
			Run();
			Tap(c.screens.game.buttons.pause);
			Missions.OnCurrency(1);
			Missions.OnJump(1);
			// At the menu nothing counted, and in game only the 1 of the mission's own type.
			Assert.Equal((0, 1), (Missions.GetCurrentMission().values.start, Missions.GetCurrentMission().values.current));
		}

		[Fact]
		public void AWindowOfGamesClosedWithoutCompletionStartsAgain()
		{
			StartAtMenu(("missions.1.behaviour", (int)Mission.Behaviour.GAMES), ("missions.1.values.games", 2));
			Run();
			// The boost counts for StartAtMenu's BOOST mission.
			Missions.OnBoost(5);
			LoseAndDecline();
			WaitFor(Controller.State.FINISH, 2);
			Wait(1.5);
			Mission mission = Missions.GetCurrentMission();
			Assert.Equal(1, mission.values.plays);
			// One game of the window of two is used, and the progress is carried in start.
			Assert.True(mission.values.start >= 5);

			Tap(c.screens.finish.buttons.restart);
			WaitFor(Controller.State.GAME, 2);
			LoseAndDecline();
			WaitFor(Controller.State.FINISH, 2);
			Wait(0.5);
			Assert.Same(mission, Missions.GetCurrentMission());
			// The window closed without completion: the same mission object is reset to zero and
			// holds 2 attempts.
			Assert.Equal((0, 0, 0, 2), (mission.values.start, mission.values.current, mission.values.plays, mission.values.attempts));
			Start();
			mission = Missions.GetCurrentMission();
			// After a restart the same mission, index 1, is still current.
			Assert.Equal((1, Mission.State.NORMAL, 0, 0, 2), (mission.index, mission.state, mission.values.start, mission.values.plays, mission.values.attempts));
		}

		[Fact]
		public void NoSkipIsOfferedAtTheFourthAttempt()
		{
			// The Finish below raises attempts to 4, which is not more than four.
			StartAtMenu(("missions.1.values.attempts", 3));
			Finish();
			Wait(2);
			Assert.Equal(4, Missions.GetCurrentMission().values.attempts);
			Assert.False(Shown(((DisplayMissions)c.screens.finish.missions).buttons.skip));
		}
	}
}
