// Stands in for the Unity engine's Input (the pointer) and Screen (a 1080 x 1920 portrait
// phone). Press, Move and Release are not Unity API: the host and the tests feed the pointer.
namespace UnityEngine
{
	public static class Input
	{
		static bool pressed, down, up;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButton(int button) => button == 0 && pressed;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;

		#region Feed

		public static void Press(float x)
		{
			Move(x);
			pressed = down = true;
		}

		public static void Move(float x) => mousePosition = new Vector3(x, Screen.height / 2, 0);

		public static void Release()
		{
			pressed = false;
			up = true;
		}

		// Down and Up last for one frame.
		internal static void EndFrame() => down = up = false;

		internal static void Reset()
		{
			EndFrame();
			pressed = false;
			mousePosition = Vector3.zero;
		}

		#endregion
	}

	public static class Screen
	{
		public static int width => 1080;
		public static int height => 1920;
	}
}
