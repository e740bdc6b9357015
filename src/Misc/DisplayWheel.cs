/*
 * Runs the prize wheel. On creation it creates the slot elements and starts a repeating particle
 * spawner. OnAction spins the background to a random slot, blinks that slot and passes its type
 * and parameter to the caller. After each spin the background returns to rotation 0 and every slot
 * refreshes its state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using Telretor;
using Telretor.Audio;

using Telretor.Entities;

using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Misc {

	public class DisplayWheel : Entity {

		public enum Type { NONE, CURRENCY, BALL, PLATE };


		//////


		[Serializable]
		public struct AudioSources {
			public AudioSource action;
			public AudioSource complete;
		}


		// Variables

		[Header("Audio sources references")]
		public AudioSources audioSources;


		//////


		[Header("DisplayWheel references")]
		public Node background;

		[Header("DisplayWheel references")]
		public List<DisplayWheelElement> elements;


		//////


		// Unity's methods

		protected override void OnCreate () {
			base.OnCreate();

			background.SetRotation(0);

			foreach (DisplayWheelElement element in elements) {
				element.Create(true);
			}

			// Once a second, repeated by Loops(), one particle appears at a position from the
			// cosine and sine of a random angle times a random distance up to 400. It spins
			// continuously, grows to a random size, shrinks to 0 and destroys itself.
			Sequence(
				this.Delay(1.0f),
				this.Finish(() => {
					WheelParticle particle = (WheelParticle) controller.elements.wheelParticle.Create();
					float angle = Math.Random(0.0f, 360.0f);
					float distance = Math.Random(0.0f, 400.0f);
					double x = Math.Cos(angle) * distance;
					double y = Math.Sin(angle) * distance;

					particle.SetParent(this);
					particle.SetSprite();
					particle.SetFade(1);
					particle.SetScale(0);
					particle.SetPosition(x, y);
					particle.SetRotation(Math.Random(0.0f, 360.0f));
					particle.Spawn(
						particle.Sequence(
							particle.RotateBy(Math.Random(0.2f, 0.3f), +100),
							particle.Loops(LoopType.Incremental)
						),

						particle.Sequence(
							particle.Scale(Math.Random(0.1f, 0.5f), Math.Random(0.5f, 1.5f)).SetEase(Ease.InOutSine),
							particle.Delay(Math.Random(0.1f, 0.2f)),
							particle.Scale(Math.Random(0.1f, 0.5f), 0).SetEase(Ease.InOutSine),
							particle.Finish(() => { particle.Destroy(true); })
						)
					);
				}),

				this.Loops()
			);
		}

		protected override void OnDestroy () {
			base.OnDestroy();

			controller.elements.wheelParticle.Clear();

			foreach (DisplayWheelElement element in elements) {
				element.Destroy(true);
			}
		}


		// DisplayWheel's methods

		public virtual void OnAction (Action<Type, int> action) {
			// The spin is ten full turns backwards plus 45 per slot index, with up to 10 of
			// jitter. For example, index 2 with jitter +3 gives -(3600 + 90) + 3 = -3687.
			int index = Math.Random(0, 7);
			float rotation = -(360 * 10 + 45 * index) + Math.Random(-10.0f, +10.0f);

			background.Sequence(
				background.RotateBy(4.0f, rotation).SetEase(Ease.OutSine, 0f, 6f),
				background.Finish(() => {
					// The chosen slot blinks white three times, 0.1 seconds per step, before the
					// callback receives its type and parameter; the complete sound plays as the
					// blinking starts.
					DisplayWheelElement element = elements[index];
					
					element.Sequence(
						element.Color(0.1f, 1.0f, 1.0f, 1.0f, 1.0f),
						element.Color(0.1f, element.GetColor()),
						element.Color(0.1f, 1.0f, 1.0f, 1.0f, 1.0f),
						element.Color(0.1f, element.GetColor()),
						element.Color(0.1f, 1.0f, 1.0f, 1.0f, 1.0f),
						element.Color(0.1f, element.GetColor()),
						element.Finish(() => {
							action(element.type, element.parameter);
						})
					);

					Sound.Play(audioSources.complete);
				}),
				background.Delay(1.0f),
				background.Finish(() => {
					// One second after the stop, the background snaps back to 0 and each slot
					// rechecks its state. The sequence is named "animation", which the wheel
					// counter checks before it resets the wheel.
					background.SetRotation(0);

					foreach (DisplayWheelElement element in elements) {
						element.UpdateStates();
					}
				}),
				background.Name("animation")
			);

			Sound.Play(audioSources.action);
		}
	}
}
