/*
 * Wall-clock time in whole seconds, and the parts of the time left until a moment.
 */
using System;

namespace Telretor
{
	public static class Times
	{
		public static int Now() => (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		public static int Minutes(int minutes) => minutes * 60;
		public static int Hours(int hours) => hours * 3600;

		/// <summary>
		/// True when the time stored under key (0 when none) is at least hours ago.
		/// </summary>
		public static bool HoursElapsedSince(string key, int hours) => Now() - Storage.GetInt(key, 0) >= Hours(hours);

		public static int HoursLeft(int time) => (time - Now()) / 3600;
		public static int MinutesLeft(int time) => (time - Now()) % 3600 / 60;
		public static int SecondsLeft(int time) => (time - Now()) % 60;
		public static string Decorate(int value) => value.ToString("00");
	}
}
