/*
 * Runs one numbered mission. It is read from storage by index or, when none is stored yet, rolled
 * at random and saved at once. Game events (OnGame, OnCurrency, OnScore, OnJump, OnBoost) feed
 * Update only when they match the mission's type. Progress is values.start plus values.current,
 * and reaching values.complete moves the mission to COMPLETE. That move notifies the environment
 * and folds current into start. OnFinish counts plays and, after a short delay, either folds the
 * game's progress or clears it. GetDescription builds the mission text from the same values.
 */
using DG.Tweening;

using Telretor.Entities;

using UnityEngine;

namespace Telretor.Application.Misc
{
	public class Mission
	{
		public Behaviour behaviour;
		public Values values;
		public State state;
		public Type type;
		public int index;
		public int games;
		public int currency;
		/// <summary>
		/// Set when a GAMES-behaviour mission has used up its games. The delayed callback in
		/// OnFinish then calls Reset instead of Fix.
		/// </summary>
		public bool reset;
		public Controller controller;

		public Mission(Controller controller, int index)
		{
			this.controller = controller;
			this.index = index;
			this.Load();
		}

		public enum Behaviour
		{
			NONE,
			GAMES,
			PROGRESSIVE,
			ONCE
		}

		public enum State
		{
			NONE,
			NORMAL,
			COMPLETE
		}

		public enum Type
		{
			NONE,
			GAMES,
			CURRENCY,
			SCORE,
			JUMP,
			BOOST
		}

		/// <summary>
		/// start holds progress folded in from earlier games, and current holds progress in the
		/// running game. complete is the goal. games is the game limit for GAMES behaviour. plays
		/// counts finishes since the last Reset. attempts counts every finish and is not cleared by
		/// Reset.
		/// </summary>
		public struct Values
		{
			public int start;
			public int complete;
			public int current;
			public int games;
			public int plays;
			public int attempts;
			public int currency;
		}

		protected virtual void OnNormal()
		{
		}

		/// <summary>
		/// Fix saves right away, so completion and the folded progress are stored even if the game
		/// ends abruptly.
		/// </summary>
		protected virtual void OnComplete()
		{
			controller.environment.OnMissionComplete();
			Fix();
		}

		public virtual void OnMenu()
		{
		}

		/// <summary>
		/// Leftover current is folded into start without saving. A GAMES-type mission then counts
		/// the new game as one unit of progress.
		/// </summary>
		public virtual void OnGame()
		{
			values.start += values.current;
			values.current = 0;
			switch (type)
			{
				case Type.GAMES: Update(1); break;
			}
		}

		public virtual void OnFinish()
		{
			// Only these four values of controller.p count a finish; any other value leaves the
			// mission untouched.
			switch (controller.p)
			{
				case Controller.State.LOSE:
				case Controller.State.GAME:
				case Controller.State.REVIVE:
				case Controller.State.PROMOTION:
					switch (state)
					{
						case State.NORMAL:
							values.plays++;
							values.attempts++;
							// The callback runs after the 0.1 delay, so it reads reset as set
							// below during this same call.
							controller.Sequence(Tweener_Delay.Delay(controller, 0.1), Tweener_Misc.Finish(controller, () =>
							{
								if (reset)
									Reset();
								else
									Fix();
							}));
							switch (behaviour)
							{
								case Behaviour.GAMES:
									// Example: with games 3, the third finish brings plays to 3.
									// Fix saves the progress, reset is set, and the delayed
									// callback then calls Reset. That clears start, current and
									// plays, so the goal starts over with three fresh games.
									// PROGRESSIVE missions never hit this and keep accumulating.
									if (values.plays >= values.games)
									{
										reset = true;
										Fix();
									}
									break;
							}
							Save();
							break;
						// A completed mission only has its leftover progress folded.
						case State.COMPLETE:
							controller.Sequence(Tweener_Delay.Delay(controller, 0.1), Tweener_Misc.Finish(controller, () =>
							{
								Fix();
							}));
							break;
					}
					break;
			}
		}

		public virtual void OnRevive()
		{
		}

		public virtual void OnStore()
		{
		}

		public virtual void OnRent()
		{
		}

		public virtual void OnMore()
		{
		}

		public virtual void OnWheel()
		{
		}

		public virtual void OnCapture()
		{
		}

		public virtual void OnPromotion()
		{
		}

		/// <summary>
		/// Like OnScore, OnJump and OnBoost, this forwards a value only for its own type, so each
		/// mission tracks one kind of event.
		/// </summary>
		public virtual void OnCurrency(int value)
		{
			switch (type)
			{
				case Type.CURRENCY: Update(value); break;
			}
		}

		public virtual void OnScore(int value)
		{
			switch (type)
			{
				case Type.SCORE: Update(value); break;
			}
		}

		public virtual void OnJump(int value)
		{
			switch (type)
			{
				case Type.JUMP: Update(value); break;
			}
		}

