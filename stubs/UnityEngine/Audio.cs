// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener: sound state only, nothing plays. A source
// started with Play is playing for its clip's length in game time (for ever when looping); one-shots leave it as it is.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float clipLength;

		AudioClip()
		{
		}

		// As Unity's AudioClip.Create: a clip of lengthSamples samples per channel at frequency samples a second.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clipLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}

		public float length { get { return clipLength; } }
	}

	public class AudioSource : Behaviour
	{
		AudioClip source;
		bool playing;
		float startTime;

		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		// A new clip stops what was playing.
		public AudioClip clip
		{
			get { return source; }
			set
			{
				if (value != source) playing = false;
				source = value;
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!playing || source == null || !enabled || !gameObject.activeInHierarchy) return false;
				return loop || Time.time - startTime < source.length;
			}
		}

		public void Play()
		{
			if (!Playable()) return;
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			Playable();
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Playable();
		}

		bool Playable()
		{
			if (enabled && gameObject.activeInHierarchy) return true;
			Debug.LogWarning("Can not play a disabled audio source");
			return false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}
}
