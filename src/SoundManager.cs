/*
 * Plays music on one AudioSource added when first needed, and effects on a pool of AudioSources,
 * all on the manager's own object, which Instance creates if the scene has none. A stopped effect
 * source is reused, so the pool grows only to the most effects heard at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects through AudioSources on its own object.
/// </summary>
public class SoundManager : SingletonSpawningMonoBehaviour<SoundManager>
{
	private AudioSource _music;
	private readonly List<AudioSource> _effects = new List<AudioSource>();

	public static void Play(AudioClip music, bool loop = false)
	{
		SoundManager manager = Instance;
		if (manager._music == null)
		{
			manager._music = manager.gameObject.AddComponent<AudioSource>();
		}
		// Setting a new clip and playing restarts the one music source, cutting off the previous
		// track.
		manager._music.clip = music;
		manager._music.loop = loop;
		manager._music.Play();
	}

	public static void StopMusic()
	{
		if (Instance._music != null)
		{
			Instance._music.Stop();
		}
	}

	/// <summary>Plays an effect on a free source; a null clip plays nothing.</summary>
	public static AudioSource PlaySFX(AudioClip clip, bool loop = false, float fadeInDuration = 0f, float fadeOutDuration = float.MaxValue, float maxDuration = float.MaxValue, Vector3 position3D = default(Vector3), Action callback = null, SoundDuckingSetting soundDuckingSettings = SoundDuckingSetting.DoNotDuck, float duckingDuration = 0f, float maxVolume = 1f)
	{
		if (clip == null)
		{
			return null;
		}
		SoundManager manager = Instance;
		// A looping effect keeps its source until StopSFX; three overlapping effects leave three
		// sources, and a fourth after they end reuses one.
		AudioSource source = manager._effects.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = manager.gameObject.AddComponent<AudioSource>();
			manager._effects.Add(source);
		}
		source.clip = clip;
		source.loop = loop;
		source.volume = maxVolume;
		source.Play();
		return source;
	}

	public static void StopSFX()
	{
		foreach (AudioSource source in Instance._effects)
		{
			source.Stop();
		}
	}

	/// <summary>Plays an effect after a delay in seconds.</summary>
	public static void playSoundZR(AudioClip clip, float delay = 0f)
	{
		Instance.StartCoroutine(Instance.PlayLater(clip, delay));
	}

	private IEnumerator PlayLater(AudioClip clip, float delay)
	{
		// With no delay the clip plays before StartCoroutine returns; WaitForSeconds counts scaled
		// time.
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		PlaySFX(clip);
	}
}
