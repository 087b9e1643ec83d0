// Stands in for the engine's UnityEngine.Video.VideoPlayer and VideoClip: keep the playback clock, show no picture.
using System;

namespace UnityEngine.Video
{
	public class VideoClip : Object
	{
		// seconds
		public double length;
	}

	// a MonoBehaviour here so that the stand-in loop starts it when enabled, as playOnAwake does
	public class VideoPlayer : MonoBehaviour
	{
		public VideoClip clip;
		public bool playOnAwake = true;
		public bool isLooping;
		private bool playing;
		private double startTime = -1;

		protected virtual void OnEnable()
		{
			if (playOnAwake)
				Play();
		}

		protected virtual void OnDisable()
		{
			Stop();
		}

		// plays only with a clip; stops at its end unless looping
		public bool isPlaying
		{
			get
			{
				if (playing && !isLooping && Time.unscaledTime - startTime >= clip.length)
					playing = false;
				return playing;
			}
		}

		// seconds since Play; stays at the end once a clip has played through
		public double time
		{
			get
			{
				if (clip == null || (!playing && startTime < 0))
					return 0;
				double t = Time.unscaledTime - startTime;
				if (isLooping && clip.length > 0)
					return t % clip.length;
				return Math.Min(t, clip.length);
			}
		}

		public void Play()
		{
			if (clip == null || playing)
				return;
			startTime = Time.unscaledTime;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			startTime = -1;
		}
	}
}
