/*
 * Raises a sound's pitch while it is played in quick succession, e.g. coins picked up in a row.
 */
using System;
using UnityEngine;

namespace Telretor.Audio
{
	[Serializable]
	public struct State
	{
		public int count;
		public float time;

		/// <summary>
		/// The pitch for this call: 1, plus step for each call less than half a second after the last.
		/// </summary>
		public double Update(double step)
		{
			count = Time.time - time < 0.5f ? count + 1 : 0;
			time = Time.time;
			return 1 + count * step;
		}
	}
}
