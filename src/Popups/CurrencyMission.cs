/*
 * Plays the mission reward popup and credits the reward. Showing runs a timed chain: the
 * background darkens from white, the mission panel fades in and rises, and when it lands the coin
 * icon, two decorations and a burst of coins appear while the current mission's currency is added
 * to the counter and saved. The close button fades in last. Closing fades every node, destroys the
 * popup after 0.5 s and asks the controller for its FINISH state.
 */
using System;
using UnityEngine;
using DG.Tweening;

using Telretor.Audio;
using Telretor.Popups;
using Telretor.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Popups {
	public class CurrencyMission : Popup {
		[Serializable]
		public struct Buttons {
			public Button close;
		}
		[Serializable]
		public struct Audio {
			public AudioSource action;
		}

		[Header("CurrencyMission references")]
		public Buttons buttons;
		[Header("CurrencyMission audio references")]
		public Audio audio;

		[Header("CurrencyMission references")]
		public Text text;
		public Node mission;
		public Node currency;

		public Node background;
		public Node decoration1;
		public Node decoration2;

		protected override void OnCreate() {
			base.OnCreate();
		}
		protected override void OnDestroy() {
			base.OnDestroy();
			// Destroys the nodes that CustomShow creates, so each show builds them again with
			// Create.
			mission.Destroy();
			currency.Destroy();
			decoration1.Destroy();
			decoration2.Destroy();
		}

		public override void OnShow() {
			base.OnShow();
		}
		public override void OnHide() {
			base.OnHide();
		}

		public override bool CustomShow() {
			Create();
			OnShow();
			background.Create();
			Node_Color.SetColor(background, 1, 1, 1, 1);
			// The background starts white and, after 0.05 s, darkens to 0.12 grey over 0.3 s.
			background.Sequence(Tweener_Delay.Delay(background, 0.05), Tweener_Color.Color(background, 0.3, 0.12, 0.12, 0.12, 1));
			// Shows the amount that is credited later, read from the current mission.
			text.SetData(controller.controllers.mission.GetCurrentMission().values.currency);
			mission.Create();
			Node_Color.SetFade(mission, 0f);
			Node_Position.SetPosition(mission, 0, -200);
			// Both sequences wait 0.4 s, so the panel fades in and rises from y -200 to y 0
			// together over 1 s. The rest of the popup starts when that rise ends, at about 1.4 s.
			// The panel then moves on to y -400 and stops at about 2.4 s.
			mission.Spawn(
				mission.Sequence(Tweener_Delay.Delay(mission, 0.4), Tweener_Color.Fade(mission, 1, 1).SetEase(Ease.OutElastic, 0f, 0.6f)),
				mission.Sequence(Tweener_Delay.Delay(mission, 0.4), Tweener_Move.Move(mission, 1, 0, 0).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Misc.Finish(mission, () => {
					currency.Create();
					Node_Color.SetFade(currency, 0f);
					Node_Scale.SetScale(currency, 0);
					currency.Spawn(
						currency.Sequence(Tweener_Delay.Delay(currency, 0.5), Tweener_Misc.Finish(currency, () => {
							// Each of the 100 coins comes from controller.elements.currency and
							// sits on the background at a random x in -400..400 and y in
							// -500..600. It pops to scale 1, then fades over 0.2 s while dropping
							// 200 to 400 units, and destroys itself.
							for (int i = 0; i < 100; i++) {
								Node element = controller.elements.currency.Create();
								Node_Misc.SetParent(element, background, false);
								Node_Color.SetFade(element, 1f);
								Node_Scale.SetScale(element, 0);
								Node_Rotation.SetRotation(element, 0, 0, 0);
								Node_Position.SetPosition(element, Math.Random(-400d, 400d), Math.Random(-500d, 600d), 0);
								element.Sequence(Tweener_Delay.Delay(element, 0f, 0.1), Tweener_Scale.Scale(element, 0.6, 1f).SetEase(Ease.OutElastic, 3f, 0f), Tweener_Delay.Delay(element, 0f, 0.2), Tweener_Misc.Finish(element, () => {
									element.Spawn(
										element.Sequence(Tweener_Color.Fade(element, 0.2, 0).SetEase(Ease.InSine), Tweener_Misc.Finish(element, () => { element.Destroy(); })),
										element.Sequence(Tweener_Move.MoveBy(element, 0.2, 0, Math.Random(-400d, -200d)).SetEase(Ease.InSine))
									);
								}));
							}
							// The reward is credited and saved once, when the coin burst starts,
							// about 1.9 s into the show.
							controller.counter.OnCurrency(controller.controllers.mission.GetCurrentMission().values.currency);
							controller.counter.Save();
							Sound.Play(audio.action);
						}), Tweener_Scale.Scale(currency, 0.6, 1f).SetEase(Ease.OutElastic, 0f, 0.6f)),
						currency.Sequence(Tweener_Delay.Delay(currency, 0.5), Tweener_Color.Fade(currency, 0.6, 1f).SetEase(Ease.OutElastic, 0f, 0.6f))
					);

					decoration1.Create();
					Node_Color.SetFade(decoration1, 0f);
					Node_Scale.SetScale(decoration1, 0);
					Node_Rotation.SetRotation(decoration1, 0);
					// decoration1 only fades up to 0.4. Through the Incremental loop it keeps
					// adding 10 to its z rotation every second until its tweens are stopped.
					decoration1.Spawn(
						decoration1.Sequence(Tweener_Delay.Delay(decoration1, 0.3), Tweener_Color.Fade(decoration1, 0.6, 0.4).SetEase(Ease.OutElastic, 0f, 0.6f)),
						decoration1.Sequence(Tweener_Delay.Delay(decoration1, 0.3), Tweener_Scale.Scale(decoration1, 0.6, 1f).SetEase(Ease.OutElastic, 0f, 0.6f)),
						decoration1.Sequence(Tweener_Rotate.RotateBy(decoration1, 1, 0, 0, 10), Tweener_Misc.Loops(decoration1, LoopType.Incremental))
					);

					decoration2.Create();
					Node_Color.SetFade(decoration2, 0f);
					Node_Scale.SetScale(decoration2, 0);
					decoration2.Spawn(
						decoration2.Sequence(Tweener_Delay.Delay(decoration2, 0.2), Tweener_Scale.Scale(decoration2, 0.6, 1f).SetEase(Ease.OutElastic, 0f, 0.6f)),
						decoration2.Sequence(Tweener_Delay.Delay(decoration2, 0.2), Tweener_Color.Fade(decoration2, 0.6, 1f).SetEase(Ease.OutElastic, 0f, 0.6f))
					);
				}), Tweener_Move.Move(mission, 1, 0, -400).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Misc.Finish(mission, () => {
					buttons.close.Create();
					Node_Color.SetFade(buttons.close, 0f);
					Node_Scale.SetScale(buttons.close, 1f);
					Node_Position.SetPosition(buttons.close, 0, 300f);
					// The button stays non-interactive until its 0.6 s fade-in ends, about 3.0 s
					// into the show, which is after the reward is credited.
					buttons.close.SetInteractions(false);
					buttons.close.Spawn(buttons.close.Sequence(Tweener_Color.Fade(buttons.close, 0.6, 1f).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Misc.Finish(buttons.close, () => {
						buttons.close.SetInteractions(true);
					})));
				}))
			);
			
			return true;			// true = activate method, false = standard behaviour.
		}
		public override bool CustomHide() {
			// The background waits 0.3 s and then fades over 0.2 s, so it finishes as the 0.5 s
			// delay below destroys the popup.
			background.Sequence(Tweener_Delay.Delay(background, 0.3), Tweener_Color.Fade(background, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f));
			// Stopping decoration1's tweens also ends its endless rotation.
			decoration1.StopTweens();
			decoration1.Sequence(Tweener_Color.Fade(decoration1, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f));
			decoration2.StopTweens();
			decoration2.Spawn(decoration2.Sequence(Tweener_Color.Fade(decoration2, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)),
				decoration2.Sequence(Tweener_Scale.Scale(decoration2, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)));
			currency.StopTweens();
			currency.Spawn(currency.Sequence(Tweener_Color.Fade(currency, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)),
				currency.Sequence(Tweener_Scale.Scale(currency, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)));
			mission.StopTweens();
			mission.Sequence(Tweener_Color.Fade(mission, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f));
			// Interactions are turned off first so that another tap cannot start a second hide.
			buttons.close.SetInteractions(false);
			buttons.close.StopTweens();
			buttons.close.Spawn(buttons.close.Sequence(Tweener_Move.MoveBy(buttons.close, 0.2, 0, -100f).SetEase(Ease.InElastic, 0f, 0.6f)),
				buttons.close.Sequence(Tweener_Color.Fade(buttons.close, 0.2, 0).SetEase(Ease.InElastic, 0f, 0.6f)));
			Sequence(Tweener_Delay.Delay(this, 0.5), Tweener_Misc.Finish(this, () => {
				OnHide();
				Destroy();
			}));
			return true;			// true = activate method, false = standard behaviour.
		}

		public virtual void OnClose() {
			// FINISH is requested through the callback passed to Hide rather than right away.
			Hide(() => { controller.ChangeState(Controller.State.FINISH, 0); });
		}
	}
}
