/*
 * Music tracks: a switch kept in Storage, and Fade that plays a track (unless music is off) and
 * fades its volume. Turning music off stops every track it played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Telretor.Audio
{
	public static class Music
	{
		public enum State { NONE, ENABLE, DISABLE }

		static readonly List<AudioSource> sources = new List<AudioSource>();

		/// <summary>
		/// Read from Storage on every access, so a restart keeps it.
		/// </summary>
		public static State state
		{
			get
			{
				return (State)Storage.GetInt("music.state", (int)State.ENABLE);
			}
			set
			{
				Storage.SetInt("music.state", (int)value);
				Storage.Save();
			}
		}

		public static void ChangeState()
		{
			state = state == State.ENABLE ? State.DISABLE : State.ENABLE;
			if(state == State.DISABLE)
			{
				sources.ForEach(source => source.Stop());
			}
		}

		/// <summary>
		/// With single, the other tracks played here stop. The callback gets the source at the end.
		/// </summary>
		public static void Fade(AudioSource source, double duration, double from, double to, Action<AudioSource> callback, bool single = false)
		{
			if(single)
			{
				sources.ForEach(other => { if(other != source) other.Stop(); });
			}
			if(!sources.Contains(source))
			{
				sources.Add(source);
			}
			source.volume = (float)from;
			if(state == State.ENABLE && !source.isPlaying)
			{
				source.Play();
			}
			DOTween.To(volume => source.volume = volume, (float)from, (float)to, (float)duration).OnComplete(() => callback(source));
		}
	}
}
