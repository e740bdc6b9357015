/*
 * Runs the end-of-round screen: it animates the score, a missions panel and a set of buttons onto
 * the screen, routes button taps to other states or popups, and animates everything off again.
 * CustomShow builds and spawns every element, then CustomHide plays the exit tweens and, after 0.3
 * seconds, calls OnHide and destroys the screen. Three elapsed counters persist on the instance
 * between showings, and one of them decides whether the video button takes the middle slot.
 * OnVideo, OnShare and OnUpdateData swap a finished button for the rate button in the same slot by
 * reading its current Y first.
 */
namespace Telretor.Application.Screens {
	using System;
	using Math = Telretor.Math;
	using UnityEngine;
	using Telretor.Application.Popups;
	using Telretor.Entities;
	using DG.Tweening;

	/// <summary>
	/// End-of-round screen built on Screen; its Custom* overrides replace the default show and hide
	/// with per-element tweens.
	/// </summary>
	public class Finish : Screen {
		[Serializable]
		public struct Buttons {
			public Button restart;
			public Button store;
			public Button more;
			public Button facebook;
			public Button rate;
			public Button video;
			public Button share;
			public Button present;
			public Button share1;
			public Button unlock1;
			public Button unlock2;
			public Button wheel;
		}
		[Serializable]
		public struct Texts {
			/// <summary>
			/// Text element that shows the current score value set in CustomShow.
			/// </summary>
			public Text score;
		}

		[Header("Finish references")]
		public Buttons buttons;
		public Texts texts;

		[Header("Finish references")]
		public Node score;
		/// <summary>
		/// Missions panel, parked at y -550 off-screen and moved to y -60 while the screen is
		/// visible.
		/// </summary>
		public Node missions;

		[Header("Finish settings")]
		[Range(0, 10)] public int counterShareButton;
		/// <summary>
		/// Showings needed before the video button is offered; 0 or 1 makes it appear on every
		/// qualifying showing.
		/// </summary>
		[Range(0, 10)] public int counterVideoButton;
		[Range(0, 10)] public int counterApplication;
		/// <summary>
		/// Elapsed counters are hidden from the inspector, increment once per qualifying CustomShow
		/// and live only as long as this instance.
		/// </summary>
		[HideInInspector] public int counterShareButtonElapsed;
		[HideInInspector] public int counterVideoButtonElapsed;
		[HideInInspector] public int counterApplicationElapsed;

		/// <summary>
		/// Runs inside CustomShow after base.Create; for the four listed states it queues a
		/// sequence whose finish callback fades in the menu music.
		/// </summary>
		public override void OnShow () {
			base.OnShow();

			switch (this.controller.p) {
				case Controller.State.LOSE:
				case Controller.State.GAME:
				case Controller.State.REVIVE:
				case Controller.State.CAPTURE:
					this.Sequence(
						Tweener_Misc.Finish(this, () => { Telretor.Audio.Music.Fade(this.controller.environment.audio.menu, 1, 0, 1, (source) => {}, true); })
					);
				break;
			}
		}

		/// <summary>
		/// Destroys the score, missions and most buttons plus the capture screen's element;
		/// CustomHide calls this from its final callback once the 0.3 second delay has run.
		/// </summary>
		public override void OnHide () {
			base.OnHide();

			this.missions.Destroy(true);
			this.score.Destroy(true);
			this.texts.score.Destroy(true);
			this.buttons.restart.Destroy(true);
			this.buttons.store.Destroy(true);
			this.buttons.more.Destroy(true);
			this.buttons.facebook.Destroy(true);
			this.buttons.rate.Destroy(true);
			this.buttons.video.Destroy(true);
			this.buttons.present.Destroy(true);
			this.buttons.unlock1.Destroy(true);
			this.buttons.unlock2.Destroy(true);
			this.buttons.wheel.Destroy(true);
			this.controller.screens.capture.element.Destroy(true);
		}

