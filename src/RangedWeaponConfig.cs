using XmlBridge;

/// <summary>
/// One row of Data/RangedWeaponConfig. A row with UpgradeType None is a weapon's base data, named
/// by the weapon; its parts are the rows named by Parts, each one stage of one part: stage -1 is the
/// stock part fitted when nothing is equipped, stages 0, 1, ... are the upgrades. A stage row holds
/// the part's whole contribution at that stage, not the step from the stage before.
/// </summary>
public class RangedWeaponConfig
{
	/// <summary>
	/// The types start at 1: lists of weapon types are indexed by type - 1.
	/// </summary>
	public enum eWeaponType
	{
		None,
		Rifle,
		AssaultRifle,
		Shotgun,
		Saw,
	}

	/// <summary>
	/// The parts run from 1 to 9 and MaxUpgradeType ends them; None is the base data.
	/// </summary>
	public enum eUpgradeType
	{
		None,
		Sight,
		Barrel,
		Muzzle,
		Stock,
		Magazine,
		Ammo,
		Infrared,
		Trigger,
		Workmanship,
		MaxUpgradeType,
	}

	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string Parts;
	[Schema(SchemaAccess.External)]
	public eUpgradeType UpgradeType;
	[Schema(SchemaAccess.External)]
	public int Stage;
	[Schema(SchemaAccess.External)]
	public string DisplayName;
	[Schema(SchemaAccess.External)]
	public eWeaponType WeaponType;
	/// <summary>
	/// The grade shown as stars: C, B, A, S or SS.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public string WeaponLevel;
	[Schema(SchemaAccess.External)]
	public int WeaponClassOrStage;
	[Schema(SchemaAccess.External)]
	public bool IsHidden;
	[Schema(SchemaAccess.External)]
	public string AssetKey;
	[Schema(SchemaAccess.External)]
	public int HardCurrencyCost;
	[Schema(SchemaAccess.External)]
	public int SoftCurrencyCost;
	[Schema(SchemaAccess.External)]
	public float Damage;
	/// <summary>
	/// The aim's drift as a fraction; 1 - Sway is shown as the stability.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public float Sway;
	[Schema(SchemaAccess.External)]
	public float SightMaxPower;
	[Schema(SchemaAccess.External)]
	public int MagazineCapacity;
	[Schema(SchemaAccess.External)]
	public float BatteryLife;
	[Schema(SchemaAccess.External)]
	public float ReloadTime;
	[Schema(SchemaAccess.External)]
	public float ReloadMagazine;
	/// <summary>
	/// Shots a second when the trigger is first held.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public float AutoFireStart;
	/// <summary>
	/// Seconds a shot while the trigger stays held.
	/// </summary>
	[Schema(SchemaAccess.External)]
	public float AutoFireLoop;

	public static string GetUpgradeTypeString(eUpgradeType type)
	{
		switch (type)
		{
			case eUpgradeType.Sight:
				return Localization.Get("瞄具");
			case eUpgradeType.Barrel:
				return Localization.Get("枪管");
			case eUpgradeType.Muzzle:
				return Localization.Get("枪口");
			case eUpgradeType.Stock:
				return Localization.Get("枪托");
			case eUpgradeType.Magazine:
				return Localization.Get("弹夹");
			case eUpgradeType.Ammo:
				return Localization.Get("子弹");
			case eUpgradeType.Infrared:
				return Localization.Get("红外线");
			case eUpgradeType.Trigger:
				return Localization.Get("扳机");
			case eUpgradeType.Workmanship:
				return Localization.Get("做工");
		}
		return string.Empty;
	}

	/// <summary>
	/// Adds a part's contribution to these figures: damage, sway, magazine, reload and fire times
	/// add up (a part that steadies or speeds the gun holds negative values); the sight's zoom and
	/// the infrared's battery life replace these when the part sets them.
	/// </summary>
	public void Combine(RangedWeaponConfig part)
	{
		Damage += part.Damage;
		Sway += part.Sway;
		MagazineCapacity += part.MagazineCapacity;
		ReloadTime += part.ReloadTime;
		ReloadMagazine += part.ReloadMagazine;
		AutoFireStart += part.AutoFireStart;
		AutoFireLoop += part.AutoFireLoop;
		if (part.SightMaxPower > 0)
		{
			SightMaxPower = part.SightMaxPower;
		}
		if (part.BatteryLife > 0)
		{
			BatteryLife = part.BatteryLife;
		}
	}

	public RangedWeaponConfig Copy()
	{
		return (RangedWeaponConfig)MemberwiseClone();
	}
}
