// Stands in for the Unity engine's Debug, Handheld and SystemInfo: the device's
// answers go to standard output, and vibration is supported.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) => System.Console.WriteLine(message);
	}

	public static class Handheld
	{
		public static void Vibrate() => System.Console.WriteLine("Vibrate");
	}

	public static class SystemInfo
	{
		public static bool supportsVibration => true;
	}
}
