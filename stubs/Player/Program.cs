// The stand-in for the engine's player: boots the engine, creates the start object "Main" with the
// game's Main component, runs 30 frames a second of game time and reads commands from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;

public static class Player
{
	const float Frame = 1f / 30f;

	/// <summary>Boots the engine with the start object: "Main" with the game's Main component, unless one is kept.</summary>
	public static void Boot()
	{
		Type main = System.Reflection.Assembly.Load("Game").GetType("Main", true);
		Engine.Boot(() =>
		{
			if (GameObject.Find("Main") == null) new GameObject("Main").AddComponent(main);
		});
	}

	static int Main(string[] args)
	{
		Boot();
		Engine.Step(Frame);
		TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			int hash = line.IndexOf('#');
			string command = (hash >= 0 ? line.Substring(0, hash) : line).Trim();
			if (command.Length == 0) continue;
			try
			{
				if (!Run(command)) break;
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + command + ": " + e.Message);
			}
		}
		return 0;
	}

	/// <summary>Carries out one command; false to quit.</summary>
	static bool Run(string command)
	{
		string[] words = command.Split(new[] { ' ', '\t' }, 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
				break;
			case "tap":
				if (!Engine.Tap(rest)) Console.WriteLine("? nothing to tap at " + rest);
				Engine.Step(Frame);
				break;
			case "drag":
				string[] parts = rest.Split(' ');
				float dy = float.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
				float dx = float.Parse(parts[parts.Length - 2], CultureInfo.InvariantCulture);
				string path = string.Join(" ", parts, 0, parts.Length - 2);
				if (!Engine.Drag(path, dx, dy)) Console.WriteLine("? nothing to drag at " + path);
				break;
			case "key":
				Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
				Engine.Step(Frame);
				Engine.Step(Frame);
				break;
			case "show":
				Console.Write(Engine.Dump(rest));
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("? unknown command: " + command);
				break;
		}
		return true;
	}
}
