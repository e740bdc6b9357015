/*
 * Runs a present button on a timer. The time the next present is due is stored as a start
 * timestamp plus an interval. While NORMAL, Update shows a countdown in text1 and switches to
 * ACTIVE when it runs out. ACTIVE loops a pulse animation and shows text2. Tapping it starts the
 * next interval from a fixed schedule, returns to NORMAL and opens the currency present popup.
 */
using DG.Tweening;

using Telretor.Audio;
using Telretor.Entities;

using UnityEngine;

namespace Telretor.Application.Misc
{
	public class PresentButton : Button
	{
		[Header("Entity references")]
		public Controller controller;
		[Header("Button references")]
		public Text text1;
		public Text text2;
		[Header("PresentButton audio references")]
		public Audio audio;

		[System.Serializable]
		public struct Audio
		{
			public AudioSource active1;
			public AudioSource active2;
			public AudioSource active3;
			public AudioSource normal;
		}

		public enum State
		{
			NONE,
			NORMAL,
			ACTIVE
		}

		/// <summary>
		/// Starts as NONE so OnCreate can work out the real state from storage. ChangeState acts
		/// only on a change, so the entry animations are played directly when the state is already
		/// set.
		/// </summary>
		protected State state;

		protected override void OnCreate()
		{
			base.OnCreate();
			switch (state)
			{
				case State.NONE:
					// GetTime is at or below 0 only when nothing was stored. A first run starts
					// the timer instead of granting a present at once. An end time in the past
					// means a present is waiting.
					if (GetTime() < Times.Now())
					{
						if (GetTime() <= 0)
						{
							ChangeTime();
							ChangeState(State.NORMAL);
						}
						else
							ChangeState(State.ACTIVE);
					}
					else
						ChangeState(State.NORMAL);
					break;
				case State.ACTIVE: OnActive(); break;
				case State.NORMAL: OnNormal(); break;
			}
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

		protected virtual void OnNormal()
		{
			StopTweens();
			Spawn(Sequence(Tweener_Scale.Scale(this, 0.2, 1.00)),
				Sequence(Tweener_Color.Color(this, 0.2, 1, 1, 1, 1)),
				Sequence(Tweener_Color.Fade(this, 0.2, 1)));
			// text1, the countdown label, grows and fades in after 0.2 s, while text2 shrinks and
			// fades out and is then destroyed.
			text1.Create(true);
			text1.SetScale(0);
			text1.SetFade(0);
			text1.Spawn(text1.Sequence(Tweener_Delay.Delay(text1, 0.2), Tweener_Scale.Scale(text1, 0.2, 1.00).SetEase(Ease.InOutSine)),
				text1.Sequence(Tweener_Delay.Delay(text1, 0.2), Tweener_Color.Fade(text1, 0.2, 1.00).SetEase(Ease.InOutSine)));
			text2.Spawn(text2.Sequence(Tweener_Scale.Scale(text2, 0.2, 0.00).SetEase(Ease.InOutSine)),
				text2.Sequence(Tweener_Color.Fade(text2, 0.2, 0.00).SetEase(Ease.InOutSine), Tweener_Misc.Finish(text2, () => text2.Destroy(true))));
		}

		protected virtual void OnActive()
		{
			SetScale(1);
			SetColor(1, 1, 1, 1);
			// Three 0.2 s pulses to scale 1.3 give light, medium, then heavy vibration, each with
			// its own sound, but only while controller.state is FINISH. A 2 s pause follows and
			// the loop repeats. The fade sequence has the same 0.6 s plus 2 s length, so the two
			// stay in step.
			Spawn(Sequence(
				Tweener_Scale.Scale(this, 0.1, 1.3), Tweener_Misc.Finish(this, () =>
				{
					switch (controller.state)
					{
						case Controller.State.FINISH:
							Vibration.Vibrate(Vibration.Style.LIGHT);
							Sound.Play(audio.active1);
							break;
					}
				}), Tweener_Scale.Scale(this, 0.1, 1.0),
				Tweener_Scale.Scale(this, 0.1, 1.3), Tweener_Misc.Finish(this, () =>
				{
					switch (controller.state)
					{
						case Controller.State.FINISH:
							Vibration.Vibrate(Vibration.Style.MEDIUM);
							Sound.Play(audio.active2);
							break;
					}
				}), Tweener_Scale.Scale(this, 0.1, 1.0),
				Tweener_Scale.Scale(this, 0.1, 1.3), Tweener_Misc.Finish(this, () =>
				{
					switch (controller.state)
					{
						case Controller.State.FINISH:
							Vibration.Vibrate(Vibration.Style.HEAVY);
							Sound.Play(audio.active3);
							break;
					}
				}), Tweener_Scale.Scale(this, 0.1, 1.0),
				Tweener_Delay.Delay(this, 2.0),
				Tweener_Misc.Loops(this)
			), Sequence(
				Tweener_Color.Fade(this, 0.1, 0.5),
				Tweener_Color.Fade(this, 0.1, 1.0),
				Tweener_Color.Fade(this, 0.1, 0.5),
				Tweener_Color.Fade(this, 0.1, 1.0),
				Tweener_Color.Fade(this, 0.1, 0.5),
				Tweener_Color.Fade(this, 0.1, 1.0),
				Tweener_Delay.Delay(this, 2.0),
				Tweener_Misc.Loops(this)
			));
			text2.Create(true);
			text2.SetScale(0);
			text2.SetFade(0);
			// After growing in, text2 keeps breathing between 0.95 and 1.05 in 0.5 s steps.
			text2.Spawn(text2.Sequence(Tweener_Delay.Delay(text2, 0.2), Tweener_Scale.Scale(text2, 0.2, 0.95).SetEase(Ease.InOutSine), Tweener_Misc.Finish(text2, () => text2.Sequence(
				Tweener_Scale.Scale(text2, 0.5, 1.05).SetEase(Ease.InOutSine),
				Tweener_Scale.Scale(text2, 0.5, 0.95).SetEase(Ease.InOutSine),
				Tweener_Misc.Loops(text2)
			))),
				text2.Sequence(Tweener_Delay.Delay(text2, 0.2), Tweener_Color.Fade(text2, 0.2, 1.00).SetEase(Ease.InOutSine)));
			text1.Spawn(text1.Sequence(Tweener_Scale.Scale(text1, 0.2, 0.0).SetEase(Ease.InOutSine)),
				text1.Sequence(Tweener_Color.Fade(text1, 0.2, 0.0).SetEase(Ease.InOutSine), Tweener_Misc.Finish(text1, () => text1.Destroy(true))));
		}

		protected override void OnPointerClick()
		{
			base.OnPointerClick();
			switch (state)
			{
				case State.ACTIVE:
					// The new interval is stored before ChangeState, so the countdown that
					// UpdateNormal reads is already the fresh one.
					ChangeTime();
					ChangeState(State.NORMAL);
					controller.popups.currency.present.Show(Popups.CurrencyPresent.Type.FIRST);
					break;
				case State.NORMAL:
					// The shake offsets add up to zero (+10 -20 +20 -10), so the button ends where
					// it started.
					Sequence(Tweener_Move.MoveBy(this, 0.1, +10, 0).SetEase(Ease.InSine),
						Tweener_Move.MoveBy(this, 0.1, -20, 0).SetEase(Ease.InSine),
						Tweener_Move.MoveBy(this, 0.1, +20, 0).SetEase(Ease.InSine),
						Tweener_Move.MoveBy(this, 0.1, -10, 0).SetEase(Ease.InSine)
					);
					break;
			}
		}

		/// <summary>
		/// An ACTIVE tap plays the base click sound; a tap while waiting plays audio.normal
		/// instead.
		/// </summary>
		protected override void OnPointerClickAudio()
		{
			switch (state)
			{
				case State.ACTIVE:
					base.OnPointerClickAudio();
					break;
				case State.NORMAL:
					Sound.Play(audio.normal);
					break;
			}
		}

		protected virtual int GetTime()
		{
			// Gives the absolute time the present is due: last start plus the stored interval.
			// Both keys default to 0.
			return Storage.GetInt("present.time.current", 0) + Storage.GetInt("present.time.elapsed", 0);
		}

		/// <summary>
		/// The stored index walks a fixed schedule and then wraps back to 1, so the first step is
		/// used only once. Example: a stored index of 2 gives a 30-minute limit and stores 3. An
		/// index outside 0 to 6 leaves limit at 0 and the index unchanged, so the present is due at
		/// once.
		/// </summary>
		protected virtual void ChangeTime()
		{
			var index = Storage.GetInt("present.index", 0);
			var limit = 0;
			switch (index)
			{
				case 0: index++; limit = Times.Minutes(5); break;
				case 1: index++; limit = Times.Minutes(15); break;
				case 2: index++; limit = Times.Minutes(30); break;
				case 3: index++; limit = Times.Minutes(60); break;
				case 4: index++; limit = Times.Minutes(15); break;
				case 5: index++; limit = Times.Minutes(45); break;
				case 6: index = 1; limit = Times.Minutes(60); break;
			}
			Storage.SetInt("present.time.current", Times.Now());
			Storage.SetInt("present.time.elapsed", limit);
			Storage.SetInt("present.index", index);
			Storage.Save();
		}

		protected virtual void ChangeState(State state)
		{
			if (this.state != state)
			{
				this.state = state;
				switch (this.state)
				{
					case State.NORMAL: OnNormal(); break;
					case State.ACTIVE: OnActive(); break;
				}
			}
		}

		protected virtual void UpdateNormal()
		{
			// Goes ACTIVE once the seconds left until the due time drop below zero. Until then it
			// writes the minutes and seconds left into text1 every frame.
			if (Times.SecondsLeft(GetTime()) < 0)
				ChangeState(State.ACTIVE);
			else
				text1.SetData(Times.Decorate(Times.MinutesLeft(GetTime())),
					Times.Decorate(Times.SecondsLeft(GetTime())));
		}

		protected virtual void UpdateActive()
		{
		}

		protected override void Update()
		{
			base.Update();
			switch (state)
			{
				case State.NORMAL: UpdateNormal(); break;
				case State.ACTIVE: UpdateActive(); break;
			}
		}
	}
}