		public virtual void OnBoost(int value)
		{
			switch (type)
			{
				case Type.BOOST: Update(value); break;
			}
		}

		public virtual int GetIndex()
		{
			return index;
		}

		/// <summary>
		/// left is games minus plays. Example: goal 20, games 3, plays 1 gives "COLLECT 20 GEMS (2
		/// GAMES LEFT)". Untouched, completed or reset-pending missions show the full game count
		/// instead. A type/behaviour pair with no case, such as ONCE, falls through to the empty
		/// string.
		/// </summary>
		public virtual string GetDescription()
		{
			var goal = values.complete;
			var games = values.games;
			var left = values.games - values.plays;
			switch (type)
			{
				case Type.GAMES: return string.Format("PLAY {0} GAMES", goal);
				case Type.CURRENCY:
					switch (behaviour)
					{
						case Behaviour.GAMES:
							if (reset || state == State.COMPLETE || values.plays == 0)
								return string.Format("COLLECT {0} GEMS IN {1} GAME{2}", goal, games, games == 1 ? string.Empty : "S");
							else
								return string.Format("COLLECT {0} GEMS ({1} GAME{2} LEFT)", goal, left, left == 1 ? string.Empty : "S");
						case Behaviour.PROGRESSIVE:
							return string.Format("COLLECT {0} GEMS", goal);
					}
					break;
				case Type.SCORE:
					switch (behaviour)
					{
						case Behaviour.GAMES:
							if (reset || state == State.COMPLETE || values.plays == 0)
								return string.Format("GET {0} POINTS IN {1} GAME{2}", goal, games, games == 1 ? string.Empty : "S");
							else
								return string.Format("GET {0} POINTS ({1} GAME{2} LEFT)", goal, left, left == 1 ? string.Empty : "S");
						case Behaviour.PROGRESSIVE:
							return string.Format("GET {0} POINTS", goal);
					}
					break;
				case Type.JUMP:
					switch (behaviour)
					{
						case Behaviour.GAMES:
							if (reset || state == State.COMPLETE || values.plays == 0)
								return string.Format("JUMP {0} TIMES IN {1} GAME{2}", goal, games, games == 1 ? string.Empty : "S");
							else
								return string.Format("JUMP {0} TIMES ({1} GAME{2} LEFT)", goal, left, left == 1 ? string.Empty : "S");
						case Behaviour.PROGRESSIVE:
							return string.Format("JUMP {0} TIMES", goal);
					}
					break;
				case Type.BOOST:
					switch (behaviour)
					{
						case Behaviour.GAMES:
							if (reset || state == State.COMPLETE || values.plays == 0)
								return string.Format("TAKE BOOST {0} TIMES IN {1} GAME{2}", goal, games, games == 1 ? string.Empty : "S");
							else
								return string.Format("TAKE BOOST {0} TIMES ({1} GAME{2} LEFT)", goal, left, left == 1 ? string.Empty : "S");
						case Behaviour.PROGRESSIVE:
							return string.Format("TAKE BOOST {0} TIMES", goal);
					}
					break;
			}
			return string.Empty;
		}

		/// <summary>
		/// The hooks fire only on a real change, so setting the same state twice does not notify
		/// the environment again.
		/// </summary>
		protected virtual void ChangeState(State state)
		{
			if (this.state != state)
			{
				this.state = state;
				switch (this.state)
				{
					case State.NORMAL: OnNormal(); break;
					case State.COMPLETE: OnComplete(); break;
				}
			}
		}

		protected virtual void Fix()
		{
			values.start += values.current;
			values.current = 0;
			Save();
		}

		/// <summary>
		/// Only progress and plays are cleared. The goal, game limit, attempts and state stay as
		/// they were.
		/// </summary>
		protected virtual void Reset()
		{
			reset = false;
			values.start = 0;
			values.current = 0;
			values.plays = 0;
			Save();
		}

		/// <summary>
		/// Create returns true only when the marker key is absent. It fills the fields, and Save
		/// then stores them together with the marker. Otherwise every stored field is read back.
		/// current is never stored, so it starts at 0 after a load.
		/// </summary>
		protected virtual void Load()
		{
			if (!Create())
			{
				reset = false;
				behaviour = (Behaviour)Storage.GetInt(string.Format("missions.{0}.behaviour", index), 0);
				state = (State)Storage.GetInt(string.Format("missions.{0}.state", index), 0);
				type = (Type)Storage.GetInt(string.Format("missions.{0}.type", index), 0);
				values.complete = Storage.GetInt(string.Format("missions.{0}.values.complete", index), 0);
				values.start = Storage.GetInt(string.Format("missions.{0}.values.start", index), 0);
				values.games = Storage.GetInt(string.Format("missions.{0}.values.games", index), 0);
				values.plays = Storage.GetInt(string.Format("missions.{0}.values.plays", index), 0);
				values.attempts = Storage.GetInt(string.Format("missions.{0}.values.attempts", index), 0);
				values.currency = Storage.GetInt(string.Format("missions.{0}.values.currency", index), 0);
			}
			else
				Save();
		}