		/// <summary>
		/// Builds the whole screen: dims the background, advances the counters, creates the screen,
		/// then places each element off its rest position and tweens it in with staggered delays so
		/// they arrive in order.
		/// </summary>
		public override bool CustomShow () {
			// Fades the shared background to 0.8 over 0.25 seconds so the game behind shows
			// through dimmed.
			this.controller.environment.background.Sequence(
				Tweener_Color.Fade(this.controller.environment.background, 0.25f, 0.8f)
			);

			// The counters advance only when the screen is reached from these four states; any
			// other entry leaves them untouched.
			switch (this.controller.p) {
				case Controller.State.LOSE:
				case Controller.State.GAME:
				case Controller.State.REVIVE:
				case Controller.State.CAPTURE:
					this.counterShareButtonElapsed += 1;
					this.counterVideoButtonElapsed += 1;
					this.counterApplicationElapsed += 1;
				break;
			}

			// Create must run before OnShow and before any child is created, since children are
			// created on this screen.
			base.Create(true);

			this.OnShow();

			// Wraps the application counter back to zero once it reaches its limit, e.g. with a
			// limit of 3 it runs 1, 2, 3 then reset to 0.
			if (this.counterApplicationElapsed >= this.counterApplication) {
				this.counterApplicationElapsed = 0;
			}

			this.missions.Create(true);
			// Starts at y -550 and, after 0.5 seconds, moves to an absolute (0, -60) with an
			// elastic ease.
			this.missions.SetPosition(0, -550);
			this.missions.Spawn(
				this.missions.Sequence(Tweener_Delay.Delay(this.missions, 0.5f), Tweener_Move.Move(this.missions, 0.6f, 0, -60, 0).SetEase(Ease.OutElastic, 0, 0.6f))
			);

			// Both branches leave the score text at y -500: the default spawns it at -300 and
			// moves it by -200, while REVIVE places it at -500 directly with no animation.
			switch (this.controller.p) {
				default:
					this.texts.score.Create(true);
					this.texts.score.SetData(this.controller.counter.values.score.current);
					this.texts.score.SetFade(1);
					this.texts.score.SetPosition(0, -300);
					this.texts.score.Spawn(
						this.texts.score.Sequence(Tweener_Delay.Delay(this.texts.score, 0), Tweener_Move.MoveBy(this.texts.score, 0.6f, 0, -200).SetEase(Ease.OutElastic, 0, 0.6f))
					);
				break;

				case Controller.State.REVIVE:
					this.texts.score.Create(true);
					this.texts.score.SetData(this.controller.counter.values.score.current);
					this.texts.score.SetFade(1);
					this.texts.score.SetPosition(0, -500);
				break;
			}

			// Same end position by two routes: default starts at -700, moves up 100 to -600 and
			// fades in from 0, whereas REVIVE sets -600 and full opacity at once.
			switch (this.controller.p) {
				default:
					this.score.Create(true);
					this.score.SetFade(0);
					this.score.SetPosition(0, -700);
					this.score.Spawn(
						this.score.Sequence(Tweener_Delay.Delay(this.score, 0.5f), Tweener_Move.MoveBy(this.score, 0.6f, 0, 100).SetEase(Ease.OutElastic, 0, 0.6f)),
						this.score.Sequence(Tweener_Delay.Delay(this.score, 0.5f), Tweener_Color.Fade(this.score, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
					);
				break;

				case Controller.State.REVIVE:
					this.score.Create(true);
					this.score.SetFade(1);
					this.score.SetPosition(0, -600);
				break;
			}

			this.buttons.present.Create(true);
			// Starts at (120, 180) and, after a one second delay, drops by 300 to rest at (120,
			// -120).
			this.buttons.present.SetPosition(120, 180);
			this.buttons.present.SetInteractions(true);
			this.buttons.present.Spawn(
				this.buttons.present.Sequence(Tweener_Delay.Delay(this.buttons.present, 1), Tweener_Move.MoveBy(this.buttons.present, 0.8f, 0, -300).SetEase(Ease.OutElastic, 0, 0.6f))
			);

			this.buttons.restart.Create(true);
			this.buttons.restart.SetFade(0);
			// Rises by 200 from -170, so the restart button rests at y 30 while it fades in.
			this.buttons.restart.SetPosition(0, -170);
			this.buttons.restart.SetInteractions(true);
			this.buttons.restart.Spawn(
				this.buttons.restart.Sequence(Tweener_Delay.Delay(this.buttons.restart), Tweener_Move.MoveBy(this.buttons.restart, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
				this.buttons.restart.Sequence(Tweener_Delay.Delay(this.buttons.restart), Tweener_Color.Fade(this.buttons.restart, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
			);

			// Exactly one button fills the middle slot, tried in this order: video, unlock1,
			// unlock2, wheel, then rate as the fallback. Each of them starts at y -350 and rises
			// 200 to rest at -150. Video wins when the elapsed counter reaches its limit; with a
			// limit of 3 and a counter at 0, the third qualifying showing offers it and resets the
			// counter.
			if(this.counterVideoButtonElapsed >= this.counterVideoButton) {
				// Resetting here starts the count again, so the video button only returns after
				// counterVideoButton more qualifying showings.
				this.counterVideoButtonElapsed = 0;

				this.buttons.video.Create(true);
				this.buttons.video.SetFade(0);
				this.buttons.video.SetPosition(0, -350);
				this.buttons.video.SetInteractions(true);
				this.buttons.video.Spawn(
					this.buttons.video.Sequence(Tweener_Delay.Delay(this.buttons.video, 0.1f), Tweener_Move.MoveBy(this.buttons.video, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
					this.buttons.video.Sequence(Tweener_Delay.Delay(this.buttons.video, 0.1f), Tweener_Color.Fade(this.buttons.video, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
				);
			}
			else if (Math.Probably(50) && this.controller.controllers.store.GetCurrencyItemsCount(Telretor.Application.Misc.Item.Type.BALL, true) > 0) {
				this.buttons.unlock1.Create(true);
				this.buttons.unlock1.SetFade(0);
				this.buttons.unlock1.SetPosition(0, -350);
				this.buttons.unlock1.SetInteractions(true);
				this.buttons.unlock1.Spawn(
					this.buttons.unlock1.Sequence(Tweener_Delay.Delay(this.buttons.unlock1, 0.1f), Tweener_Move.MoveBy(this.buttons.unlock1, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
					this.buttons.unlock1.Sequence(Tweener_Delay.Delay(this.buttons.unlock1, 0.1f), Tweener_Color.Fade(this.buttons.unlock1, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
				);
			}
			else if (Math.Probably(50) && this.controller.controllers.store.GetCurrencyItemsCount(Telretor.Application.Misc.Item.Type.PLATE, true) > 0) {
				this.buttons.unlock2.Create(true);
				this.buttons.unlock2.SetFade(0);
				this.buttons.unlock2.SetPosition(0, -350);
				this.buttons.unlock2.SetInteractions(true);
				this.buttons.unlock2.Spawn(
					this.buttons.unlock2.Sequence(Tweener_Delay.Delay(this.buttons.unlock2, 0.1f), Tweener_Move.MoveBy(this.buttons.unlock2, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
					this.buttons.unlock2.Sequence(Tweener_Delay.Delay(this.buttons.unlock2, 0.1f), Tweener_Color.Fade(this.buttons.unlock2, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
				);
			}
			else if (Storage.GetInt("wheel.time") - Times.Now() <= 0) {
				this.buttons.wheel.Create(true);
				this.buttons.wheel.SetFade(0);
				this.buttons.wheel.SetPosition(0, -350);
				this.buttons.wheel.SetInteractions(true);
				this.buttons.wheel.Spawn(
					this.buttons.wheel.Sequence(Tweener_Delay.Delay(this.buttons.wheel, 0.1f), Tweener_Move.MoveBy(this.buttons.wheel, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
					this.buttons.wheel.Sequence(Tweener_Delay.Delay(this.buttons.wheel, 0.1f), Tweener_Color.Fade(this.buttons.wheel, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
				);
			}
			else {
				this.buttons.rate.Create(true);
				this.buttons.rate.SetFade(0);
				this.buttons.rate.SetPosition(0, -350);
				this.buttons.rate.SetInteractions(true);
				this.buttons.rate.Spawn(
					this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.1f), Tweener_Move.MoveBy(this.buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
					this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.1f), Tweener_Color.Fade(this.buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
				);
			}

			// Bottom row: facebook, store and more sit at x -170, 0 and 170, rise from y -530 to
			// -330, and arrive 0.1 seconds apart (0.2, 0.3, 0.4).
			this.buttons.facebook.Create(true);
			this.buttons.facebook.SetFade(0);
			this.buttons.facebook.SetPosition(-170, -530);
			this.buttons.facebook.SetInteractions(true);
			this.buttons.facebook.Spawn(
				this.buttons.facebook.Sequence(Tweener_Delay.Delay(this.buttons.facebook, 0.2f), Tweener_Move.MoveBy(this.buttons.facebook, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
				this.buttons.facebook.Sequence(Tweener_Delay.Delay(this.buttons.facebook, 0.2f), Tweener_Color.Fade(this.buttons.facebook, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
			);

			this.buttons.store.Create(true);
			this.buttons.store.SetFade(0);
			this.buttons.store.SetPosition(0, -530);
			this.buttons.store.SetInteractions(true);
			this.buttons.store.Spawn(
				this.buttons.store.Sequence(Tweener_Delay.Delay(this.buttons.store, 0.3f), Tweener_Move.MoveBy(this.buttons.store, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
				this.buttons.store.Sequence(Tweener_Delay.Delay(this.buttons.store, 0.3f), Tweener_Color.Fade(this.buttons.store, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
			);

			this.buttons.more.Create(true);
			this.buttons.more.SetFade(0);
			this.buttons.more.SetPosition(170, -530);
			this.buttons.more.SetInteractions(true);
			this.buttons.more.Spawn(
				this.buttons.more.Sequence(Tweener_Delay.Delay(this.buttons.more, 0.4f), Tweener_Move.MoveBy(this.buttons.more, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
				this.buttons.more.Sequence(Tweener_Delay.Delay(this.buttons.more, 0.4f), Tweener_Color.Fade(this.buttons.more, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
			);

			return (true);
		}

		/// <summary>
		/// Plays the exit tweens and schedules teardown. Every button has its interactions turned
		/// off before it moves, so taps during the exit cannot start another action.
		/// </summary>
		public override bool CustomHide () {
			// Returns the missions panel to its parked y of -550 over 0.3 seconds.
			this.missions.Spawn(
				this.missions.Sequence(Tweener_Move.Move(this.missions, 0.3f, 0, -550, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			// StopTweens first, so an entry tween still running cannot fight the exit tween for
			// the same properties.
			this.texts.score.StopTweens();
			this.texts.score.Spawn(
				this.texts.score.Sequence(Tweener_Delay.Delay(this.texts.score), Tweener_Move.MoveBy(this.texts.score, 0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.texts.score.Sequence(Tweener_Delay.Delay(this.texts.score), Tweener_Color.Fade(this.texts.score, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.score.StopTweens();
			this.score.Spawn(
				this.score.Sequence(Tweener_Delay.Delay(this.score, 0.1f), Tweener_Move.MoveBy(this.score, 0.2f, 0, 100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(this.score, () => {
					this.score.Destroy(true);
				})),
				this.score.Sequence(Tweener_Delay.Delay(this.score, 0.1f), Tweener_Color.Fade(this.score, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.present.SetInteractions(false);
			this.buttons.present.StopTweens();
			// Moves the present button by +300, undoing the -300 entry drop; it is a single
			// Sequence, so there is no fade.
			this.buttons.present.Sequence(Tweener_Move.MoveBy(this.buttons.present, 0.3f, 0, 300).SetEase(Ease.InElastic, 0, 0.6f));

			this.buttons.restart.SetInteractions(false);
			this.buttons.restart.StopTweens();
			this.buttons.restart.Spawn(
				this.buttons.restart.Sequence(Tweener_Delay.Delay(this.buttons.restart, 0.2f), Tweener_Move.MoveBy(this.buttons.restart, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.restart.Sequence(Tweener_Delay.Delay(this.buttons.restart, 0.2f), Tweener_Color.Fade(this.buttons.restart, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			// The middle-slot buttons all get the same exit here whether or not they were created
			// on this showing.
			this.buttons.rate.SetInteractions(false);
			this.buttons.rate.StopTweens();
			this.buttons.rate.Spawn(
				this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.1f), Tweener_Move.MoveBy(this.buttons.rate, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.1f), Tweener_Color.Fade(this.buttons.rate, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.video.SetInteractions(false);
			this.buttons.video.StopTweens();
			this.buttons.video.Spawn(
				this.buttons.video.Sequence(Tweener_Delay.Delay(this.buttons.video, 0.1f), Tweener_Move.MoveBy(this.buttons.video, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.video.Sequence(Tweener_Delay.Delay(this.buttons.video, 0.1f), Tweener_Color.Fade(this.buttons.video, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.unlock1.SetInteractions(false);
			this.buttons.unlock1.StopTweens();
			this.buttons.unlock1.Spawn(
				this.buttons.unlock1.Sequence(Tweener_Delay.Delay(this.buttons.unlock1, 0.1f), Tweener_Move.MoveBy(this.buttons.unlock1, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.unlock1.Sequence(Tweener_Delay.Delay(this.buttons.unlock1, 0.1f), Tweener_Color.Fade(this.buttons.unlock1, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.unlock2.SetInteractions(false);
			this.buttons.unlock2.StopTweens();
			this.buttons.unlock2.Spawn(
				this.buttons.unlock2.Sequence(Tweener_Delay.Delay(this.buttons.unlock2, 0.1f), Tweener_Move.MoveBy(this.buttons.unlock2, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.unlock2.Sequence(Tweener_Delay.Delay(this.buttons.unlock2, 0.1f), Tweener_Color.Fade(this.buttons.unlock2, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.wheel.SetInteractions(false);
			this.buttons.wheel.StopTweens();
			this.buttons.wheel.Spawn(
				this.buttons.wheel.Sequence(Tweener_Delay.Delay(this.buttons.wheel, 0.1f), Tweener_Move.MoveBy(this.buttons.wheel, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.wheel.Sequence(Tweener_Delay.Delay(this.buttons.wheel, 0.1f), Tweener_Color.Fade(this.buttons.wheel, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.facebook.SetInteractions(false);
			this.buttons.facebook.StopTweens();
			this.buttons.facebook.Spawn(
				this.buttons.facebook.Sequence(Tweener_Delay.Delay(this.buttons.facebook), Tweener_Move.MoveBy(this.buttons.facebook, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.facebook.Sequence(Tweener_Delay.Delay(this.buttons.facebook), Tweener_Color.Fade(this.buttons.facebook, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.store.SetInteractions(false);
			this.buttons.store.StopTweens();
			this.buttons.store.Spawn(
				this.buttons.store.Sequence(Tweener_Delay.Delay(this.buttons.store), Tweener_Move.MoveBy(this.buttons.store, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.store.Sequence(Tweener_Delay.Delay(this.buttons.store), Tweener_Color.Fade(this.buttons.store, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			this.buttons.more.SetInteractions(false);
			this.buttons.more.StopTweens();
			this.buttons.more.Spawn(
				this.buttons.more.Sequence(Tweener_Delay.Delay(this.buttons.more), Tweener_Move.MoveBy(this.buttons.more, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f)),
				this.buttons.more.Sequence(Tweener_Delay.Delay(this.buttons.more), Tweener_Color.Fade(this.buttons.more, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
			);

			// After 0.3 seconds the finish callback runs OnHide and then destroys the screen;
			// OnHide must come first because it destroys the children.
			this.Sequence(
				Tweener_Delay.Delay(this, 0.3f),
				Tweener_Misc.Finish(this, () => {
					this.OnHide();
					this.Destroy(true);
				})
			);

			return (true);
		}

		/// <summary>
		/// Restarts play behind a full-screen cover: hide this screen, fade the foreground in, swap
		/// state while it is opaque, then fade it out and destroy it.
		/// </summary>
		public virtual void OnRestart () {
			this.Hide(() => {
				// Create and StopTweens make the foreground usable even if an earlier fade on it
				// is still running.
				this.controller.environment.foreground.Create(true);
				this.controller.environment.foreground.StopTweens();
				this.controller.environment.foreground.Sequence(
					Tweener_Color.Fade(this.controller.environment.foreground, 0.2f, 1),
					Tweener_Misc.Finish(this.controller.environment.foreground, () => {
						// Runs only once the foreground has reached full opacity, so removing the
						// character and resetting the round happen out of sight.
						this.controller.character.Destroy(true);
						this.controller.counter.OnTimeFinish();
						// State is set to FINISH directly, so ChangeState(GAME) starts from FINISH
						// rather than from whatever state led here.
						this.controller.state = Controller.State.FINISH;
						this.controller.ChangeState(Controller.State.GAME);
					}),

					Tweener_Color.Fade(this.controller.environment.foreground, 0.2f, 0),
					Tweener_Misc.Finish(this.controller.environment.foreground, () => {
						this.controller.environment.foreground.Destroy(true);
					})
				);
			});
		}

		public virtual void OnRate () {
			AdsManager.Instance.Rate();
		}

		/// <summary>
		/// The state change waits in the Hide callback, so the store opens only after this screen's
		/// exit has run.
		/// </summary>
		public virtual void OnStore () {
			this.Hide(() => {
				this.controller.ChangeState(Controller.State.STORE);
			});
		}

		public virtual void OnMore () {
			this.Hide(() => {
				this.controller.ChangeState(Controller.State.MORE);
			});
		}

		/// <summary>
		/// Opens the random unlock popup for BALL items, the type whose count let this button
		/// appear; the completion callback does nothing.
		/// </summary>
		public virtual void OnUnlock1 () {
			this.controller.popups.unlock.random.Show(Telretor.Application.Misc.Item.Type.BALL, () => {});
		}

		/// <summary>
		/// Same as OnUnlock1 for PLATE items.
		/// </summary>
		public virtual void OnUnlock2 () {
			this.controller.popups.unlock.random.Show(Telretor.Application.Misc.Item.Type.PLATE, () => {});
		}

		/// <summary>
		/// Shows the incentivized process popup and handles its result: success grants a promotion
		/// of 50 and swaps the video button for rate, failure shakes the video button.
		/// </summary>
		public virtual void OnVideo () {
			this.controller.popups.process.Show(Telretor.Application.Popups.Process.Type.INCENTIVIZED, (state) => {
				if (state) {
					this.controller.popups.currency.promotion.Show(50);

					// Y is read before StopTweens and the exit move, so the rate button lands
					// where video stood: video at -150 puts rate at -350, and its +200 rise ends
					// at -150.
					var y = this.buttons.video.GetPositionY();

					this.buttons.video.SetInteractions(false);
					this.buttons.video.StopTweens();
					this.buttons.video.Spawn(
						this.buttons.video.Sequence(Tweener_Move.MoveBy(this.buttons.video, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(this.buttons.video, () => {
							this.buttons.video.Destroy(true);
						})),
						this.buttons.video.Sequence(Tweener_Color.Fade(this.buttons.video, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
					);

					this.buttons.rate.Create(true);
					this.buttons.rate.SetFade(0);
					this.buttons.rate.SetPosition(0, y - 200);
					this.buttons.rate.SetInteractions(true);
					this.buttons.rate.Spawn(
						this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.5f), Tweener_Move.MoveBy(this.buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
						this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.5f), Tweener_Color.Fade(this.buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
					);
				}
				else {
					// Failure shake: +10, -20, +20, -10 sums to zero, so after 0.4 seconds the
					// button is back at its starting X.
					this.buttons.video.Sequence(Tweener_Move.MoveBy(this.buttons.video, 0.1f, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.video, 0.1f, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.video, 0.1f, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.video, 0.1f, -10, 0).SetEase(Ease.InSine));
				}
			}, string.Empty);
		}

		/// <summary>
		/// Same flow as OnVideo for the share button, with a promotion of 150 on success and the
		/// rate button taking over its Y.
		/// </summary>
		public virtual void OnShare () {
			this.controller.popups.process.Show(Telretor.Application.Popups.Process.Type.SHARE, (state) => {
				if (state) {
					this.controller.popups.currency.promotion.Show(150);

					var y = this.buttons.share.GetPositionY();

					this.buttons.share.SetInteractions(false);
					this.buttons.share.StopTweens();
					this.buttons.share.Spawn(
						this.buttons.share.Sequence(Tweener_Move.MoveBy(this.buttons.share, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(this.buttons.share, () => {
							this.buttons.share.Destroy(true);
						})),
						this.buttons.share.Sequence(Tweener_Color.Fade(this.buttons.share, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
					);

					this.buttons.rate.Create(true);
					this.buttons.rate.SetFade(0);
					this.buttons.rate.SetPosition(0, y - 200);
					this.buttons.rate.SetInteractions(true);
					this.buttons.rate.Spawn(
						this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.5f), Tweener_Move.MoveBy(this.buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
						this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.5f), Tweener_Color.Fade(this.buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
					);
				}
				else {
					this.buttons.share.Sequence(Tweener_Move.MoveBy(this.buttons.share, 0.1f, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.share, 0.1f, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.share, 0.1f, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.share, 0.1f, -10, 0).SetEase(Ease.InSine));
				}
			}, string.Empty);
		}

		/// <summary>
		/// Shares without any reward or button swap; only a failure produces feedback, the same
		/// zero-net shake used elsewhere.
		/// </summary>
		public virtual void OnSmallShare () {
			this.controller.popups.process.Show(Telretor.Application.Popups.Process.Type.SHARE, (state) => {
				if (!state) {
					this.buttons.share.Sequence(Tweener_Move.MoveBy(this.buttons.share, 0.1f, 10, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.share, 0.1f, -20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.share, 0.1f, 20, 0).SetEase(Ease.InSine), Tweener_Move.MoveBy(this.buttons.share, 0.1f, -10, 0).SetEase(Ease.InSine));
				}
			}, string.Empty);
		}

		/// <summary>
		/// Unlike store and more, this changes state immediately without hiding the screen first.
		/// </summary>
		public virtual void OnWheel () {
			this.controller.ChangeState(Controller.State.WHEEL);
		}

		public virtual void OnFacebook () {
			AdsManager.Instance.OpenFacebook();
		}

		public virtual void OnTwitter () {
			AdsManager.Instance.OpenFacebook();
		}

		public virtual void OnInstagram () {
			AdsManager.Instance.OpenFacebook();
		}

		/// <summary>
		/// Replaces a visible unlock button with rate, using states.create to find which one is
		/// showing; if neither is created, nothing happens.
		/// </summary>
		public virtual void OnUpdateData () {
			// If both unlock buttons were created, unlock2 is read last, so its Y wins; with
			// neither, y stays 0 but the block below is skipped.
			var y = 0f;

			if (this.buttons.unlock1.states.create) y = this.buttons.unlock1.GetPositionY();
			if (this.buttons.unlock2.states.create) y = this.buttons.unlock2.GetPositionY();

			// Both unlock buttons are dismissed together, since only one is normally created but
			// either might be, and each destroys itself when its move ends.
			if (this.buttons.unlock1.states.create || this.buttons.unlock2.states.create) {
				this.buttons.unlock1.SetInteractions(false);
				this.buttons.unlock1.StopTweens();
				this.buttons.unlock1.Spawn(
					this.buttons.unlock1.Sequence(Tweener_Move.MoveBy(this.buttons.unlock1, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(this.buttons.unlock1, () => {
						this.buttons.unlock1.Destroy(true);
					})),
					this.buttons.unlock1.Sequence(Tweener_Color.Fade(this.buttons.unlock1, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
				);

				this.buttons.unlock2.SetInteractions(false);
				this.buttons.unlock2.StopTweens();
				this.buttons.unlock2.Spawn(
					this.buttons.unlock2.Sequence(Tweener_Move.MoveBy(this.buttons.unlock2, 0.2f, 0, -100).SetEase(Ease.InElastic, 0, 0.6f), Tweener_Misc.Finish(this.buttons.unlock2, () => {
						this.buttons.unlock2.Destroy(true);
					})),
					this.buttons.unlock2.Sequence(Tweener_Color.Fade(this.buttons.unlock2, 0.2f, 0).SetEase(Ease.InElastic, 0, 0.6f))
				);

				// Same slot swap as in OnVideo: rate starts at y - 200 and rises 200 back to y
				// after a 0.5 second delay.
				this.buttons.rate.Create(true);
				this.buttons.rate.SetFade(0);
				this.buttons.rate.SetPosition(0, y - 200);
				this.buttons.rate.SetInteractions(true);
				this.buttons.rate.Spawn(
					this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.5f), Tweener_Move.MoveBy(this.buttons.rate, 0.6f, 0, 200).SetEase(Ease.OutElastic, 0, 0.6f)),
					this.buttons.rate.Sequence(Tweener_Delay.Delay(this.buttons.rate, 0.5f), Tweener_Color.Fade(this.buttons.rate, 0.6f, 1).SetEase(Ease.OutElastic, 0, 0.6f))
				);
			}
		}
	}
}
