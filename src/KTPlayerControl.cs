using System.Collections.Generic;
using UnityEngine;
using KTPlayerPersonState;
using UnitSpace;

/// <summary>
/// What the player does, as the HUD asks: raise and lower the sight (a state machine of the views),
/// zoom, shoot, reload, swap weapons and use the battle tools. A shot that ends the mission (the last
/// enemy, or a hostage or civilian) plays the bullet camera, which then ends it; a support mission
/// ends with the air strike when the player has held out till it comes.
/// </summary>
public class KTPlayerControl : MonoBehaviour
{
	public const float HeadShotDamageTimes = 2f;

	public KTPlayer player;
	public Animator animator;
	public RPGManager rpgManager;
	public float grenadeThrowDelay = 0.5f;
	public float rpgTime = 1f;
	public float slowGameSpeed = 0.5f;
	/// <summary>
	/// Seconds into a support mission when the air strike comes in and ends it.
	/// </summary>
	public float airSupportTime = 60f;

	public bool EnableSight;
	/// <summary>
	/// Enemies' health bars stay in view.
	/// </summary>
	public bool EnableSpotter;
	/// <summary>
	/// Shots go on through every unit on their line.
	/// </summary>
	public bool EnablePiercing;
	public bool isRPG;
	public bool isGrenades;
	public ConsumableData.eConsumableType ActiveConsumables;

	private StateMachine<KTPlayerControl> m_machine;
	private bool m_enableSlow;
	private bool m_bulletTime;
	private bool m_airSupport;
	private float m_shotCooldown;
	private float m_rpgLeft;

	public Weapon.RangedWeapon weapon
	{
		get { return player.ActiveWeapon; }
	}

	public bool IsShoot
	{
		get { return m_shotCooldown > 0f; }
	}

	public bool IsPersonTransition
	{
		get
		{
			int state = m_machine.CurrentState;
			return state == (int)eState.ePlayerState_ThirdTransitionToFirst || state == (int)eState.ePlayerState_FirstTransitionToThird;
		}
	}

	/// <summary>
	/// A closing scene (bullet camera, air attack) has taken the view; the player acts no more.
	/// </summary>
	public bool IsBulletTime
	{
		get { return m_bulletTime; }
	}

	/// <summary>
	/// Slow motion while set.
	/// </summary>
	public bool EnableSlow
	{
		get { return m_enableSlow; }
		set
		{
			if (value != m_enableSlow)
			{
				m_enableSlow = value;
				SingletonSpawningMonoBehaviour<PauseManager>.Instance.SetGameSpeed(value ? slowGameSpeed : 1f);
			}
		}
	}

	public void Init(KTPlayer owner)
	{
		player = owner;
		if (m_machine == null)
		{
			m_machine = new StateMachine<KTPlayerControl>(this);
			m_machine.AddState((int)eState.ePlayerState_Third, new Third());
			m_machine.AddState((int)eState.ePlayerState_ThirdTransitionToFirst, new ThirdTransitionToFirst());
			m_machine.AddState((int)eState.ePlayerState_FirstInSight, new FirstInSight());
			m_machine.AddState((int)eState.ePlayerState_FirstTransitionToThird, new FirstTransitionToThird());
		}
		rpgManager.Init();
		Begin();
	}

	/// <summary>
	/// Ready for a mission: third person, the sight down, nothing under way.
	/// </summary>
	public void Begin()
	{
		m_bulletTime = false;
		m_airSupport = SingletonMonoBehaviour<Main>.Instance.MissionManager.CurrentMissionData.Type == MissionData.eType.Support1;
		m_shotCooldown = 0f;
		isRPG = isGrenades = false;
		EnableSpotter = EnablePiercing = EnableSlow = false;
		Notify_SightStatusChanged(false);
		m_machine.SetState((int)eState.ePlayerState_Third);
	}

	private bool CanAct
	{
		get { return !m_bulletTime && !isRPG && !isGrenades && SingletonMonoBehaviour<Main>.Instance.MissionManager.IsMissionActive; }
	}

