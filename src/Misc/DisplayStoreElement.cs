/*
 * Drives one store tile. The item given through SetItem decides which badge nodes and which ball
 * or plate preview are shown, and taps move that item between locked, normal and selected.
 * OnUpdateData rebuilds the visuals in several passes over item.state, shrinking away the outgoing
 * normal or select frame before popping in the other one. Clicks either change state through
 * ChangeState, which also refreshes the whole store screen, or pay for an unlock with currency, a
 * rewarded video or completed missions; a purchase without enough currency plays shake animations
 * and sounds instead.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor;
using Telretor.Audio;
using Telretor.Entities;

using Telretor.Application;
using Telretor.Application.Misc;
using Telretor.Application.Popups;

namespace Telretor.Application.Misc {

	public class DisplayStoreElement : Button {

		// Structs

		[Serializable]
		public struct States {
			public DisplayStoreElementState random;
			public DisplayStoreElementState facebook;
			public DisplayStoreElementState instagram;
			public DisplayStoreElementState twitter;
			public DisplayStoreElementState youtube;
			public DisplayStoreElementState currency;
			public DisplayStoreElementState video;
			public DisplayStoreElementState flag;
			public DisplayStoreElementState mission;
			public DisplayStoreElementState normal;
			public DisplayStoreElementState select;
		}

		[Serializable]
		public struct Elements {
			public Node random;
			public Node ball;
			public Node plate;
		}

		[Serializable]
		public struct Audio {
			public AudioSource cancel;
			public AudioSource error;
			public AudioSource selected;
		}


		// Variables

		[Header("Entity references")]
		public Controller controller;

		[Header("DisplayStoreElement references")]
		public States states;
		public Elements elements;

		[Header("DisplayStoreElement audio references")]
		public Audio audio;


		//////


		protected Item item;


		// Unity's methods

		protected override void OnCreate () {
			base.OnCreate();
		}

		protected override void OnDestroy () {
			base.OnDestroy();
		}


		// Button's methods

		protected override void OnPointerClick () {
			base.OnPointerClick();

			// A selected tile closes the store on tap, a normal one becomes selected, and a locked
			// one takes the unlock paths below. The item is set only by SetItem, so SetItem must
			// run before the first click.
			switch (item.state) {
				case Item.State.SELECTED:
					controller.screens.store.Hide(
						() => { controller.ChangeState(Controller.State.NONE); }
					);
				break;

				case Item.State.NORMAL:
					ChangeState(Item.State.SELECTED);
					Sound.Play(audio.selected);
				break;

				case Item.State.LOCKED:
					switch (item.category) {
						case Item.Category.SOCIAL:
							switch (item.action) {
								case Item.Action.FACEBOOK:
									AdsManager.Instance.OpenFacebook();
								break;
							}

							// Every social item, not only Facebook, gets the unlock popup after a
							// 0.2 second delay, and it becomes selected only in the popup's
							// callback.
							controller.Sequence(
								controller.Delay(0.2f),
								controller.Finish(() => {
									controller.popups.unlock.index.Show(item.index, item.type, () => {
										ChangeState(Item.State.SELECTED);
									});
								})
							);
						break;

						// Non-social categories are tried in order: remaining videos, then the
						// mission requirement, then price. For example, an item with video 0,
						// missions 3 and price 50 does nothing on tap until 3 missions are
						// complete, and after that it needs at least 50 currency.
						default:
							if (item.video > 0) {
								controller.popups.process.Show(Process.Type.INCENTIVIZED, (state) => {
									if (state) {
										// Each successful rewarded video lowers the remaining
										// count by one and saves it, and OnUpdateData then redraws
										// the tile; for a VIDEO item that reaches 0, that redraw
										// opens the unlock popup.
										item.video -= 1;
										item.Save(false);

										OnUpdateData();
									} else {
										return;
									}
								});
							} else if (item.missions > controller.controllers.mission.GetCompleteMissions()) {
								return;
							} else {
								if (controller.counter.values.currency >= item.price) {
									// The price is taken and saved before the unlock popup opens;
									// the item becomes selected only in the popup's callback.
									controller.counter.OnCurrency(-item.price);
									controller.counter.Save();

									controller.popups.unlock.index.Show(item.index, item.type, () => {
										ChangeState(Item.State.SELECTED);
									});
								} else {
									// Not enough currency: the tile shakes by +10, -20, +20, -10
									// and ends where it started. The currency counter shakes the
									// same way after 0.4 seconds, and the store's video button
									// scales and wobbles after 0.6 seconds. The error sound plays
									// at once and the cancel sound after 0.5 seconds.
									Sequence(
										this.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
										this.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
										this.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
										this.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine)
									);

									controller.counter.currency.Sequence(
										controller.counter.currency.Delay(0.4f),
										controller.counter.currency.MoveBy(0.1f, 10, 0).SetEase(Ease.InSine),
										controller.counter.currency.MoveBy(0.1f, -20, 0).SetEase(Ease.InSine),
										controller.counter.currency.MoveBy(0.1f, 20, 0).SetEase(Ease.InSine),
										controller.counter.currency.MoveBy(0.1f, -10, 0).SetEase(Ease.InSine)
									);

									controller.screens.store.buttons.video.Spawn(
										controller.screens.store.buttons.video.Sequence(
											controller.screens.store.buttons.video.Delay(0.6f),
											controller.screens.store.buttons.video.Scale(0.4f, 1.3f).SetEase(Ease.InSine),
											controller.screens.store.buttons.video.Scale(0.1f, 1.2f).SetEase(Ease.InOutSine)
										),
										controller.screens.store.buttons.video.Sequence(
											controller.screens.store.buttons.video.Delay(0.6f),
											controller.screens.store.buttons.video.RotateBy(0.1f, -10),
											controller.screens.store.buttons.video.RotateBy(0.1f, +20),
											controller.screens.store.buttons.video.RotateBy(0.1f, -20),
											controller.screens.store.buttons.video.RotateBy(0.1f, +10)
										)
									);

									Sequence(
										this.Delay(0.5f),
										this.Finish(() => { Sound.Play(audio.cancel); })
									);

									Sound.Play(audio.error);
								}
							}
						break;
					}
				break;
			}
		}

		/// <summary>
		/// Only a selected tile plays the base click sound; the other states play their own sounds
		/// in OnPointerClick or none at all.
		/// </summary>
		protected override void OnPointerClickAudio () {
			switch (item.state) {
				case Item.State.SELECTED:
					base.OnPointerClickAudio();
				break;
			}
		}


		// DisplayStoreElement's methods

		public virtual void OnUpdateData () {
			// Pass one removes the frame that no longer matches: a selected item loses the normal
			// frame, and any other state loses the select frame. The frame scales to 0 over 0.2
			// seconds and is then destroyed.
			switch (item.state) {
				case Item.State.SELECTED:
					if (states.normal.states.create) {
						states.normal.Sequence(
							states.normal.Scale(0.2f, 0).SetEase(Ease.InSine),
							states.normal.Finish(() => { states.normal.Destroy(true); })
						);
					}
				break;

				default:
					if (states.select.states.create) {
						states.select.Sequence(
							states.select.Scale(0.2f, 0).SetEase(Ease.InSine),
							states.select.Finish(() => { states.select.Destroy(true); })
						);
					}
				break;
			}

			switch (item.state) {
				case Item.State.SELECTED:
				break;

				default:
					// A scale below 1 also counts as absent, which catches a normal frame still
					// shrinking from an earlier call. The frame is then recreated at scale 0 and
					// fade 0 and popped to full size over 0.6 seconds.
					if (!states.normal.states.create || states.normal.GetScale() < 1.0f) {
						states.normal.Create(true);
						states.normal.SetScale(0);
						states.normal.SetFade(0);
						states.normal.SetPosition(0, 0);
						states.normal.Spawn(
							states.normal.Sequence(
								states.normal.Scale(0.6f, 1.0f).SetEase(Ease.OutElastic, 0f, 0.6f)
							),
							states.normal.Sequence(
								states.normal.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0f, 0.6f)
							)
						);
					}

					switch (item.action) {
						case Item.Action.RANDOM:
							// RANDOM items also get the random badge, starting 100 units below
							// centre; its running tweens are stopped before it pops in.
							if (!states.random.states.create || states.random.GetScale() < 1.0f) {
								states.random.Create(true);
								states.random.StopTweens();
								states.random.SetScale(0);
								states.random.SetFade(0);
								states.random.SetPosition(0, -100);
								states.random.Spawn(
									states.random.Sequence(
										states.random.Scale(0.6f, 1.0f).SetEase(Ease.OutElastic, 0f, 0.6f)
									),
									states.random.Sequence(
										states.random.Fade(0.6f, 1.0f).SetEase(Ease.OutElastic, 0f, 0.6f)
									)
								);
							}
						break;
					}
				break;
			}

			// Pass three sets the state badge. Going back to NORMAL fades the currency badge while
			// moving it up 100 units, then destroys it.
			switch (item.state) {
				case Item.State.NORMAL:
					if (states.currency.states.create) {
						states.currency.Spawn(
							states.currency.Sequence(
								states.currency.Fade(0.6f, 0).SetEase(Ease.InElastic, 0f, 0.6f)
							),
							states.currency.Sequence(
								states.currency.MoveBy(0.6f, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f),
								states.currency.Finish(() => { states.currency.Destroy(true); })
							)
						);
					}
				break;

				case Item.State.SELECTED:
					states.select.Create(true);
					states.select.SetScale(0);
					states.select.SetFade(0);
					states.select.SetPosition(0, 0);
					states.select.Spawn(
						states.select.Sequence(
							states.select.Scale(0.6f, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
						),
						states.select.Sequence(
							states.select.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
						)
					);
				break;

				case Item.State.LOCKED:
					switch (item.category) {
						case Item.Category.SOCIAL:
							switch (item.action) {
								case Item.Action.FACEBOOK:
									states.facebook.Create(true);
								break;

								case Item.Action.INSTAGRAM:
									states.instagram.Create(true);
								break;

								case Item.Action.TWITTER:
									states.twitter.Create(true);
								break;

								case Item.Action.YOUTUBE:
									states.youtube.Create(true);
								break;
							}
						break;

						case Item.Category.CURRENCY:
							states.currency.Create(item);
						break;

						// A VIDEO item with no videos left is unlocked right here, so watching the
						// last video opens the unlock popup without another tap.
						case Item.Category.VIDEO:
							if (item.video > 0) {
								states.video.Create(item);
							} else {
								controller.popups.unlock.index.Show(item.index, item.type, () => {
									ChangeState(Item.State.SELECTED);
								});
							}
						break;

						case Item.Category.FLAG:
							states.flag.Create(item);
						break;

						case Item.Category.MISSION:
							// Until enough missions are complete, the mission badge shows how many
							// remain; after that the price badge replaces it. A price badge not
							// yet showing starts 40 units up and invisible, then after 0.5 seconds
							// fades in and moves down 100, while the mission badge fades out
							// upward and is destroyed.
							if (item.missions > controller.controllers.mission.GetCompleteMissions()) {
								states.mission.Create(item);
							} else {
								if (!states.currency.states.create) {
									states.currency.SetPosition(0, 40);
									states.currency.SetFade(0);
									states.currency.Spawn(
										states.currency.Sequence(
											states.currency.Delay(0.5f),
											states.currency.Fade(0.6f, 1).SetEase(Ease.OutElastic, 0f, 0.6f)
										),
										states.currency.Sequence(
											states.currency.Delay(0.5f),
											states.currency.MoveBy(0.6f, 0, -100).SetEase(Ease.OutElastic, 0f, 0.6f)
										)
									);
								}
								states.currency.Create(item);

								if (states.mission.states.create) {
									states.mission.Spawn(
										states.mission.Sequence(
											states.mission.Fade(0.6f, 0).SetEase(Ease.InElastic, 0f, 0.6f)
										),
										states.mission.Sequence(
											states.mission.MoveBy(0.6f, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f),
											states.mission.Finish(() => { states.mission.Destroy(true); })
										)
									);
								}
							}
						break;
					}
				break;
			}

			// Pass four stops the preview tweens of a normal item so its ball or plate stops
			// turning, and it removes the random badge once the item is selected.
			switch (item.state) {
				case Item.State.NORMAL:
					elements.random.StopTweens();
					elements.ball.StopTweens();
					elements.plate.StopTweens();
				break;

				case Item.State.SELECTED:
					states.random.Destroy(true);
				break;
			}

			// Pass five, for unlocked items, removes every lock badge and shows the preview.
			// RANDOM items use the random element with a ball texture, turning -100 on y every 3
			// seconds. Other items show a still ball, or a plate tilted to (-45, -10, 0) with a
			// random environment color.
			switch (item.state) {
				case Item.State.NORMAL:
				case Item.State.SELECTED:
					states.video.Destroy(true);
					states.flag.Destroy(true);
					states.currency.Destroy(true);
					states.facebook.Destroy(true);
					states.instagram.Destroy(true);
					states.twitter.Destroy(true);
					states.youtube.Destroy(true);

					switch (item.action) {
						case Item.Action.RANDOM:
							elements.random.Create(true);
							elements.random.SetTexture("Balls/" + item.index);
							elements.random.Sequence(
								elements.random.RotateBy(3.0f, 0, -100, 0),
								elements.random.Loops(LoopType.Incremental)
							);
							break;
						default:
							switch (item.type) {
								case Item.Type.BALL:
									elements.ball.Create(true);
									elements.ball.SetTexture("Balls/" + item.index);
									break;

								case Item.Type.PLATE:
									elements.plate.Create(true);
									elements.plate.SetTexture("Plates/" + item.index);
									elements.plate.SetRotation(-45, -10, 0);
									elements.plate.SetColor(controller.environment.GetColor(Math.Random()));
									break;
							}
						break;
					}
				break;
			}

			// Pass six animates a selected preview. A ball keeps turning -100 on y every 3
			// seconds. A plate is re-posed over pass five's tilt and swings between 60 and -60 on
			// y, taking 3 seconds each way, then restarts. Locked items lose both previews.
			switch (item.state) {
				case Item.State.SELECTED:
					switch (item.action) {
						case Item.Action.RANDOM:
							break;

						default:
							switch (item.type) {
								case Item.Type.BALL:
									elements.ball.Create(true);
									elements.ball.SetTexture("Balls/" + item.index);
									elements.ball.Sequence(
										elements.ball.RotateBy(3.0f, 0, -100, 0),
										elements.ball.Loops(LoopType.Incremental)
									);
									break;

								case Item.Type.PLATE:
									elements.plate.Create(true);
									elements.plate.SetTexture("Plates/" + item.index);
									elements.plate.SetRotation(-45, -60, 0);
									elements.plate.SetColor(controller.environment.GetColor(Math.Random()));
									elements.plate.Sequence(
										elements.plate.Rotate(3.0f, -45, +60, 0),
										elements.plate.Rotate(3.0f, -45, -60, 0),
										elements.plate.Loops(LoopType.Restart)
									);
									break;
							}
						break;
					}
				break;

				case Item.State.LOCKED:
					elements.ball.Destroy(true);
					elements.plate.Destroy(true);
				break;
			}
		}

		/// <summary>
		/// Storing the item and redrawing at once keeps the tile matched to it; later clicks change
		/// this stored item.
		/// </summary>
		public virtual void SetItem (Item item) {
			this.item = item;

			OnUpdateData();
		}

		public virtual Item GetItem () {
			return item;
		}


		//////


		protected virtual void ChangeState (Item.State state) {
			// After the item's own ChangeState, the whole store screen is refreshed, not only this
			// tile.
			item.ChangeState(controller, state);
			controller.screens.store.OnUpdateData(false);
		}
	}
}
