using System;
using XmlBridge;

/// <summary>
/// One row of Data/MissionData. Each mode of a mission is a row of its own.
/// </summary>
public class MissionData
{
	public enum eMode
	{
		Easy,
		Hard,
	}

	public enum eType
	{
		Normal,
		/// <summary>
		/// Loads the navigation paths of its Data/MissionDataSupport row.
		/// </summary>
		Support1,
	}

	/// <summary>
	/// Flags: a Main mission is a Level mission that also closes its region, so both have the
	/// Level bit; Kill missions are the repeatable ones of the kill page.
	/// </summary>
	[Flags]
	public enum eCategory
	{
		Level = 1,
		Main = Level | 2,
		Kill = 4,
	}

	/// <summary>
	/// What a star asks; the star's value is the count or the seconds.
	/// </summary>
	public enum eStarType
	{
		Complete,
		HeadShot,
		MultiKill,
		ShootBarrel,
		TimeLimit,
	}

	public enum eStarGiftType
	{
		Coin,
		Diamond,
		Energy,
		Grenade,
		Health,
		RPG,
		XP,
	}

	/// <summary>
	/// A weapon type and the figure of it that is asked for, as WeaponType_Statistic.
	/// </summary>
	public enum eRecommendationType
	{
		None,
		Rifle_Power, Rifle_MaxZoom, Rifle_Magazine, Rifle_Stability, Rifle_Infrared,
		AssaultRifle_Power, AssaultRifle_MaxZoom, AssaultRifle_Magazine, AssaultRifle_Stability, AssaultRifle_Infrared,
		Shotgun_Power, Shotgun_MaxZoom, Shotgun_Magazine, Shotgun_Stability, Shotgun_Infrared,
		Saw_Power, Saw_MaxZoom, Saw_Magazine, Saw_Stability, Saw_Infrared,
	}

	public enum eRecommendationPriority
	{
		Recommendation,
		Requirement,
	}

	public enum eRecommendationStatisticType
	{
		Null,
		Power,
		MaxZoom,
		Magazine,
		Stability,
		Infrared,
	}

	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string DisplayName;
	[Schema(SchemaAccess.External)]
	public string Description;
	[Schema(SchemaAccess.External)]
	public string WarnText = string.Empty;
	[Schema(SchemaAccess.External)]
	public string RegionName;
	/// <summary>
	/// The level the battle loads.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public string EnvironmentName;
	[Schema(SchemaAccess.External)]
	public string PreviewImage;
	[Schema(SchemaAccess.External)]
	public eMode Mode;
	[Schema(SchemaAccess.External)]
	public eType Type;
	[Schema(SchemaAccess.External)]
	public eCategory Category = eCategory.Level;
	[Schema(SchemaAccess.External)]
	public bool IsElite;
	[Schema(SchemaAccess.External)]
	public int EnergyCost;
	[Schema(SchemaAccess.External)]
	public int RewardCurrency;
	[Schema(SchemaAccess.External)]
	public int RewardExperience;
	/// <summary>
	/// Missions to complete before this one.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public string[] Prereqs = new string[0];
	/// <summary>
	/// Names of the UnlockData rows of the missions this one leads to.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public string[] Unlocks = new string[0];

	[Schema(SchemaAccess.External)]
	public eStarType Star1Type;
	[Schema(SchemaAccess.External)]
	public int Star1Value;
	[Schema(SchemaAccess.External)]
	public eStarGiftType Star1GiftType;
	[Schema(SchemaAccess.External)]
	public int Star1GiftCount;
	[Schema(SchemaAccess.External)]
	public eStarType Star2Type;
	[Schema(SchemaAccess.External)]
	public int Star2Value;
	[Schema(SchemaAccess.External)]
	public eStarGiftType Star2GiftType;
	[Schema(SchemaAccess.External)]
	public int Star2GiftCount;
	[Schema(SchemaAccess.External)]
	public eStarType Star3Type;
	[Schema(SchemaAccess.External)]
	public int Star3Value;
	[Schema(SchemaAccess.External)]
	public eStarGiftType Star3GiftType;
	[Schema(SchemaAccess.External)]
	public int Star3GiftCount;

