using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;

/// <summary>Starts the game as the player does, with its saved state in a fresh folder.</summary>
static class TestGame
{
	public static string Boot()
	{
		return Restart(NewFolder());
	}

	/// <summary>Boots with the page stack made before the first frame, as TopMenu.Start would past its real-game check.</summary>
	public static string BootToMenu()
	{
		return Restart(NewFolder(), true);
	}

	/// <summary>Starts again from nothing but the saved state in the folder, as a new process.</summary>
	public static string Restart(string data, bool toMenu = false)
	{
		Engine.Reset();
		UIPageData.SetLastPage(UIPageData.Page.Main);
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Player.Boot();
		if (toMenu)
		{
			TopMenu.Instance.PageList = new List<int> { 0 };
		}
		Engine.Run(0.2f);
		return data;
	}

	static string NewFolder()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}
}
