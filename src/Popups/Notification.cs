/*
 * Slides a notification from y 100 down to y -150 in 0.6 s with an elastic ease, holds it for 1 s
 * and then hides it on its own. Hiding slides it back to y 100 in 0.4 s and destroys it.
 */
using UnityEngine;
using DG.Tweening;

using Telretor.Audio;
using Telretor.Popups;
using Telretor.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Popups {
	public class Notification : Popup {
		[Header("Notification references")]
		public Controller controller;

		public override bool CustomShow() {
			Create();
			Node_Position.SetPosition(this, 0, 100);
			Spawn(Sequence(Tweener_Move.Move(this, 0.6, 0, -150).SetEase(Ease.OutElastic, 0f, 0.6f), Tweener_Delay.Delay(this, 1), Tweener_Misc.Finish(this, () => {
				OnShow();
				Hide();
			})));
			return true;			// true = activate method, false = standard behaviour.
		}
		public override bool CustomHide() {
			// Stops any running show sequence before the slide-out starts.
			StopTweens();
			Spawn(Sequence(Tweener_Move.Move(this, 0.4, 0, 100).SetEase(Ease.InElastic, 0f, 0.6f), Tweener_Misc.Finish(this, () => {
				OnHide();
				Destroy();
			})));
			return true;			// true = activate method, false = standard behaviour.
		}
	}
}
