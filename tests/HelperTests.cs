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
	public void InterpFloatRunOverItsDurationReachesItsTargetAndIsDone()
	{
		MathUtil.InterpFloat interp = new MathUtil.InterpFloat();
		Assert.True(interp.IsDone());

		interp.Set(2f);
		interp.InterpTo(4f, 1f, MathUtil.EInterpType.INTERP_TYPE_EASE_BETWEEN);
		interp.Update(0.5f);
		Assert.False(interp.IsDone());
		Assert.Equal(3f, interp.Get(), 3);

		interp.Update(0.5f);
		Assert.True(interp.IsDone());
		Assert.Equal(4f, interp.Get());
		Assert.Equal(1f, interp.GetSmoothedTime01());
	}

	[Fact]
	public void InterpFloatEasesByItsType()
	{
		MathUtil.InterpFloat easeFrom = new MathUtil.InterpFloat(0f, MathUtil.EInterpType.INTERP_TYPE_EASE_FROM);
		MathUtil.InterpFloat easeTo = new MathUtil.InterpFloat(0f, MathUtil.EInterpType.INTERP_TYPE_EASE_TO);
		easeFrom.InterpTo(1f, 1f);
		easeTo.InterpTo(1f, 1f);
		easeFrom.Update(0.5f);
		easeTo.Update(0.5f);

		Assert.True(easeFrom.Get() < 0.5f);
		Assert.True(easeTo.Get() > 0.5f);
	}

	[Fact]
	public void ManualTimerFiresOnceAtItsTimeAndNotWhenStopped()
	{
		ManualTimer timer = new ManualTimer();
		int fired = 0;
		timer.OnTimerFinished = () => fired++;

		timer.Start(1f);
		timer.Update(0.6f);
		Assert.True(timer.IsTimer);
		Assert.Equal(0.6f, timer.GetProgress(), 3);
		Assert.Equal(0, fired);

		timer.Update(0.6f);
		timer.Update(0.6f);
		Assert.Equal(1, fired);
		Assert.False(timer.IsTimer);

		timer.Start(1f);
		timer.Stop();
		timer.Update(2f);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void WrapDegreesWrapsIntoPlusMinus180()
	{
		Assert.Equal(-90f, MathUtil.WrapDegrees(270f));
		Assert.Equal(170f, MathUtil.WrapDegrees(-190f));
		Assert.Equal(180f, MathUtil.WrapDegrees(540f));
		Assert.Equal(10f, MathUtil.WrapDegrees(10f));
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
		source.clip = new AudioClip();
		return source;
	}
}
