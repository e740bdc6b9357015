/*
 * Wall-clock time in whole seconds, and the parts of the time left until a moment.
 */
using System;

namespace Telretor
{
	public static class Times
	{
		public static int Now()
		{
			return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		public static int Minutes(int minutes)
		{
			return minutes * 60;
		}

		public static int Hours(int hours)
		{
			return hours * 3600;
		}

		/// <summary>
		/// True when the time stored under key (0 when none) is at least hours ago.
		/// </summary>
		public static bool HoursElapsedSince(string key, int hours)
		{
			return Now() - Storage.GetInt(key, 0) >= Hours(hours);
		}

		public static int HoursLeft(int time)
		{
			return (time - Now()) / 3600;
		}

		public static int MinutesLeft(int time)
		{
			return (time - Now()) % 3600 / 60;
		}

		public static int SecondsLeft(int time)
		{
			return (time - Now()) % 60;
		}

		public static string Decorate(int value)
		{
			return value.ToString("00");
		}
	}
}
