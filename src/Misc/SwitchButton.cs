/*
 * Turns a button into an on/off switch: each click flips the state between ENABLE and DISABLE, and
 * each state either animates over 0.1 s or snaps straight to its look. Enabled moves the element
 * node to x 40, tints the button with the enable color and shows text1. Disabled moves it to x
 * -45, turns it grey and shows text2. The outgoing label fades out and is destroyed, and the
 * incoming one is recreated at zero fade and faded in.
 */
using UnityEngine;
using DG.Tweening;

using Telretor.Audio;
using Telretor.Popups;
using Telretor.Entities;

namespace Telretor.Application.Misc {
	public class SwitchButton : Button {
		/// <summary>
		/// NONE is the starting value, and while the state is NONE a click does nothing, because
		/// the toggle only flips ENABLE and DISABLE.
		/// </summary>
		public enum State {
			NONE		= 0,

			ENABLE		= 1,
			DISABLE		= 2
		}

		[Header("SwitchButton references")]
		public Node element;
		public Text text1;
		public Text text2;

		public State state;

		protected override void OnCreate() {
			base.OnCreate();
		}
		protected override void OnDestroy() {
			base.OnDestroy();
		}

		protected virtual void OnEnabled(bool animation) {
			if (animation == true) {
				// Stopping the running tweens first keeps a quick second click from leaving the
				// previous 0.1 s animation running against the new one.
				StopTweens();
				Sequence(Tweener_Color.Color(this, 0.1, 234d / 255d, 164d / 255d, 0, 1));
				element.StopTweens();
				element.Sequence(Tweener_Move.Move(element, 0.1, 40, 0));
				text1.Create();
				text1.StopTweens();
				Node_Color.SetFade(text1, 0f);
				text1.Sequence(Tweener_Color.Fade(text1, 0.1, 1), Tweener_Misc.Finish(text1, () => {	}));
				text2.StopTweens();
				// The outgoing label is destroyed only once its fade reaches 0, so it stays on
				// screen while it fades.
				text2.Sequence(Tweener_Color.Fade(text2, 0.1, 0), Tweener_Misc.Finish(text2, () => { text2.Destroy(); }));
			} else {
				Node_Position.SetPosition(element, 40f, 0f);
				text1.Create();
				Node_Color.SetFade(text1, 1f);
				text2.Destroy();
				Node_Color.SetColor(this, 234d / 255d, 164d / 255d, 0, 1);
			}
		}
		protected virtual void OnDisabled(bool animation) {
			if (animation == true) {
				StopTweens();
				Sequence(Tweener_Color.Color(this, 0.1, 124d / 255d, 124d / 255d, 124d / 255d, 1));
				element.StopTweens();
				element.Sequence(Tweener_Move.Move(element, 0.1, -45, 0));
				text2.Create();
				text2.StopTweens();
				Node_Color.SetFade(text2, 0f);
				text2.Sequence(Tweener_Color.Fade(text2, 0.1, 1), Tweener_Misc.Finish(text2, () => {	}));
				text1.StopTweens();
				text1.Sequence(Tweener_Color.Fade(text1, 0.1, 0), Tweener_Misc.Finish(text1, () => { text1.Destroy(); }));
			} else {
				Node_Position.SetPosition(element, -45f, 0f);
				text2.Create();
				Node_Color.SetFade(text2, 1f);
				text1.Destroy();
				Node_Color.SetColor(this, 124d / 255d, 124d / 255d, 124d / 255d, 1);
			}
		}

		protected override void OnPointerClick() {
			ChangeState(animation: true);
			base.OnPointerClick();
		}

		public virtual void ChangeState(State state, bool animation = false) {
			// Passing the current state does nothing, so the look is applied only on a real
			// change.
			if (this.state != state) {
				this.state = state;

				switch (this.state) {
					case State.ENABLE:			OnEnabled(animation);		break;
					case State.DISABLE:			OnDisabled(animation);		break;
				}
			}
		}
		public virtual void ChangeState(bool animation) {
			switch (state) {
				case State.ENABLE:			ChangeState(State.DISABLE, animation);		break;
				case State.DISABLE:			ChangeState(State.ENABLE, animation);		break;
			}
		}
	}
}
