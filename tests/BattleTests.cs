using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Internal;
using UnitSpace;
using Xunit;

public class BattleTests
{
	public BattleTests()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
		Player.Boot();
		Main.Instance.TeachManager.State = TeachManager.TeachState.End;
		TopMenu.Instance.PageList = new List<int> { 0 };
		Engine.Run(0.5f);
	}

	[Fact]
	public void Explore()
	{
		_Editor editor = new GameObject("Editor").AddComponent<_Editor>();
		editor.hudMenu = HUDActionHandler.Instance;
		editor.mission = "mis_tencent1";
		Engine.Run(0.3f);
		KTPlayer player = Main.Instance.Player;
		Console.WriteLine("player " + player + " active " + Main.Instance.MissionManager.IsMissionActive + " cam " + player.playerCamera.transform.position + " fwd " + player.playerCamera.transform.forward);
		Unit unit = Main.Instance.MissionManager.EnemyManager.SpawnUnit("Rifleman", new Vector3(0.4f, 6f, 0f), Quaternion.Euler(0, 180, 0), null);
		Engine.Run(0.1f);
		Console.WriteLine("unit " + unit.health + " at " + unit.transform.position);
		Assert.True(Engine.Tap("UI Root/HUD/HUDMenu/Shoot"));
		Engine.Run(0.1f);
		Console.WriteLine("unit " + unit.health + " dead " + unit.isDead + " ammo " + player.ActiveWeapon.Ammo + " heads " + Main.Instance.MissionManager.MissionResults.NumHeadShotKills);
		Console.WriteLine(string.Join("\n", Engine.Errors));
		Console.WriteLine(Engine.Dump("UI Root/HUD"));
	}
}
