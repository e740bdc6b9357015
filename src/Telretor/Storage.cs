/*
 * Values kept between runs, over PlayerPrefs.
 */
using UnityEngine;

namespace Telretor
{
	public static class Storage
	{
		public static int GetInt(string key, int value = 0)
		{
			return PlayerPrefs.GetInt(key, value);
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public static bool GetBool(string key, bool value = false)
		{
			// Only a stored 1 reads as true. A key holding 2 reads false, and a missing key gives
			// the default.
			return GetInt(key, value ? 1 : 0) == 1;
		}

		public static void SetBool(string key, bool value)
		{
			SetInt(key, value ? 1 : 0);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