		protected virtual void Save()
		{
			// This marker is what Create checks to decide whether the mission already exists.
			Storage.SetInt(string.Format("missions.{0}", index), 1);
			Storage.SetInt(string.Format("missions.{0}.behaviour", index), (int)behaviour);
			Storage.SetInt(string.Format("missions.{0}.state", index), (int)state);
			Storage.SetInt(string.Format("missions.{0}.type", index), (int)type);
			Storage.SetInt(string.Format("missions.{0}.values.complete", index), values.complete);
			Storage.SetInt(string.Format("missions.{0}.values.start", index), values.start);
			Storage.SetInt(string.Format("missions.{0}.values.games", index), values.games);
			Storage.SetInt(string.Format("missions.{0}.values.plays", index), values.plays);
			Storage.SetInt(string.Format("missions.{0}.values.attempts", index), values.attempts);
			Storage.SetInt(string.Format("missions.{0}.values.currency", index), values.currency);
			Storage.Save();
		}

		protected virtual bool Create()
		{
			if (Storage.GetInt(string.Format("missions.{0}", index), 0) == 0)
			{
				// pegar sempre um diferente do que veio
				bool repeated = true;
				var state = State.NORMAL;
				var type = Math.Random(1, 5);
				// The type is rolled again until it differs from the stored types of missions
				// index-1 and index-2. A missing key reads as 0.
				while (repeated)
				{
					repeated = false;
					state = State.NORMAL;
					type = Math.Random(1, 5);
					if (Storage.GetInt(string.Format("missions.{0}.type", index - 2), 0) == type)
						repeated = true; // a anterior
					if (Storage.GetInt(string.Format("missions.{0}.type", index - 1), 0) == type)
						repeated = true; // a atual
				}
				var behaviour = Behaviour.NONE;
				// Drawn as a multiple of 10 and stored with the mission.
				var currency = Math.Random(2, 5) * 10;
				var games = 0;
				var complete = 0;
				switch ((Type)type)
				{
					case Type.GAMES:
						behaviour = Behaviour.PROGRESSIVE;
						// Missions with index below 7 always get PROGRESSIVE behaviour and small
						// goals. Later ones get wider ranges and, for every type except GAMES, a
						// Math.Probably(50) draw between PROGRESSIVE and GAMES.
						complete = index < 7 ? 2 : Math.Random(2, 6);
						break;
					case Type.CURRENCY:
						if (index < 7 || Math.Probably(50))
						{
							behaviour = Behaviour.PROGRESSIVE;
							complete = (index < 7 ? Math.Random(1, 2) : Math.Random(1, 10)) * 10;
						}
						else
						{
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							// The GAMES goal scales with the game limit. Example: games 3 and a
							// multiplier of 2 give 2 * 5 * 3 = 30 gems within 3 games.
							complete = Math.Random(1, 2) * 5 * games;
						}
						break;
					case Type.SCORE:
						if (index < 7 || Math.Probably(50))
						{
							behaviour = Behaviour.PROGRESSIVE;
							complete = (index < 7 ? Math.Random(1, 2) : Math.Random(2, 40)) * 1000;
						}
						else
						{
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							// Example: games 2 and a multiplier of 3 give 3 * 1000 * 2 = 6000
							// points within 2 games.
							complete = Math.Random(2, 4) * 1000 * games;
						}
						break;
					case Type.JUMP:
						if (index < 7 || Math.Probably(50))
						{
							behaviour = Behaviour.PROGRESSIVE;
							complete = index < 7 ? Math.Random(10, 20) : Math.Random(20, 200);
						}
						else
						{
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							complete = Math.Random(20, 50) * games;
						}
						break;
					case Type.BOOST:
						if (index < 7 || Math.Probably(50))
						{
							behaviour = Behaviour.PROGRESSIVE;
							complete = index < 7 ? Math.Random(5, 20) : Math.Random(10, 100);
						}
						else
						{
							behaviour = Behaviour.GAMES;
							games = Math.Random(1, 5);
							complete = Math.Random(5, 10) * games;
						}
						break;
				}
				this.behaviour = behaviour;
				this.state = state;
				this.type = (Type)type;
				values.complete = complete;
				values.games = games;
				values.currency = currency;
				// Nothing is saved here; Load calls Save when this returns true.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Example: start 15, current 4, goal 20. Update(2) makes current 6, and 15 + 6 = 21 &gt;=
		/// 20 switches to COMPLETE. Once COMPLETE, further values are ignored.
		/// </summary>
		protected virtual void Update(int value)
		{
			switch (state)
			{
				case State.NORMAL:
					values.current += value;
					if (values.start + values.current >= values.complete)
						ChangeState(State.COMPLETE);
					break;
				case State.COMPLETE:
					break;
			}
		}
	}
}