	public void ToggleSight()
	{
		if (!CanAct || IsPersonTransition || weapon.IsReloading)
		{
			return;
		}
		m_machine.SetState((int)(EnableSight ? eState.ePlayerState_FirstTransitionToThird : eState.ePlayerState_ThirdTransitionToFirst));
	}

	/// <summary>
	/// The zoom slider: 0 is the sight's power 1, 1 its full power.
	/// </summary>
	public void SetZoom(float value)
	{
		weapon.Sight.Power = Mathf.Lerp(1f, weapon.Sight.MaxPower, value);
		KTPlayerCamera camera = SingletonMonoBehaviour<KTPlayerCamera>.Instance;
		if (EnableSight && !camera.IsFovInTransition)
		{
			camera.fovControl.Fov = camera.fovControl.CalcFovFromPower(weapon.Sight.Power);
		}
	}

	public void Reload()
	{
		if (!CanAct || !weapon.Reload())
		{
			return;
		}
		if (EnableSight)
		{
			m_machine.SetState((int)eState.ePlayerState_FirstTransitionToThird);
		}
		TimeRound.CreatTimeRound(weapon.ConfigData.ReloadMagazine);
		SingletonMonoBehaviour<Main>.Instance.PlayerData.AddMadelCurrency(MadelDataManager.MadelType.Reload, 1);
	}

	public void SwapWeapon()
	{
		if (!CanAct || IsPersonTransition || IsShoot || !player.SwapWeapon())
		{
			return;
		}
		if (EnableSight)
		{
			m_machine.SetState((int)eState.ePlayerState_ThirdTransitionToFirst, "toggleWeapon");
		}
	}

	/// <summary>
	/// Fires one round from the middle of the view; an empty magazine reloads instead.
	/// </summary>
	public void Shoot()
	{
		if (!CanAct || IsShoot || IsPersonTransition || weapon.IsReloading)
		{
			return;
		}
		if (weapon.Ammo <= 0)
		{
			Reload();
			return;
		}
		weapon.Ammo--;
		m_shotCooldown = weapon.ConfigData.AutoFireLoop;
		BulletCase.Creat();

		Transform view = player.playerCamera.transform;
		Weapon.Projectile.SimulationResults[] results;
		Weapon.Projectile.Simulate(Weapon.ProjectileData.DefaultData, view.position, view.forward, out results);
		Unit.ProcessHitCollection collection = new Unit.ProcessHitCollection();
		Vector3 end = results[0].hit.point;
		List<Unit.ProcessHitParams> kills = new List<Unit.ProcessHitParams>();
		foreach (Weapon.Projectile.SimulationResults result in results)
		{
			if (!result.IsHit)
			{
				break;
			}
			end = result.hit.point;
			Unit unit = result.hit.collider.GetComponentInParent<Unit>();
			if (unit == null)
			{
				Exploder exploder = result.hit.collider.GetComponent<Exploder>();
				if (exploder != null)
				{
					exploder.Bomb();
				}
				break;
			}
			if (unit.isDead || result.shotResult == null || collection.animalHealthDict.ContainsKey(unit))
			{
				continue;
			}
			float damage = weapon.ConfigData.Damage * (result.shotResult.IsHeadShot ? HeadShotDamageTimes : 1f);
			Unit.ProcessHitParams prms = unit.NotifyHit(result, damage, weapon.ConfigData, collection);
			if (unit.isDead)
			{
				kills.Add(prms);
				if (!unit.prop.IsFriend && (weapon.ConfigData.WeaponType == RangedWeaponConfig.eWeaponType.Rifle || weapon.ConfigData.WeaponType == RangedWeaponConfig.eWeaponType.Saw))
				{
					SingletonMonoBehaviour<Main>.Instance.PlayerData.AddMadelCurrency(weapon.ConfigData.WeaponType == RangedWeaponConfig.eWeaponType.Rifle ? MadelDataManager.MadelType.KillByRifle : MadelDataManager.MadelType.KillBySaw, 1);
				}
			}
		}
		BulletTrail.Create(weapon.HotSpots[Weapon.RangedWeaponHotSpots.eType.Muzzle].position, end);

		if (kills.Count > 1)
		{
			SingletonMonoBehaviour<Main>.Instance.MissionManager.MissionResults.NumMultipleKills++;
			HitWord.Create(HitWord.HitType.Normal, kills.Count);
		}
		else if (kills.Count == 1 && kills[0].hitParams.isHeadShot)
		{
			HitWord.Create(HitWord.HitType.Head);
		}
		if (kills.Count > 0 && IsMissionEndingKill(kills))
		{
			m_bulletTime = true;
			player.playerCamera.gameObject.AddComponent<BulletCameraNew>().Init(kills[0].unit.gameObject, collection, kills[0].hitParams.point);
		}
		else if (weapon.Ammo == 0)
		{
			Reload();
		}
	}

