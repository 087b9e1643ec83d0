using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Sound effects by id. Load reads the "sounds" bundle, addSound registers a clip of it under an
/// id, and every play gets an AudioSource of this object and a handle (from 1; 0 means nothing
/// played) through which the caller changes its volume or pitch or stops it. Effects play at the
/// player's sfx volume; barf effects at the barf volume.
/// </summary>
public sealed class SoundManager : MonoBehaviour
{
	// The metal blocks share the four glass break sounds (ids 17 to 20).
	public const int SOUND_METAL_BREAK_0 = 17;
	public const int SOUND_METAL_BREAK_MAX = 4;

	public static float sfxVolume = 1f;
	public static float barfSfxVolume = 1f;

	public bool soundEnabled;

	public AssetBundle assetBundle { get; private set; }

	private Dictionary<int, AudioClip> clips = new Dictionary<int, AudioClip>();

	private sealed class Playing
	{
		public int soundIndex;
		public AudioSource source;
	}

	private Dictionary<long, Playing> playing = new Dictionary<long, Playing>();
	private List<AudioSource> freeSources = new List<AudioSource>();
	private long nextHandle = 1;

	public IEnumerator Load()
	{
		byte[] data = File.ReadAllBytes(Path.Combine(PigEatBallGame.assetBundlePath, "sounds"));
		AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(data);
		yield return request;
		assetBundle = request.assetBundle;
	}

	/// <summary>
	/// Registers the clip named like the file part of resPath, e.g. "sound/eatball" is "eatball".
	/// Registering an id again replaces its clip.
	/// </summary>
	public void addSound(int soundIndex, string resPath)
	{
		clips[soundIndex] = assetBundle.LoadAsset<AudioClip>(Path.GetFileName(resPath));
	}

	private long Play(int soundIndex, float volume, bool loop)
	{
		AudioClip clip;
		if (!soundEnabled || !clips.TryGetValue(soundIndex, out clip) || clip == null)
		{
			return 0;
		}
		ReclaimFinished();
		AudioSource source;
		if (freeSources.Count > 0)
		{
			source = freeSources[freeSources.Count - 1];
			freeSources.RemoveAt(freeSources.Count - 1);
		}
		else
		{
			source = gameObject.AddComponent<AudioSource>();
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = volume;
		source.pitch = 1f;
		source.Play();
		Playing p = new Playing();
		p.soundIndex = soundIndex;
		p.source = source;
		long handle = nextHandle++;
		playing[handle] = p;
		return handle;
	}

	private void ReclaimFinished()
	{
		List<long> done = null;
		foreach (KeyValuePair<long, Playing> kv in playing)
		{
			if (!kv.Value.source.isPlaying)
			{
				if (done == null)
				{
					done = new List<long>();
				}
				done.Add(kv.Key);
			}
		}
		if (done != null)
		{
			foreach (long handle in done)
			{
				freeSources.Add(playing[handle].source);
				playing.Remove(handle);
			}
		}
	}

	public long playSound(int soundIndex)
	{
		return Play(soundIndex, sfxVolume, false);
	}

	public long playSound(int soundIndex, float volume)
	{
		return Play(soundIndex, volume * sfxVolume, false);
	}

	public long playSoundBarf(int soundIndex)
	{
		return Play(soundIndex, barfSfxVolume, false);
	}

	public long playSoundBarf(int soundIndex, float volume)
	{
		return Play(soundIndex, volume * barfSfxVolume, false);
	}

	public long playSoundLevelEditor(int soundIndex)
	{
		return Play(soundIndex, sfxVolume, false);
	}

	public long playLoopedSound(int soundIndex)
	{
		return Play(soundIndex, sfxVolume, true);
	}

	/// <summary>
	/// The handle's source, while it still plays soundIndex; a handle whose sound has ended (and
	/// whose source may play something else now) gives null.
	/// </summary>
	private AudioSource Find(int soundIndex, long handle)
	{
		Playing p;
		if (playing.TryGetValue(handle, out p) && p.soundIndex == soundIndex && p.source.isPlaying)
		{
			return p.source;
		}
		return null;
	}

	public void setSoundVolume(int soundIndex, long handle, float volume)
	{
		AudioSource source = Find(soundIndex, handle);
		if (source != null)
		{
			source.volume = volume * sfxVolume;
		}
	}

	public void setSoundVolumeBarf(int soundIndex, long handle, float volume)
	{
		AudioSource source = Find(soundIndex, handle);
		if (source != null)
		{
			source.volume = volume * barfSfxVolume;
		}
	}

	public void setSoundPitch(int soundIndex, long handle, float pitch)
	{
		AudioSource source = Find(soundIndex, handle);
		if (source != null)
		{
			source.pitch = pitch;
		}
	}

	public void stopSound(long handle)
	{
		Playing p;
		if (playing.TryGetValue(handle, out p))
		{
			p.source.Stop();
			freeSources.Add(p.source);
			playing.Remove(handle);
		}
	}

	public void stopAllSounds()
	{
		foreach (Playing p in playing.Values)
		{
			p.source.Stop();
			freeSources.Add(p.source);
		}
		playing.Clear();
	}
}
