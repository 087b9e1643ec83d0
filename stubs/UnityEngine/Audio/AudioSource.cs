// Stands in for the engine's UnityEngine.AudioSource, AudioClip and UnityEngine.Audio.AudioMixer: keep playback state, play no sound.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private int sampleCount;
		private int sampleRate;
		private int channelCount;

		internal AudioClip()
		{
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip c = new AudioClip();
			c.name = name;
			c.sampleCount = lengthSamples;
			c.channelCount = channels;
			c.sampleRate = frequency;
			return c;
		}

		// seconds
		public float length
		{
			get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		private float speed = 1f;
		private bool playing;
		private bool paused;
		// seconds of the clip played, advanced by the stand-in's clock at the pitch's speed
		private float position;
		private float lastTime;

		public float pitch
		{
			get { return speed; }
			set
			{
				Advance();
				speed = value;
			}
		}

		// a clip that does not loop stops playing when its end is reached
		public bool isPlaying
		{
			get
			{
				Advance();
				if (playing && !loop && (clip == null || position >= clip.length))
					playing = false;
				return playing;
			}
		}

		private void Advance()
		{
			if (playing)
				position += (Time.unscaledTime - lastTime) * Math.Abs(speed);
			lastTime = Time.unscaledTime;
		}

		// resumes where Pause left off, else starts from the beginning
		public void Play()
		{
			Advance();
			if (!paused)
				position = 0f;
			paused = false;
			playing = true;
		}

		public void Pause()
		{
			if (!isPlaying)
				return;
			paused = true;
			playing = false;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
