/*
 * A random entry of a list.
 */
using System.Collections.Generic;

namespace Telretor
{
	public static class List_Random
	{
		public static T Random<T>(List<T> list)
		{
			return list[Math.Random(0, list.Count - 1)];
		}
	}
}
