/*
 * Drives the real scene through the Play helpers and checks the generated course: where the
 * opening plates sit, how later rows stack and how fast each stack is, how a drag steers the ball
 * and the camera, and what a coin and a boost do on contact. Plates() is the shared read. It keeps
 * only created plates and sorts them by z, so the first test's Take(3) gets the nearest three and
 * rows can be grouped by index. Each test starts from StartAtMenu, so the daily ladder never opens
 * first.
 */
using System.Linq;
using Telretor.Application;
using Telretor.Application.Entities;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The course the generator lays and the ball's moves on it.
	/// </summary>
	public class CourseRules : Play
	{
		/// <summary>
		/// Sorting by z puts the plate nearest the start first, and elements whose create state is
		/// false are left out.
		/// </summary>
		Plate[] Plates()
		{
			return c.elements.plate.GetElements().Where(plate => plate.states.create).Cast<Plate>().OrderBy(plate => plate.transform.position.z).ToArray();
		}

		[Fact]
		public void TheFirstRowIsAStairOfThreeWithATrampolineAndABoostAndRowsReachAhead()
		{
			StartAtMenu();
			Tap(c.screens.menu.buttons.start);
			WaitFor(Controller.State.READY, 2);
			Plate[] plates = Plates();
			// The first three plates step 12 apart in z and 5 down in y. Only the first has
			// collider1 enabled, so by the next test's rule they count as one stack of three.
			Assert.Equal(new[] { 10f, 22f, 34f }, plates.Take(3).Select(plate => plate.transform.position.z));
			Assert.Equal(new[] { -40f, -45f, -50f }, plates.Take(3).Select(plate => plate.transform.position.y));
			Assert.Equal(new[] { true, false, false }, plates.Take(3).Select(plate => plate.collider1.enabled));
			// 55.2 is what the next test's formula gives a stack of three at row index 1: 55 + 1 ×
			// 0.2.
			Assert.Equal(55.2, plates[0].GetSpeed(), 3);
			Assert.True(plates[2].trampoline.states.create && plates[2].boost.states.create);
			Assert.False(plates[0].trampoline.states.create || plates[1].boost.states.create);
			// Rows are laid until the cursor is the distance ahead of the camera.
			Assert.False(c.generator.components[0].State());
			Assert.True(plates.Last().transform.position.z < c.generator.components[0].GetPosition().z);
			// At least 18 created decorations, taken from the three pools, lie behind z = 0, which
			// is before the first plate at z = 10.
			Assert.True(c.elements.decoration1.GetElements().Concat(c.elements.decoration2.GetElements()).Concat(c.elements.decoration3.GetElements())
				.Count(decoration => decoration.states.create && decoration.transform.position.z < 0) >= 18);
		}

		[Fact]
		public void RowsGrowFromSmallStacksToOneStackOfThreeOrFourFromRowTen()
		{
			StartAtMenu();
			// A longer distance makes the generator lay rows past index 10 before READY, so the
			// else branch below is reached.
			c.generator.distance = 2000;
			Tap(c.screens.menu.buttons.start);
			WaitFor(Controller.State.READY, 2);
			foreach (var row in Plates().GroupBy(plate => plate.GetIndex()).Where(row => row.Key > 1))
			{
				// Each stack has one plate with an enabled collider, so groups is the number of
				// stacks and count is the plates in each. For example, 6 plates with 3 enabled
				// give 3 stacks of 2, and the next line checks that the division left nothing
				// over.
				int groups = row.Count(plate => plate.collider1.enabled), count = row.Count() / groups;
				Assert.Equal(row.Count(), groups * count);
				if (row.Key < 10)
				{
					Assert.InRange(groups, 1, 3);
					Assert.InRange(count, 1, 2);
				}
				else
				{
					Assert.Equal(1, groups);
					Assert.InRange(count, 3, 4);
				}
				double speed = row.First(plate => plate.collider1.enabled).GetSpeed();
				// The array is indexed by stack height, and count is never 0. The index term stops
				// growing at 100, so row 150 with stacks of two expects 45 + 100 × 0.3 = 75.
				double[] speeds = { 0, 35 + System.Math.Min(row.Key, 100) * 0.3, 45 + System.Math.Min(row.Key, 100) * 0.3, 55 + System.Math.Min(row.Key, 100) * 0.2, 60 + System.Math.Min(row.Key, 100) * 0.2 };
				Assert.Equal(speeds[count], speed, 3);
			}
		}

		[Fact]
		public void ADragMovesTheBallInStepsWithinItsRangeAndTheCameraFollowsByHalf()
		{
			StartAtMenu();
			Run();
			Wait(0.1);
			float x = c.character.transform.position.x;
			// The target is written as 540, where Run pressed, plus 40 × units. Here that is 2
			// units to the right.
			Input.Move(540 + 40 * 2);
			Wait(5.0 / 60);
			// After five frames the ball has covered only part of the 2 units, which shows it
			// moves in steps.
			Assert.InRange(c.character.transform.position.x - x, 0.5f, 1.5f);
			Wait(0.5);
			Assert.Equal(x + 2, c.character.transform.position.x, 2);
			Assert.Equal((x + 2) / 2, c.cameras.parent.transform.position.x, 2);
			// Thirty units is past the range: the ball stops at x = 13 and the camera at 2.5, not
			// at half of 13.
			Input.Move(540 + 40 * 30);
			Wait(1);
			Assert.Equal(13, c.character.transform.position.x, 2);
			Assert.Equal(2.5, c.cameras.parent.transform.position.x, 2);
		}

		[Fact]
		public void ABoostSpeedsTheBallAndACoinIsCollected()
		{
			StartAtMenu();
			Run();
			Wait(2);
			Assert.Equal(Controller.State.GAME, c.state);
			float speed = c.character.GetVelocityZ();
			int coins = Coins;
			Vector3 ball = c.character.transform.position;
			var coin = c.elements.coin.Create();
			coin.SetParent(c.environment.parent, false);
			// The coin and the boost are placed one unit ahead of the ball, so two frames of
			// rolling reach them.
			coin.SetPosition(ball.x, ball.y, ball.z + 1);
			var boost = c.elements.boost.Create();
			boost.SetParent(c.environment.parent, false);
			boost.SetPosition(ball.x, ball.y, ball.z + 1);
			Wait(2.0 / 60);
			Assert.Equal(coins + 1, Coins);
			// The collected coin's element is no longer created.
			Assert.False(coin.states.create);
			// +20, less what the air and the fading launch take in two frames.
			Assert.True(c.character.GetVelocityZ() >= speed + 15);
			Assert.True(c.character.GetBoost());
		}
	}
}
