/*
 * Builds a TeachSoundManager over a root, a Voices group and named AudioSource children. It checks
 * that playSound finds a voice by its name under the group and stops the one playing before.
 */
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

public class HelperTests
{
	public HelperTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void TeachSoundPlaysTheNestedVoiceFoundByNameAndStopsThePrevious()
	{
		GameObject root = new GameObject("TeachSound");
		TeachSoundManager sounds = root.AddComponent<TeachSoundManager>();
		GameObject group = new GameObject("Voices");
		group.transform.parent = root.transform;
		AudioSource hello = Voice("Hello", group);
		AudioSource aim = Voice("Aim", group);

		sounds.playSound("Hello");
		Assert.True(hello.isPlaying);

		sounds.playSound("Aim");
		Assert.False(hello.isPlaying);
		Assert.True(aim.isPlaying);
		Assert.Empty(Engine.Errors);
	}

	static AudioSource Voice(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		AudioSource source = go.AddComponent<AudioSource>();
		// Each source gets a clip so that it has something to play.
		source.clip = new AudioClip();
		return source;
	}
}
