/*
 * Sound effects: a switch kept in Storage, and Play/Stop that stay silent while it is off.
 */
using UnityEngine;

namespace Telretor.Audio
{
	public static class Sound
	{
		public enum State { NONE, ENABLE, DISABLE }

		/// <summary>
		/// Read from Storage on every access, so a restart keeps it.
		/// </summary>
		public static State state
		{
			get
			{
				return (State)Storage.GetInt("sound.state", (int)State.ENABLE);
			}
			set
			{
				Storage.SetInt("sound.state", (int)value);
				Storage.Save();
			}
		}

		public static void ChangeState()
		{
			state = state == State.ENABLE ? State.DISABLE : State.ENABLE;
		}

		/// <summary>
		/// A volume or pitch of -1 keeps the source's own.
		/// </summary>
		public static void Play(AudioSource source, double volume = -1, double pitch = -1)
		{
			if(source != null && state == State.ENABLE)
			{
				if(volume >= 0) source.volume = (float)volume;
				if(pitch >= 0) source.pitch = (float)pitch;
				source.Play();
			}
		}

		public static void Stop(AudioSource source)
		{
			source?.Stop();
		}
	}
}
