/*
 * Counts down each frame to the stored "wheel.time" and resets the wheel screen once that time has
 * passed and no spin is running.
 */
using UnityEngine;

using Telretor;

using Telretor.Entities;

using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Misc;

namespace Telretor.Application.Misc {
	public class DisplayWheelCounter : Entity {

		// Variables

		[Header("DisplayWheelCounter references")]
		public Text text;


		//////


		// Unity's methods

		protected override void OnCreate () {
			base.OnCreate();
		}

		protected override void OnDestroy () {
			base.OnDestroy();
		}

		protected override void Update () {
			base.Update();

			text.SetData(Times.Decorate(Times.HoursLeft(GetTime())), Times.Decorate(Times.MinutesLeft(GetTime())), Times.Decorate(Times.SecondsLeft(GetTime())));

			// The reset waits while the wheel background or this counter has a tween named
			// "animation", so a spin in progress is not cut short.
			if (GetTime() - Times.Now() <= 0 && controller.screens.wheel.wheel.background.GetTween("animation") == null && GetTween("animation") == null) {
    			controller.screens.wheel.OnReset();
			}
		}


		// DisplayWheelCounter's methods

		public virtual int GetTime () {
			return Storage.GetInt("wheel.time");
		}
	}
}
