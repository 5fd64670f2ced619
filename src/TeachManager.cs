using UnityEngine;

/// <summary>
/// Where the player is in the tutorials. A new player starts at the phone call; once a step sets
/// End the tutorial is saved as finished, so later runs start at End.
/// </summary>
public class TeachManager
{
	/// <summary>
	/// The steps in the order they run: the phone call and the first battle, the weapon shop and
	/// the sniper battle, the menu lessons (mission start, battle tools, weapon upgrade), the unlock
	/// notices, and End.
	/// </summary>
	public enum TeachState
	{
		Phone,
		SightTalk,
		Sight,
		Aim,
		AimShoot,
		Reload,
		SightTelescope,
		SightPowerUp,
		Bullet,
		BulletShoot,
		OtherShoot,
		Slow,
		SlowShoot,
		Find,
		LastHit,
		TeachOneOver,
		WeaponShopBegin,
		WeaponType,
		WeaponSelect,
		WeaponBuy,
		WeaponOK,
		WeaponUse,
		TeachSniperBegin,
		ChangeWeapon,
		SniperAim,
		SniperAimShoot,
		SniperCloseAim,
		SniperCloseAimTouch,
		TeachTwoOver,
		UITalk,
		UIMain,
		UIPlayer,
		UILevel,
		UIEnter,
		UIGame,
		UIToolBullet,
		UIToolSlow,
		UIToolTel,
		UIUpGradeGirl,
		UIUpGrade,
		UIUpGrideBegin,
		UISelectItem,
		UIUpButton,
		UIUpGradeEnd,
		UIUpGradeEndBack,
		UIToWeapon,
		UIHard,
		UINewModel,
		End,
	}

	private const string FinishedKey = "TeachFinished";

	private TeachState state;

	public TeachManager()
	{
		state = PlayerPrefs.GetInt(FinishedKey, 0) != 0 ? TeachState.End : TeachState.Phone;
	}

	public TeachState State
	{
		get { return state; }
		set
		{
			state = value;
			if (value == TeachState.End)
			{
				PlayerPrefs.SetInt(FinishedKey, 1);
			}
		}
	}
}
