/*
 * The class the engine runs. It keeps the game state and the state before it (p), tells the parts
 * about each change and shows the state's screen. Each frame it runs the parts' update for the
 * state and turns pointer input into Control calls. Pause and Resume stop and restart the run.
 */
using System;
using UnityEngine;
using Telretor.Entities;
using Telretor.Audio;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application
{
	public class Controller : Node
	{
		public enum State { NONE, MENU, READY, GAME, LOSE, REVIVE, FINISH, STORE, RENT, MORE, WHEEL, CAPTURE, PROMOTION }

		[Serializable]
		public struct ScreenReferences
		{
			public Screens.Menu menu;
			public Screens.Ready ready;
			public Screens.Game game;
			public Screens.Finish finish;
			public Screens.Store store;
			public Screens.More more;
			public Screens.Revive revive;
			public Screens.Promotion promotion;
			public Screens.Rent rent;
			public Screens.Wheel wheel;
			public Screens.Capture capture;
		}
		[Serializable]
		public struct CurrencyPopups
		{
			public Popups.CurrencyPromotion promotion;
			public Popups.CurrencyMission mission;
			public Popups.CurrencyPresent present;
		}
		[Serializable]
		public struct UnlockPopups
		{
			public Popups.UnlockIndex index;
			public Popups.UnlockRandom random;
		}
		[Serializable]
		public struct PopupReferences
		{
			public Popups.Process process;
			public Popups.Pause pause;
			public CurrencyPopups currency;
			public UnlockPopups unlock;
		}
		[Serializable]
		public struct ControllerReferences
		{
			public ControllerMissions mission;
			public ControllerStore store;
			public ControllerApplications applications;
			public ControllerNotifications notifications;
		}

		[HideInInspector] public State state;
		[HideInInspector] public State p;

		[Header("Controller references")]
		public ScreenReferences screens;
		public PopupReferences popups;
		public ControllerReferences controllers;
		public Elements elements;
		public Control control;
		public Counter counter;
		public Character character;
		public Environment environment;
		public Cameras cameras;
		public Generator generator;

		protected bool started;
		protected bool paused;
		protected float pointer;

		#region State

		/// <summary>
		/// The second argument is passed as 0 by every caller. READY hands on the state before it,
		/// so the run it starts sees where it came from (Counter.OnGame resets after MENU).
		/// </summary>
		public virtual void ChangeState(State state, int parameter = 0)
		{
			if(this.state != State.READY)
			{
				p = this.state;
			}
			this.state = state;
			switch(state)
			{
				case State.NONE:
					ChangeState(screens.promotion.State() ? State.PROMOTION : State.MENU);
				break;
				case State.MENU:
					// A run paused and left through the settings ends here.
					if(paused)
					{
						Resume();
						popups.pause.Hide();
						character.Destroy(true);
						counter.OnTimeFinish();
						screens.game.Hide();
					}
					control.OnMenu();
					counter.OnMenu();
					character.OnMenu();
					controllers.mission.OnMenu();
					screens.menu.Show();
				break;
				case State.READY:
					environment.Reset();
					character.OnReady();
					screens.ready.Show();
				break;
				case State.GAME:
					// A restart from the finish screen runs on a fresh course.
					if(p == State.FINISH)
					{
						environment.Reset();
					}
					control.OnGame();
					counter.OnGame();
					character.OnGame();
					screens.game.Show();
					// A revive goes on with the same game.
					if(p != State.REVIVE)
					{
						controllers.mission.OnGame();
						Music.Fade(environment.audio.game, 1, 0, 1, source => { }, true);
					}
				break;
				case State.LOSE:
					control.OnLose();
					counter.OnLose();
					character.OnLose();
				break;
				case State.REVIVE:
					control.OnRevive();
					counter.OnRevive();
					character.OnRevive();
					controllers.mission.OnRevive();
					screens.game.Hide();
					screens.revive.Show();
				break;
				case State.FINISH:
					control.OnFinish();
					counter.OnFinish();
					character.OnFinish();
					controllers.mission.OnFinish();
					screens.game.Hide();
					screens.finish.Show();
				break;
				case State.STORE:
					control.OnStore();
					counter.OnStore();
					character.OnStore();
					controllers.mission.OnStore();
					screens.store.Show();
				break;
				case State.RENT:
					control.OnRent();
					counter.OnRent();
					character.OnRent();
					controllers.mission.OnRent();
					screens.rent.Show();
				break;
				case State.MORE:
					control.OnMore();
					counter.OnMore();
					character.OnMore();
					controllers.mission.OnMore();
					screens.more.Show();
				break;
				case State.WHEEL:
					control.OnWheel();
					counter.OnWheel();
					character.OnWheel();
					controllers.mission.OnWheel();
					screens.wheel.Show();
				break;
				case State.CAPTURE:
					control.OnCapture();
					counter.OnCapture();
					character.OnCapture();
					controllers.mission.OnCapture();
					screens.capture.Show();
				break;
				case State.PROMOTION:
					control.OnPromotion();
					counter.OnPromotion();
					character.OnPromotion();
					controllers.mission.OnPromotion();
					screens.promotion.Show();
				break;
			}
		}

		#endregion

		#region Pause / Resume

		public override void Pause()
		{
			paused = true;
			elements.Pause();
			character.Pause();
			popups.pause.Show();
		}

		public override void Resume()
		{
			paused = false;
			elements.Resume();
			character.Resume();
		}

		#endregion

		#region Get

		public virtual float GetWidth()
		{
			return UnityEngine.Screen.width;
		}

		public virtual float GetHeight()
		{
			return UnityEngine.Screen.height;
		}

		public virtual Vector3 GetMousePosition()
		{
			return Input.mousePosition;
		}

		#endregion

		#region Update

		protected override void Update()
		{
			base.Update();
			// The first state is entered on the first frame, after every part's Start has loaded its data.
			if(!started)
			{
				started = true;
				ChangeState(State.NONE);
			}
			if(paused)
			{
				return;
			}
			UpdateInput();
			switch(state)
			{
				case State.MENU:
					control.UpdateMenu();
					counter.UpdateMenu();
					character.UpdateMenu();
				break;
				case State.READY:
					generator.UpdateGame();
				break;
				case State.GAME:
					control.UpdateGame();
					counter.UpdateGame();
					character.UpdateGame();
					generator.UpdateGame();
				break;
				case State.LOSE:
					UpdateLose();
				break;
				case State.REVIVE:
					control.UpdateRevive();
					counter.UpdateRevive();
					character.UpdateRevive();
				break;
				case State.FINISH:
					control.UpdateFinish();
					counter.UpdateFinish();
					character.UpdateFinish();
				break;
				case State.STORE:
					control.UpdateStore();
					counter.UpdateStore();
					character.UpdateStore();
				break;
				case State.RENT:
					control.UpdateRent();
					counter.UpdateRent();
					character.UpdateRent();
				break;
				case State.MORE:
					control.UpdateMore();
					counter.UpdateMore();
					character.UpdateMore();
				break;
				case State.WHEEL:
					control.UpdateWheel();
					counter.UpdateWheel();
					character.UpdateWheel();
				break;
				case State.CAPTURE:
					control.UpdateCapture();
					counter.UpdateCapture();
					character.UpdateCapture();
				break;
				case State.PROMOTION:
					control.UpdatePromotion();
					counter.UpdatePromotion();
					character.UpdatePromotion();
				break;
			}
		}

		protected virtual void UpdateInput()
		{
			if(Input.GetMouseButtonDown(0))
			{
				control.OnPointerDown();
			}
			else if(Input.GetMouseButton(0) && Input.mousePosition.x != pointer)
			{
				control.OnPointerMove();
			}
			if(Input.GetMouseButtonUp(0))
			{
				control.OnPointerUp();
			}
			pointer = Input.mousePosition.x;
		}

		/// <summary>
		/// Once the ball has shrunk away: one revive per run, else the mission reward when the
		/// mission is complete, else the finish screen.
		/// </summary>
		protected virtual void UpdateLose()
		{
			if(!character.states.create)
			{
				if(!counter.reset)
				{
					ChangeState(State.REVIVE);
				}
				else if(controllers.mission.GetCurrentMission().state == Mission.State.COMPLETE)
				{
					popups.currency.mission.Show();
				}
				else
				{
					ChangeState(State.FINISH);
				}
			}
		}

		#endregion
	}
}
