/*
 * Checks that booting brings up a single Main that survives a level load, and that TimeDestroy
 * counts real time while timeScale is 0. The assembly attribute makes tests of all classes run one
 * at a time, since they share the static Engine and singletons.
 */
using UnityEngine;
using UnityEngine.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StartTests
{
	public StartTests()
	{
		Engine.Reset();
	}

	[Fact]
	public void PlayerBootBringsUpMainAndKeepsItAcrossALevelLoad()
	{
		TestGame.Boot();
		Engine.Run(1f);

		Main main = Main.Instance;
		Assert.NotNull(main);
		Assert.Same(main.gameObject, GameObject.Find("Main"));

		// Loading a scene must keep the same Main and not add a second one.
		Application.LoadLevel("scene");
		Engine.Step(1f / 30f);
		Assert.Same(main, Main.Instance);
		Assert.Single(Object.FindObjectsOfType<Main>());
	}

	[Fact]
	public void TimeDestroyCountsRealTimeEvenWhenTheGameIsPaused()
	{
		TimeDestroy timer = new GameObject("Smoke").AddComponent<TimeDestroy>();
		timer.Dtime = 1f;
		// With the game paused, the object still exists at 0.9 s and is gone by 1.1 s.
		Time.timeScale = 0f;

		Engine.Run(0.9f);
		Assert.NotNull(GameObject.Find("Smoke"));
		Engine.Run(0.2f);
		Assert.Null(GameObject.Find("Smoke"));
	}
}
