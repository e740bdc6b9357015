/*
 * Device vibration: a switch kept in Storage, and Vibrate that does nothing while it is off.
 */
using UnityEngine;

namespace Telretor
{
	public static class Vibration
	{
		public enum State { NONE, ENABLE, DISABLE }
		public enum Style { NUDGE, PEAK, LIGHT, MEDIUM, HEAVY }

		/// <summary>
		/// Read from Storage on every access, so a restart keeps it.
		/// </summary>
		public static State state
		{
			get
			{
				return (State)Storage.GetInt("vibration.state", (int)State.ENABLE);
			}
			set
			{
				Storage.SetInt("vibration.state", (int)value);
				Storage.Save();
			}
		}

		public static void ChangeState()
		{
			state = state == State.ENABLE ? State.DISABLE : State.ENABLE;
		}

		public static bool Support()
		{
			return SystemInfo.supportsVibration;
		}

		/// <summary>
		/// The device stand-in has one pattern, so every style vibrates the same.
		/// </summary>
		public static void Vibrate(Style style = Style.NUDGE)
		{
			if(state == State.ENABLE)
			{
				Handheld.Vibrate();
			}
		}
	}
}
