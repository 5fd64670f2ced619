using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's saved progress and economy. Every value lives in PlayerPrefs, so it survives a
/// restart; a new player starts with the values below.
/// </summary>
public class PlayerData
{
	public enum eCurrencyFrom
	{
		Bank,
		Gifting,
		ClubHunt,
		Count,
		Import,
		MissionComplete,
		NewPlayer
	}

	public enum eWeaponSlot
	{
		Primary,
		Secondary
	}

	/// <summary>
	/// The player's level and the experience gathered towards the next one.
	/// </summary>
	public class PlayerLevel
	{
		public const int XPPerLevel = 100;

		public int Level
		{
			get { return PlayerPrefs.GetInt("Level", 1); }
		}

		public int XP
		{
			get { return PlayerPrefs.GetInt("XP", 0); }
		}

		/// <summary>Experience needed to go from this level to the next.</summary>
		public int XPForNextLevel
		{
			get { return Level * XPPerLevel; }
		}

		public float GetXPBarValue()
		{
			return (float)XP / XPForNextLevel;
		}

		/// <summary>Adds experience; true when it raised the level.</summary>
		public bool AddXP(uint amount)
		{
			int level = Level;
			int xp = XP + (int)amount;
			while (xp >= level * XPPerLevel)
			{
				xp -= level * XPPerLevel;
				level++;
			}
			bool levelUp = level > Level;
			PlayerPrefs.SetInt("Level", level);
			PlayerPrefs.SetInt("XP", xp);
			return levelUp;
		}
	}

	public const int StartSoftCurrency = 2000;
	public const int StartHardCurrency = 300;
	public const int StartTools = 3;
	public const string StartPrimaryWeapon = "R4HCRifle";
	public const string StartSecondaryWeapon = "grantham500";

	public static PlayerData Instance
	{
		get { return SingletonMonoBehaviour<Main>.Instance.PlayerData; }
	}

	public readonly Weapon.Inventory WeaponInventory;
	public readonly PlayerLevel Level = new PlayerLevel();

	/// <summary>Set when the player came back to the weapon room from a mission.</summary>
	public bool LastIsMission;

	public PlayerData()
	{
		if (!PlayerPrefs.HasKey("Created"))
		{
			PlayerPrefs.SetInt("Created", 1);
			PlayerPrefs.SetInt("Currency.Soft", StartSoftCurrency);
			PlayerPrefs.SetInt("Currency.Hard", StartHardCurrency);
			foreach (Enums.eTool tool in System.Enum.GetValues(typeof(Enums.eTool)))
			{
				PlayerPrefs.SetInt("Tool." + tool, StartTools);
			}
			PlayerPrefs.SetInt("Energy", EnergyManage.maxEnergy);
			PlayerPrefs.SetString("Inventory", StartPrimaryWeapon + "|" + StartSecondaryWeapon);
			PlayerPrefs.SetString("Slot.Primary", StartPrimaryWeapon);
			PlayerPrefs.SetString("Slot.Secondary", StartSecondaryWeapon);
		}
		WeaponInventory = new Weapon.Inventory("Inventory");
	}

	// ---- currencies and tools ----

	public int GetCurrency(Enums.eCurrency currency)
	{
		return PlayerPrefs.GetInt("Currency." + currency, 0);
	}

	public int SoftCurrency
	{
		get { return GetCurrency(Enums.eCurrency.Soft); }
	}

	public int HardCurrency
	{
		get { return GetCurrency(Enums.eCurrency.Hard); }
	}

	/// <summary>Adds (or, with a negative amount, spends) currency; from tells the source.</summary>
	public void AddCurrency(Enums.eCurrency currency, long amount, eCurrencyFrom from, string detail = null)
	{
		PlayerPrefs.SetInt("Currency." + currency, (int)(GetCurrency(currency) + amount));
	}

	public int GetToolCurrency(Enums.eTool tool)
	{
		return PlayerPrefs.GetInt("Tool." + tool, 0);
	}

	public void AddToolCurrency(Enums.eTool tool, int amount)
	{
		PlayerPrefs.SetInt("Tool." + tool, GetToolCurrency(tool) + amount);
	}

	public void AddTotalPay(int money)
	{
		PlayerPrefs.SetInt("TotalPay", PlayerPrefs.GetInt("TotalPay", 0) + money);
	}

	public void AddKillTotalScore(uint score)
	{
		PlayerPrefs.SetInt("KillTotalScore", PlayerPrefs.GetInt("KillTotalScore", 0) + (int)score);
	}

	/// <summary>How many rounds of the region's kill missions the player is on, from 1.</summary>
	public int GetKillMissionCycleNum(string regionName)
	{
		return PlayerPrefs.GetInt("KillCycle." + regionName, 1);
	}

	// ---- medals ----

	public int GetMadelCurrency(MadelDataManager.MadelType type)
	{
		return PlayerPrefs.GetInt("Madel." + type, 0);
	}

	public void AddMadelCurrency(MadelDataManager.MadelType type, int count)
	{
		PlayerPrefs.SetInt("Madel." + type, GetMadelCurrency(type) + count);
	}

