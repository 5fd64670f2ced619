using System;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;

/// <summary>Starts the game as the player does, with its saved state in a fresh folder.</summary>
static class TestGame
{
	public static string Boot()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		return Restart(data);
	}

	/// <summary>Starts again from nothing but the saved state in the folder.</summary>
	public static string Restart(string data)
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		Player.Boot();
		Engine.Run(0.2f);
		return data;
	}
}
