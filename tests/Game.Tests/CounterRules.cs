using Telretor.Application;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The score, the best score, the combo and what is saved of them.
	/// </summary>
	public class CounterRules : Play
	{
		[Fact]
		public void TheScoreCountsOnlyInAGameAndABeatenBestIsSavedAndUploaded()
		{
			StartAtMenu(("values.score.best", 20));
			c.counter.OnScore(5);
			Assert.Equal(0, Score);
			Run();
			Wait(1);
			Assert.True(Score >= 55);
			Assert.Equal(Score, c.counter.values.score.best);
			Lose();
			Assert.Equal(c.counter.values.score.best, PlayerPrefs.GetInt("values.score.best"));
			Assert.Contains("UploadScore 0 " + c.counter.values.score.best, log.ToString());

			StartAtMenu(("values.score.best", 100000));
			Run();
			Lose();
			Assert.Equal(100000, c.counter.values.score.best);
			Assert.Equal(100000, PlayerPrefs.GetInt("values.score.best"));
			Assert.DoesNotContain("UploadScore 0 100000", log.ToString());
		}

		[Fact]
		public void AComboGrowsEachFrameAndIsPaidOnceOnLanding()
		{
			StartAtMenu();
			Run();
			// The first row's trampoline starts a combo; the next landing pays it.
			for (int i = 0; i < 600 && c.counter.values.time == 0; i++)
			{
				Wait(1.0 / 60);
			}
			Assert.True(c.character.GetVelocityY() > 0, "the trampoline launches the ball");
			int time = c.counter.values.time;
			Wait(0.5);
			Assert.Equal(time + 30, c.counter.values.time);
			// A plate put right under the ball in flight: the landing pays the combo.
			var plate = (Telretor.Application.Entities.Plate)c.elements.plate.Create();
			Vector3 ball = c.character.transform.position;
			plate.SetScale(1, 0.5, 1);
			plate.SetPosition(ball.x, ball.y - 1, ball.z - 2);
			plate.EnableColliders(1);
			int score = Score, paid = c.counter.values.time;
			Wait(1.0 / 60);
			Assert.Equal(0, c.counter.values.time);
			Assert.InRange(Score - score, paid, paid + 2);
			// Paused, once the paid combo's text has gone: a landing with no combo shows none.
			Tap(c.screens.game.buttons.pause);
			Wait(1);
			c.counter.OnTimeFinish();
			Assert.False(Shown(c.counter.texts.time));
		}
	}
}
