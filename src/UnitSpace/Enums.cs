/*
 * Declares four enumerations: the results an executor can report, animation identifiers, movement
 * styles and body parts. Animations carry explicit integer values. The other three are numbered
 * implicitly from zero, so reordering their members changes the values they stand for.
 */
using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// OK is 0, so a default or uninitialized ExecutorResult reads as OK, and every other member is
	/// nonzero.
	/// </summary>
	public enum ExecutorResult
	{
		OK,
		PeaceTimeEnded,
		WasHit,
		WasSilentHit,
		WasTrip,
		SupressEnded,
		PathNotFound,
		AttackWasCanceled,
		TooFarFromNode,
		HostageEnd,
	}
    /// <summary>
    /// Values are explicit and contiguous from 0 to 102, so inserting a member means renumbering
    /// everything after it and raising Count.
    /// </summary>
    public enum EAnimation
    {
        Trip = 0,
        ShootPoseStand = 1,
        ShootPoseCrouch = 2,
        ShootCrouch = 3,
        CrouchDown = 4,
        CrouchIdle = 5,
        StandUp = 6,
        Idle = 7,
        CrouchAlert = 8,
        PutUpGunCrouch = 9,
        AimCrouch = 10,
        PutUpGunStand = 11,
        AimStand = 12,
        Walk1 = 13,
        Walk2 = 14,
        Walk3 = 15,
        Walk4 = 16,
        Run1 = 17,
        Run2 = 18,
        Run3 = 19,
        WoundedRun = 20,
        HitIdle = 21,
        HitRun = 22,
        HitCrouch = 23,
        Alert1 = 24,
        Alert1Cycle = 25,
        Death1 = 26,
        Death2 = 27,
        Death3 = 28,
        Death4 = 29,
        Death5 = 30,
        Death9 = 31,
        ExplosionDeath1 = 32,
        ExplosionDeath2 = 33,
        ExplosionDeath3 = 34,
        CivilianAlertCrouch = 35,
        CivilianAlertStand = 36,
        CivilianCrouchDown = 37,
        CivilianIdleCrouch = 38,
        CivilianIdleStand = 39,
        CivilianRun = 40,
        CivilianStandUp = 41,
        CivilianTrip = 42,
        CivilianWalk = 43,
        RadioStandFidgets = 44,
        RadioCrouchFidgets = 45,
        GuardMeleePlayer = 46,
        GuardMeleeTransition = 47,
        GuardTakeHostage = 48,
        GuardStandTakeAim = 49,
        GuardThrowCrouch = 50,
        MGOperatorKillingStart = 51,
        MGOperatorKillingIdle = 52,
        MedicCrouchFidgets = 53,
        HostageCaught = 54,
        HostageRelease = 55,
        HostageRun = 56,
        HostageKneel = 57,
        HostageKneelIdle = 58,
        HostageCrouchIdle = 59,
        HostagePrayDown = 60,
        HostagePrayIdle = 61,
        HostageCrouchDown = 62,
        HostageIdle = 63,
        HostageStandUp = 64,
        HostageAlert1 = 65,
        HostageAlert1Cycle = 66,
        TankIdle = 67,
        TankMove = 68,
        TankShoot = 69,
        EnemyCarrierMove = 70,
        EnemyJump = 71,
        JeepMove = 72,
        PanzerMove = 73,
        CopterMove = 74,
        HoldJeep = 75,
        JumpOffJeep = 76,
        SlipDownRope = 77,
        LeaveRope = 78,
        FighterFly = 79,
        DroneFly = 80,
        Surrender1 = 81,
        Surrender2 = 82,
        RocketRun = 83,
        RocketRunToStand = 84,
        RocketStand = 85,
        RocketShoot = 86,
        RocketStandUp = 87,
        ChangeWeapon = 88,
        CoverJump = 89,
        HideToSquat = 90,
        SquatToHide = 91,
        HideIdel = 92,
        SquatToHideIdle = 93,
        RunChangeGun = 94,
        BackOff = 95,
        SoldierParachute = 96,
        SoldiersLand = 97,
        MachineRun = 98,
        MachineWalk = 99,
        MachineIdle = 100,
        ShotGunRun = 101,
        ShotGunReload = 102,
        /// <summary>
        /// Count equals the number of real animations (0 to 102), so it works as an exclusive upper
        /// bound for loops or arrays keyed by this enum.
        /// </summary>
        Count = 103,
        /// <summary>
        /// None is -1, outside 0 to Count-1, so range checks exclude it; the default value is Trip
        /// (0), not None.
        /// </summary>
        None = -1,
    }

    /// <summary>
    /// Implicit numbering makes Walk 0 and therefore the default value.
    /// </summary>
    public enum UnitMoveType
    {
        Walk,
        Run,
        Wounded,
        MoveBack,
        Rotate,
        FastRun,
        SquatWalk,
        ChangeWeaponRun,
        BackRun,
    }

    public enum EBodyPart
    {
        Body,
        Leg,
        Head,
        Arm,
        Hand,
        Armor,
        /// <summary>
        /// Count is 6, the number of body parts declared above it.
        /// </summary>
        Count,
        /// <summary>
        /// None comes after Count, so it is 7 and lies past 0 to Count-1, unlike EAnimation.None,
        /// which is -1.
        /// </summary>
        None
    }


}
