/*
 * Data read from the JSON text assets in Resources.
 */
using UnityEngine;

namespace Telretor
{
	public static class Json
	{
		public static T Get<T>(string key)
		{
			return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(key).text);
		}
	}
}