	/// <summary>
	/// A hostage or civilian killed, or no enemy left standing or still to come.
	/// </summary>
	private bool IsMissionEndingKill(List<Unit.ProcessHitParams> kills)
	{
		foreach (Unit.ProcessHitParams kill in kills)
		{
			if (kill.unit.prop.IsFriend)
			{
				return true;
			}
		}
		return SingletonMonoBehaviour<Main>.Instance.MissionManager.EnemyManager.IsCleared;
	}

	/// <summary>
	/// Takes a grenade in hand and throws it at the middle of the view a moment later.
	/// </summary>
	public void TakeGrenades()
	{
		isGrenades = true;
		if (EnableSight)
		{
			m_machine.SetState((int)eState.ePlayerState_FirstTransitionToThird);
		}
		GameObject grenade = (GameObject)Instantiate(Resources.Load("LIP/Prefabs/PlayerGrenade", typeof(GameObject)));
		grenade.transform.parent = player.leftHandSlot;
		grenade.transform.localPosition = Vector3.zero;
		player.Grenade = grenade;
		grenade.GetComponent<PlayerGrenade>().ThrowGrenadeDelay(grenadeThrowDelay);
	}

	/// <summary>
	/// Fires a rocket at the middle of the view.
	/// </summary>
	public void TakeRPG()
	{
		isRPG = true;
		m_rpgLeft = rpgTime;
		rpgManager.RPGBullet.SetActive(true);
		rpgManager.ShootRPG();
	}

	/// <summary>
	/// The air strike: bombs fall on the enemies ahead, then the mission ends.
	/// </summary>
	public void CallAirAttack()
	{
		m_bulletTime = true;
		new GameObject("AirAttack").AddComponent<AirAttackEffect>();
	}

	public void Notify_SightStatusChanged(bool inSight)
	{
		EnableSight = inSight;
		player.scopeReticle.Show(inSight);
		player.SetVisible(!inSight);
	}

	/// <summary>
	/// The sight's overlay and the HUD leave the screen.
	/// </summary>
	public void ScreenShowEnd()
	{
		player.scopeReticle.Show(false);
		HUDActionHandler.Show(false);
	}

	/// <summary>
	/// A closing scene takes the view: the sight comes down at once and the view stops following
	/// the player.
	/// </summary>
	public void Notify_StartBulletTime()
	{
		m_bulletTime = true;
		ScreenShowEnd();
		EnableSight = false;
		m_machine.SetState((int)eState.ePlayerState_Third);
		player.playerCamera.enabled = false;
	}

	void Update()
	{
		if (m_machine == null)
		{
			return;
		}
		SingletonMonoBehaviour<KTPlayerCamera>.Instance.UpdateFov();
		m_machine.Update();
		MissionManager mission = SingletonMonoBehaviour<Main>.Instance.MissionManager;
		if (m_airSupport && !m_bulletTime && mission.IsMissionActive && mission.MissionTime >= airSupportTime)
		{
			CallAirAttack();
		}
		if (m_shotCooldown > 0f)
		{
			m_shotCooldown -= Time.deltaTime;
		}
		if (isGrenades && player.Grenade == null)
		{
			isGrenades = false;
		}
		if (isRPG)
		{
			m_rpgLeft -= Time.deltaTime;
			isRPG = m_rpgLeft > 0f;
		}
	}
}