	public bool GetMadelGot(string madelID)
	{
		return GetBool("MadelGot." + madelID, false);
	}

	public void SetMadelGot(string madelID, bool got)
	{
		SetBool("MadelGot." + madelID, got);
	}

	// ---- energy ----

	public int GetCurrentEnergy()
	{
		return PlayerPrefs.GetInt("Energy", 0);
	}

	public void SetCurrentEnergy(int energy)
	{
		PlayerPrefs.SetInt("Energy", energy);
	}

	/// <summary>Seconds (of the local clock) when energy last regenerated; 0 when never.</summary>
	public long GetLastAddEnergySec()
	{
		return long.Parse(PlayerPrefs.GetString("LastAddEnergySec", "0"));
	}

	public void SetLastAddEnergySec(long seconds)
	{
		PlayerPrefs.SetString("LastAddEnergySec", seconds.ToString());
	}

	public bool GetInfiniteEnergy()
	{
		return GetBool("InfiniteEnergy", false);
	}

	// ---- experience ----

	/// <summary>Adds experience; a level up shows the level-up page and answers true.</summary>
	public bool AddXP(uint amount)
	{
		int lastLevel = Level.Level;
		if (!Level.AddXP(amount))
		{
			return false;
		}
		LevelUpPage.CreatUpLevel(lastLevel, Level.Level);
		return true;
	}

	// ---- missions and regions ----

	public int GetLastRegionID()
	{
		return PlayerPrefs.GetInt("LastRegionID", 0);
	}

	public void SetLastRegionID(int id)
	{
		PlayerPrefs.SetInt("LastRegionID", id);
	}

	public int GetLastMissionID()
	{
		return PlayerPrefs.GetInt("LastMissionID", 0);
	}

	public void SetLastMissionID(int id)
	{
		PlayerPrefs.SetInt("LastMissionID", id);
	}

	/// <summary>The mode last played, a MissionData.eMode.</summary>
	public int GetLastMissionMode()
	{
		return PlayerPrefs.GetInt("LastMissionMode", 0);
	}

	public void SetLastMissionMode(int mode)
	{
		PlayerPrefs.SetInt("LastMissionMode", mode);
	}

	/// <summary>The stars earned in a mission, one flag per star; all false when never completed.</summary>
	public bool[] GetMissionStar(string missionName)
	{
		string saved = PlayerPrefs.GetString("Stars." + missionName, "");
		bool[] stars = new bool[SingletonMonoBehaviour<ConfigDataManager>.Instance.PlayerConstants.MissionStarCount];
		for (int i = 0; i < saved.Length && i < stars.Length; i++)
		{
			stars[i] = saved[i] == '1';
		}
		return stars;
	}

	/// <summary>Records a completed mission with the stars it has earned.</summary>
	public void SetMissionStar(string missionName, List<bool> stars)
	{
		string saved = "";
		foreach (bool star in stars)
		{
			saved += star ? "1" : "0";
		}
		if (!IsMissionCompleted(missionName))
		{
			PlayerPrefs.SetString("Completed", PlayerPrefs.GetString("Completed", "") + missionName + "|");
		}
		PlayerPrefs.SetString("Stars." + missionName, saved);
	}

	/// <summary>The number of stars earned, or -1 when the mission was never completed.</summary>
	public int GetMissionStarCount(string missionName)
	{
		if (!IsMissionCompleted(missionName))
		{
			return -1;
		}
		int count = 0;
		foreach (bool star in GetMissionStar(missionName))
		{
			if (star)
			{
				count++;
			}
		}
		return count;
	}

	public bool IsMissionCompleted(string missionName)
	{
		return PlayerPrefs.HasKey("Stars." + missionName);
	}

	/// <summary>The stars earned over all missions.</summary>
	public int GetAllSatars()
	{
		int all = 0;
		foreach (string missionName in PlayerPrefs.GetString("Completed", "").Split('|'))
		{
			all += Mathf.Max(GetMissionStarCount(missionName), 0);
		}
		return all;
	}