	/// <summary>
	/// Up to four recommendations, index i of the three lists; a figure is met when it is at least
	/// the qualify value.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public eRecommendationType[] RecommendationTypes = new eRecommendationType[0];
	[Schema(SchemaAccess.External)]
	public eRecommendationPriority[] RecommendationPriorities = new eRecommendationPriority[0];
	[Schema(SchemaAccess.External)]
	public float[] RecommendationQualifies = new float[0];

	public eRecommendationType GetRecommendationType(int index)
	{
		return index < RecommendationTypes.Length ? RecommendationTypes[index] : eRecommendationType.None;
	}

	public eRecommendationPriority GetRecommendationPriority(int index)
	{
		return index < RecommendationPriorities.Length ? RecommendationPriorities[index] : eRecommendationPriority.Recommendation;
	}

	public float GetRecommendationQualify(int index)
	{
		return index < RecommendationQualifies.Length ? RecommendationQualifies[index] : 0f;
	}

	/// <summary>
	/// The tip: with isRequirement the weapon type to change to, else the figure to upgrade to.
	/// </summary>
	public string GetRecommendationString(int index, bool isRequirement = false)
	{
		eRecommendationType type = GetRecommendationType(index);
		if (isRequirement)
		{
			return string.Format(Localization.Get("本任务需要使用{0}"), WeaponTypeName(GetRecommendationWeaponType(type)));
		}
		return string.Format(Localization.Get("建议将{0}提升到{1}"), StatisticName(GetRecommendationStatisticType(type)), GetRecommendationQualify(index));
	}

	public static eRecommendationStatisticType GetRecommendationStatisticType(eRecommendationType type)
	{
		string[] parts = type.ToString().Split('_');
		if (parts.Length < 2)
		{
			return eRecommendationStatisticType.Null;
		}
		return (eRecommendationStatisticType)Enum.Parse(typeof(eRecommendationStatisticType), parts[1]);
	}

	public static RangedWeaponConfig.eWeaponType GetRecommendationWeaponType(eRecommendationType type)
	{
		string[] parts = type.ToString().Split('_');
		if (parts.Length < 2)
		{
			return RangedWeaponConfig.eWeaponType.None;
		}
		return (RangedWeaponConfig.eWeaponType)Enum.Parse(typeof(RangedWeaponConfig.eWeaponType), parts[0]);
	}

	public static string GetStarDescription(eStarType type, int value)
	{
		switch (type)
		{
			case eStarType.Complete:
				return Localization.Get("完成任务");
			case eStarType.HeadShot:
				return string.Format(Localization.Get("爆头击杀{0}个敌人"), value);
			case eStarType.MultiKill:
				return string.Format(Localization.Get("完成{0}次多重击杀"), value);
			case eStarType.ShootBarrel:
				return string.Format(Localization.Get("引爆{0}个油桶"), value);
			case eStarType.TimeLimit:
				return string.Format(Localization.Get("在{0}秒内完成任务"), value);
		}
		return string.Empty;
	}

	private static string WeaponTypeName(RangedWeaponConfig.eWeaponType type)
	{
		switch (type)
		{
			case RangedWeaponConfig.eWeaponType.Rifle:
				return Localization.Get("狙击枪");
			case RangedWeaponConfig.eWeaponType.AssaultRifle:
				return Localization.Get("冲锋枪");
			case RangedWeaponConfig.eWeaponType.Shotgun:
				return Localization.Get("散弹枪");
			case RangedWeaponConfig.eWeaponType.Saw:
				return Localization.Get("机关枪");
		}
		return string.Empty;
	}

	private static string StatisticName(eRecommendationStatisticType type)
	{
		switch (type)
		{
			case eRecommendationStatisticType.Power:
				return Localization.Get("威力");
			case eRecommendationStatisticType.MaxZoom:
				return Localization.Get("瞄准镜倍数");
			case eRecommendationStatisticType.Magazine:
				return Localization.Get("弹夹容量");
			case eRecommendationStatisticType.Stability:
				return Localization.Get("稳定性");
			case eRecommendationStatisticType.Infrared:
				return Localization.Get("红外线");
		}
		return string.Empty;
	}
}
