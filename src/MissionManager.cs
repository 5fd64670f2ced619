using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The regions and missions of the game, and the mission being played: its environment, its
/// counters and its results.
/// </summary>
public class MissionManager
{
	/// <summary>
	/// A mission in a region's list.
	/// </summary>
	public class Location
	{
		public MissionData data;

		public Location(MissionData data)
		{
			this.data = data;
		}
	}

	private Dictionary<string, Region> m_regionDict;
	private GameObject m_environment;
	private float m_startTime;
	private float m_endTime;

	public string CurrentRegion;
	public string CurrentMission;
	/// <summary>
	/// The environment LoadCurrentRegion loaded last.
	/// </summary>
	public string CurrentEnvironment;
	public bool IsMissionActive;
	public bool IsMissionOver;
	public MissionResults MissionResults = new MissionResults();
	public EnemyManager EnemyManager = new EnemyManager();
	public SupportManager SupportManager = new SupportManager();

	public int CurrentJeepKill;
	public int CurrentHelicopterKill;
	public int CurrentEnemyCarrierKill;
	public int CurrentUseRPGCount;
	public int CurrentUseHealthCount;
	public int CurrentUseGrenadeCount;

	public MissionData CurrentMissionData
	{
		get { return SingletonMonoBehaviour<ConfigDataManager>.Instance.GetMissionData(CurrentMission); }
	}

	/// <summary>
	/// Seconds of game time since StartMission, up to the end of the mission once it is over.
	/// </summary>
	public float MissionTime
	{
		get { return (IsMissionActive ? Time.time : m_endTime) - m_startTime; }
	}

	/// <summary>
	/// The regions by name, in the order of the data.
	/// </summary>
	public Dictionary<string, Region> RegionDict
	{
		get
		{
			if (m_regionDict == null)
			{
				ConfigDataManager config = SingletonMonoBehaviour<ConfigDataManager>.Instance;
				m_regionDict = new Dictionary<string, Region>();
				foreach (string name in config.RegionNames)
				{
					m_regionDict[name] = new Region(config.GetRegionData(name));
				}
			}
			return m_regionDict;
		}
	}

	/// <summary>
	/// The region's missions of the category (Level includes Main) in the mode, in the order of the data.
	/// </summary>
	public Location[] GetMissions(string regionName, MissionData.eCategory category, MissionData.eMode mode)
	{
		ConfigDataManager config = SingletonMonoBehaviour<ConfigDataManager>.Instance;
		List<Location> missions = new List<Location>();
		foreach (string name in config.MissionNames)
		{
			MissionData data = config.GetMissionData(name);
			if (data.RegionName == regionName && (data.Category & category) == category && data.Mode == mode)
			{
				missions.Add(new Location(data));
			}
		}
		return missions.ToArray();
	}

	/// <summary>
	/// The region's place in RegionDict, -1 for an unknown region.
	/// </summary>
	public int GetRegionIndex(string regionName)
	{
		return new List<string>(RegionDict.Keys).IndexOf(regionName);
	}

	public bool IsRegionHidden(string regionName)
	{
		return RegionDict[regionName].Data.isHidden;
	}

	/// <summary>
	/// Every region ships with the game, so a known region is always there.
	/// </summary>
	public bool IsRegionDownloaded(string regionName)
	{
		return RegionDict.ContainsKey(regionName);
	}

	public bool IsRegionUIDownloaded(string regionName)
	{
		return RegionDict.ContainsKey(regionName);
	}

	/// <summary>
	/// Replaces the loaded environment with the current mission's, Environments/EnvironmentName,
	/// with a support mission's paths.
	/// It loads at once: onProgress hears 1 and then onLoaded is called.
	/// </summary>
	public void LoadCurrentRegion(Action<float> onProgress, Action onLoaded)
	{
		if (m_environment != null)
		{
			UnityEngine.Object.Destroy(m_environment);
		}
		CurrentEnvironment = CurrentMissionData.EnvironmentName;
		GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Environments/" + CurrentEnvironment, typeof(GameObject));
		m_environment = (GameObject)UnityEngine.Object.Instantiate(prefab);
		SupportManager.LoadSupportPath();
		if (onProgress != null)
		{
			onProgress(1f);
		}
		if (onLoaded != null)
		{
			onLoaded();
		}
	}

	/// <summary>
	/// Begins play of the current mission: the counters and results start again from zero.
	/// </summary>
	public void StartMission()
	{
		MissionResults = new MissionResults();
		CurrentJeepKill = CurrentHelicopterKill = CurrentEnemyCarrierKill = 0;
		CurrentUseRPGCount = CurrentUseHealthCount = CurrentUseGrenadeCount = 0;
		m_startTime = Time.time;
		IsMissionActive = true;
		IsMissionOver = false;
	}

	/// <summary>
	/// Whether a star of this type and value is earned by the mission so far.
	/// </summary>
	public bool GetStar(MissionData.eStarType type, int value)
	{
		switch (type)
		{
			case MissionData.eStarType.Complete:
				return MissionResults.Success;
			case MissionData.eStarType.HeadShot:
				return MissionResults.NumHeadShotKills >= value;
			case MissionData.eStarType.MultiKill:
				return MissionResults.NumMultipleKills >= value;
			case MissionData.eStarType.ShootBarrel:
				return MissionResults.NumShotBarrel >= value;
			case MissionData.eStarType.TimeLimit:
				return MissionTime <= value;
		}
		return false;
	}

	/// <summary>
	/// Ends the mission being played; it succeeds when no FailReason was set and every enemy is down,
	/// or a support mission was held till its air strike ended it (a quit does neither). Fills in
	/// the results, adds the stars earned to the mission's saved ones and shows the end screen
	/// (OverMenu) with them; OverMenu grants the rewards.
	/// </summary>
	public OverMenu FinishMission()
	{
		MissionData data = CurrentMissionData;
		m_endTime = Time.time;
		IsMissionActive = false;
		IsMissionOver = true;
		MissionResults.Success = MissionResults.FailReason == MissionResults.ReasonType.None
			&& (EnemyManager.IsCleared || SupportManager.isSupport && SingletonMonoBehaviour<Main>.Instance.Player.control.IsBulletTime);
		MissionResults.XP = MissionResults.Success ? (uint)data.RewardExperience : 0;

		bool[] oldStars = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetMissionStar(data.Name);
		List<bool> stars = new List<bool>
		{
			MissionResults.Success && GetStar(data.Star1Type, data.Star1Value),
			MissionResults.Success && GetStar(data.Star2Type, data.Star2Value),
			MissionResults.Success && GetStar(data.Star3Type, data.Star3Value),
		};
		if (MissionResults.Success)
		{
			List<bool> saved = new List<bool>();
			for (int i = 0; i < stars.Count; i++)
			{
				saved.Add(stars[i] || oldStars[i]);
			}
			SingletonMonoBehaviour<Main>.Instance.PlayerData.SetMissionStar(data.Name, saved);
		}

		GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/OverMenu", typeof(GameObject));
		OverMenu menu = NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, prefab).GetComponent<OverMenu>();
		menu.Init(data, MissionResults, stars, oldStars);
		return menu;
	}
}
