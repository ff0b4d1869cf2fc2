// Stand-in for the engine's audio: nothing is heard; a source "plays" for its clip's length in game time.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal AudioClip() { }
		public float length { get; internal set; }
	}

	public class AudioSource : Behaviour
	{
		float startTime;
		bool playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }

		public void Play()
		{
			playing = clip != null;
			startTime = Time.time;
		}

		public void Stop() => playing = false;

		/// <summary>True from Play until the clip's length has passed in game time; always, while looping.</summary>
		public bool isPlaying => playing && clip != null && (loop || Time.time - startTime < clip.length);
	}
}
