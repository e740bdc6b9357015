using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Telretor.Entities;
using Telretor.Application;
using Telretor.Application.Misc;
using Xunit;

// The engine stand-in is one global world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Loads the real scene with saved data of its own and drives it as the host does: frames of
	/// 1/60 s, taps on buttons, presses of the pointer.
	/// </summary>
	public abstract class Play : IDisposable
	{
		protected readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
		protected readonly StringWriter log = new StringWriter();
		readonly TextWriter output = Console.Out;
		protected Controller c;

		protected Play()
		{
			System.Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
			Console.SetOut(log);
		}

		public void Dispose()
		{
			Console.SetOut(output);
			File.Delete(prefs);
		}

		/// <summary>
		/// Starts the game (again, when called twice: a restart on the same saved data), after
		/// saving the given values.
		/// </summary>
		protected void Start(params (string key, int value)[] saved)
		{
			Engine.Reset();
			foreach (var (key, value) in saved)
			{
				PlayerPrefs.SetInt(key, value);
			}
			PlayerPrefs.Save();
			AdsManager.Reset();
			c = Scene.Load();
			Wait(0.1);
		}

		/// <summary>
		/// A start with today's reward taken, so the menu opens, and a first mission that a short
		/// run cannot complete (boost 1000 times).
		/// </summary>
		protected void StartAtMenu(params (string key, int value)[] saved)
		{
			Start(new[] { ("promotion.time", Telretor.Times.Now()), ("missions.1", 1), ("missions.1.behaviour", (int)Mission.Behaviour.PROGRESSIVE),
				("missions.1.state", (int)Mission.State.NORMAL), ("missions.1.type", (int)Mission.Type.BOOST), ("missions.1.values.complete", 1000),
				("missions.1.values.currency", 30) }.Concat(saved).ToArray());
		}

		protected void Wait(double seconds)
		{
			for (int i = 0; i < System.Math.Round(seconds * 60); i++)
			{
				Engine.Step(1f / 60);
			}
		}

		/// <summary>
		/// Steps until the state is reached, at most the given seconds.
		/// </summary>
		protected void WaitFor(Controller.State state, double seconds = 60)
		{
			for (int i = 0; i < seconds * 60 && c.state != state; i++)
			{
				Engine.Step(1f / 60);
			}
			Assert.Equal(state, c.state);
		}

		protected void Tap(Button button)
		{
			Assert.True(button.IsInteractive(), button.name + " cannot be tapped");
			((IPointerClickHandler)button).OnPointerClick(new PointerEventData());
			Wait(1.0 / 60);
		}

		protected void Tap(Component parent, string name)
		{
			Tap(Child<Button>(parent, name));
		}

		protected static T Child<T>(Component parent, string name) where T : Component
		{
			return parent.transform.Cast<Transform>().First(child => child.name == name).GetComponent<T>();
		}

		protected static bool Shown(Node node)
		{
			return node.states.create && node.gameObject.activeInHierarchy;
		}

		protected int Coins => c.counter.values.currency;

		protected int Score => c.counter.values.score.current;

		/// <summary>
		/// Menu, start, then a press that sets the ball rolling; the pointer stays down.
		/// </summary>
		protected void Run()
		{
			Tap(c.screens.menu.buttons.start);
			WaitFor(Controller.State.READY, 2);
			Input.Press(540);
			WaitFor(Controller.State.GAME, 1);
		}

		/// <summary>
		/// Lets go of the ball and waits for it to fall off the course.
		/// </summary>
		protected void Lose()
		{
			Input.Release();
			WaitFor(Controller.State.LOSE);
		}

		/// <summary>
		/// A run lost, the revive declined: the finish screen, built in full. With no coins and no
		/// video due, its slot offers the wheel.
		/// </summary>
		protected void Finish()
		{
			Run();
			LoseAndDecline();
			WaitFor(Controller.State.FINISH, 2);
			Wait(1.5);
		}

		/// <summary>
		/// A run lost and the revive declined; the next screen is left to the caller.
		/// </summary>
		protected void LoseAndDecline()
		{
			Lose();
			WaitFor(Controller.State.REVIVE, 3);
			Wait(2.7);
			Tap(c.screens.revive.buttons.close);
		}
	}
}