	/// <summary>
	/// A mission opens once its prerequisites are completed and the player has the stars and the
	/// level that the prerequisites' unlock entry for it asks.
	/// </summary>
	public bool IsMissionUnlocked(string missionName)
	{
		ConfigDataManager config = SingletonMonoBehaviour<ConfigDataManager>.Instance;
		MissionData mission = config.GetMissionData(missionName);
		if (mission == null)
		{
			return false;
		}
		foreach (string preReq in mission.Prereqs)
		{
			if (!IsMissionCompleted(preReq))
			{
				return false;
			}
			foreach (string unlockName in config.GetMissionData(preReq).Unlocks)
			{
				UnlockData unlock = config.GetUnlockData(unlockName);
				if (unlock != null && unlock.Mission == missionName && (GetAllSatars() < unlock.Star || Level.Level < unlock.Level))
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// The number of regions finished; region i is open while i is at most that. Finishing one more
	/// shows the region-over page.
	/// </summary>
	public void SetRegionsOver(int count)
	{
		if (count > PlayerPrefs.GetInt("RegionsOver", 0))
		{
			PlayerPrefs.SetInt("RegionsOver", count);
			RegionOverPage.Creat(count);
		}
	}

	public bool IsRegionUnlocked(int regionIndex)
	{
		return regionIndex <= PlayerPrefs.GetInt("RegionsOver", 0);
	}

	public bool IsRegionUnlocked(string regionName)
	{
		return IsRegionUnlocked(SingletonMonoBehaviour<Main>.Instance.MissionManager.GetRegionIndex(regionName));
	}

	public bool GetFirstOver()
	{
		return GetBool("FirstOver", false);
	}

	public void SetFirstOver(bool value)
	{
		SetBool("FirstOver", value);
	}

	// ---- weapons ----

	public string GetWeaponForSlot(eWeaponSlot slot)
	{
		return PlayerPrefs.GetString("Slot." + slot, "");
	}

	public void SetWeaponForSlot(string weaponName, eWeaponSlot slot)
	{
		PlayerPrefs.SetString("Slot." + slot, weaponName);
	}

	/// <summary>The slot (0 primary, 1 secondary) whose weapon the shop shows.</summary>
	public int GetShopSlot()
	{
		return PlayerPrefs.GetInt("ShopSlot", 0);
	}

	public void SetShopSlot(int slot)
	{
		PlayerPrefs.SetInt("ShopSlot", slot);
	}

	/// <summary>The part (a RangedWeaponConfig.eUpgradeType) the shop shows.</summary>
	public int GetShopPart()
	{
		return PlayerPrefs.GetInt("ShopPart", 0);
	}

	public void SetShopPart(int part)
	{
		PlayerPrefs.SetInt("ShopPart", part);
	}

	public bool GetSecondWeaponLocked()
	{
		return GetBool("SecondWeaponLocked", true);
	}

	public void SetSecondWeaponLocked(bool locked)
	{
		SetBool("SecondWeaponLocked", locked);
	}

	public bool GetMachineGunNeedReapir()
	{
		return GetBool("MachineGunNeedReapir", false);
	}

	public void SetMachineGunNeedReapir(bool need)
	{
		SetBool("MachineGunNeedReapir", need);
	}

	// ---- abilities ----

	public int GetPlayerPartLevel(PlayerUpGradeManager.Type type)
	{
		return PlayerPrefs.GetInt("PartLevel." + type, 0);
	}

	public void SetPlayerPartLevel(PlayerUpGradeManager.Type type, int level)
	{
		PlayerPrefs.SetInt("PartLevel." + type, level);
	}

	public float GetPlayerTurnRate()
	{
		return PlayerPrefs.GetFloat("TurnRate", 0.21f);
	}

	public void SetPlayerTurnRate(float rate)
	{
		PlayerPrefs.SetFloat("TurnRate", rate);
	}

	// ---- lottery, VIP and menus ----

	/// <summary>The day of the month of the last lottery draw.</summary>
	public int GetLotterylastDay()
	{
		return PlayerPrefs.GetInt("LotteryLastDay", 0);
	}

	public void SetLotterylastDay(int day)
	{
		PlayerPrefs.SetInt("LotteryLastDay", day);
	}

	public int GetLotteryCount()
	{
		return PlayerPrefs.GetInt("LotteryCount", 0);
	}

	public void SetLotteryCount(int count)
	{
		PlayerPrefs.SetInt("LotteryCount", count);
	}

	public bool GetLotteryFirstTime()
	{
		return GetBool("LotteryFirstTime", true);
	}

	public void SetLotteryFirstTime(bool first)
	{
		SetBool("LotteryFirstTime", first);
	}

	public int GetVIP()
	{
		return PlayerPrefs.GetInt("VIP", 0);
	}

	public void SetVip(int vip)
	{
		PlayerPrefs.SetInt("VIP", vip);
	}

	public bool unlockMainMenu
	{
		get { return GetBool("UnlockMainMenu", false); }
		set { SetBool("UnlockMainMenu", value); }
	}

	// ---- tutorial flags ----

	public void SetTeachBegin(bool value)
	{
		SetBool("TeachBegin", value);
	}

	public bool GetTeachWeapon()
	{
		return GetBool("TeachWeapon", false);
	}

	public void SetTeachWeapon(bool value)
	{
		SetBool("TeachWeapon", value);
	}

	public void SetTeachSniper(bool value)
	{
		SetBool("TeachSniper", value);
	}

	public bool GetTeachUI()
	{
		return GetBool("TeachUI", false);
	}

	public void SetTeachUI(bool value)
	{
		SetBool("TeachUI", value);
	}

	public void SetTeachUpGrade(bool value)
	{
		SetBool("TeachUpGrade", value);
	}

	public void SetTeachNewMode(bool value)
	{
		SetBool("TeachNewMode", value);
	}

	public bool GetTeachHard()
	{
		return GetBool("TeachHard", false);
	}

	public void SetTeachHard(bool value)
	{
		SetBool("TeachHard", value);
	}

	private static bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	private static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
