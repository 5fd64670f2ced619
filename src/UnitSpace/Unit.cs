using System.Collections.Generic;
using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// An enemy (or a civilian, hostage, vehicle or aircraft) of the mission: its data, health,
	/// body, navigation and mind. The mind ticks every frame; hits come in through NotifyHit or
	/// Notify_ProcessHitParams_Hit and blasts through the mind's OnExplosionKilled.
	/// </summary>
	public class Unit : ListedMonoBehaviour<Unit>
	{
		/// <summary>
		/// One unit's part of a shot or blast; applied once.
		/// </summary>
		public class ProcessHitParams
		{
			public Unit unit;
			public bool wasExplosion;
			public HitParams hitParams = new HitParams();
			internal bool applied;
		}

		/// <summary>
		/// Everything one shot or blast did: a ProcessHitParams per hit and each unit's health after
		/// it (0 for the units a blast kills).
		/// </summary>
		public class ProcessHitCollection
		{
			public List<ProcessHitParams> processHitParamsList = new List<ProcessHitParams>();
			public Dictionary<Unit, float> animalHealthDict = new Dictionary<Unit, float>();
		}

		public UnitData data;
		public UnitProp prop;
		public UnitMind mind;
		public UnitNavi unitNav;
		public UnitBody body;
		public Renderer bodyRenderer;

		public float health;
		public float maxHealth;
		public bool isDead;
		public bool isCrouch;
		public bool isRun;
		public bool hasHit;
		public bool hasAttacked;

		public AttackExecutor.State attackState = AttackExecutor.State.Idle;
		public int shootCounter;
		public int shootCount;
		public FireNode fireNode;
		/// <summary>
		/// The unit this one acts on: its hostage, or the body a medic treats.
		/// </summary>
		public Unit targetUnit;
		/// <summary>
		/// The unit that has claimed this one as its target.
		/// </summary>
		public Unit hostileUnit;
		/// <summary>
		/// The carrier this unit rides on, null on foot.
		/// </summary>
		public EnemyCarrierUnit Carrier;

		private bool m_removed;

		/// <summary>
		/// Sets the unit up from its data at spawnNode (where it stands) and starts its mind: a
		/// script sequence with tasks replaces the usual logic.
		/// </summary>
		public void Init(UnitData data, NavigationNode spawnNode = null, ScriptSequence sequence = null)
		{
			this.data = data;
			name = data.name;
			prop = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnitProp(data.unitProp);
			maxHealth = prop.health;
			health = maxHealth;
			shootCount = Random.Range(prop.shootCountMin, prop.shootCountMax + 1);

			body = GetComponent<UnitBody>();
			if (body == null)
			{
				body = gameObject.AddComponent<UnitBody>();
			}
			body.Init(this);
			bodyRenderer = GetComponentInChildren<Renderer>();

			if (prop.type == UnitProp.Type.Helicopter || prop.type == UnitProp.Type.Fighter || prop.type == UnitProp.Type.Drone)
			{
				unitNav = new AirUnitNavi(this, spawnNode);
			}
			else
			{
				unitNav = new UnitNavi(this, spawnNode);
			}

			EnemyCarrierUnit carrier = this as EnemyCarrierUnit;
			if (carrier != null && !string.IsNullOrEmpty(data.carrierData))
			{
				carrier.TransportData = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetCarrierData(data.carrierData);
				carrier.InitEC();
			}

			mind = new UnitMind();
			mind.Init(this, prop.IsHuman ? UnitMindType.Grunt : UnitMindType.Vehicle, sequence);
		}

		protected override void OnDestroy()
		{
			if (unitNav != null)
			{
				unitNav.OnRemove();
			}
			base.OnDestroy();
		}

		void Update()
		{
			if (mind == null || m_removed)
			{
				return;
			}
			mind.Tick(Time.deltaTime);
			if (unitNav != null && !m_removed)
			{
				unitNav.Update();
			}
		}

		/// <summary>
		/// Takes the unit out of the fight at once (its mind stops) and out of the scene after
		/// delay seconds.
		/// </summary>
		public void RemoveFromScene(float delay = 0f)
		{
			if (m_removed)
			{
				return;
			}
			m_removed = true;
			mind.CancelAllExcutors();
			if (unitNav != null)
			{
				unitNav.Stop();
			}
			Destroy(gameObject, delay);
		}

		/// <summary>
		/// A bullet of weapon hits this unit for damage: the hit joins the shot's collection (with
		/// this unit's health after all of the shot's hits) and is applied at once.
		/// </summary>
		public ProcessHitParams NotifyHit(Weapon.Projectile.SimulationResults result, float damage, RangedWeaponConfig weapon, ProcessHitCollection collection)
		{
			float before;
			if (!collection.animalHealthDict.TryGetValue(this, out before))
			{
				before = health;
			}
			ProcessHitParams prms = new ProcessHitParams { unit = this };
			prms.hitParams.damage = damage;
			prms.hitParams.point = result.IsHit ? result.hit.point : transform.position;
			prms.hitParams.direction = result.direction;
			if (result.shotResult != null)
			{
				prms.hitParams.bodyPart = (EBodyPart)System.Enum.Parse(typeof(EBodyPart), result.shotResult.part.ToString());
			}
			collection.processHitParamsList.Add(prms);
			collection.animalHealthDict[this] = Mathf.Max(0f, before - damage);
			Notify_ProcessHitParams_Hit(prms);
			return prms;
		}

		/// <summary>
		/// Applies a hit (once): the unit dies when its health runs out, else it feels the damage.
		/// </summary>
		public void Notify_ProcessHitParams_Hit(ProcessHitParams prms)
		{
			if (isDead || prms.applied)
			{
				return;
			}
			prms.applied = true;
			health -= prms.hitParams.damage;
			if (health <= 0f)
			{
				Die(prms.hitParams);
				mind.OnKilled(prms);
			}
			else
			{
				hasHit = true;
				mind.OnReceiveDamage(prms.hitParams);
			}
		}

		/// <summary>
		/// A blast whose collection lists this unit kills it.
		/// </summary>
		public void NotifyExplosion(ProcessHitCollection phc)
		{
			if (isDead || !phc.animalHealthDict.ContainsKey(this))
			{
				return;
			}
			HitParams hit = new HitParams { damage = health, point = transform.position, wasExplosion = true };
			Die(hit);
		}

		/// <summary>
		/// The kill medal of each body part, in EBodyPart's order; armour counts as the body.
		/// </summary>
		private static readonly MadelDataManager.MadelType[] PartMadels =
		{
			MadelDataManager.MadelType.KillBody, MadelDataManager.MadelType.KillLeg, MadelDataManager.MadelType.KillHead,
			MadelDataManager.MadelType.KillAim, MadelDataManager.MadelType.KillHand, MadelDataManager.MadelType.KillBody,
		};

		private void Die(HitParams hit)
		{
			health = 0f;
			isDead = true;
			if (!prop.IsFriend && Main.Exists && Main.Instance.MissionManager != null)
			{
				MissionResults results = Main.Instance.MissionManager.MissionResults;
				results.NumKills++;
				if (hit.isHeadShot)
				{
					results.NumHeadShotKills++;
				}
				PlayerData playerData = Main.Instance.PlayerData;
				playerData.AddMadelCurrency(MadelDataManager.MadelType.KillEnemy, 1);
				if (attackState != AttackExecutor.State.Idle)
				{
					// It had begun its attack on the player.
					playerData.AddMadelCurrency(MadelDataManager.MadelType.KillAlertEnemy, 1);
				}
				if (!hit.wasExplosion)
				{
					playerData.AddMadelCurrency(PartMadels[(int)hit.bodyPart], 1);
				}
			}
			mind.OnDeath(hit);
			for (int i = 0; i < All.Count; i++)
			{
				if (All[i] != this && !All[i].isDead && All[i].mind != null)
				{
					All[i].mind.OnSeeUnit(this);
				}
			}
		}

		/// <summary>
		/// Shows this unit's health bar, or brings it up to date.
		/// </summary>
		public void AddHealthBar()
		{
			EnemyHealthBar bar = GetComponent<EnemyHealthBar>();
			if (bar == null)
			{
				gameObject.AddComponent<EnemyHealthBar>().InitHealthBar(this);
			}
			else
			{
				bar.UpdataHealthBar();
			}
		}
	}
}
