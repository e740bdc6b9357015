// Stands in for the Unity engine's AudioSource, Camera, Sprite and Texture. Nothing plays or
// draws here: they keep the state the game sets and reads.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public float pitch = 1;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}
}
