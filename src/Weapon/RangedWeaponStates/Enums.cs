/*
 * Lists ranged-weapon state identifiers, with None first and Count last, plus three message kinds.
 */
namespace Weapon.RangedWeaponStates
{
	public enum eState
	{
		None,
		WeaponIdle,
		SingleShot,
		MultiShot,
		Reload,
		Rechamber,
		Walk,
		BringInWeapon,
		DismissWeapon,
		Count
	}

	public enum eMessageType
	{
		TransitionToSights,
		TransitionFromSights,
		ShotFired
	}
}
