using UnityEngine;
using UnitSpace;

/// <summary>
/// The player in a mission: stands on a node of the environment with two weapons (one in hand),
/// seen through the player camera; enemy fire lowers its health and at none the mission fails.
/// </summary>
public class KTPlayer : MonoBehaviour
{
	public enum DamagedType
	{
		Normal,
		Sniped,
		Bombed,
	}

	/// <summary>
	/// One hit on the player: who fired, how, and the damage when the unit's data gives none.
	/// </summary>
	public class HitSummary
	{
		public Unit unit;
		public DamagedType type;
		public float damage;
	}

	public KTPlayerControl control;
	public KTPlayerCamera playerCamera;
	public KTNode currentNode;
	public Transform leftHandSlot;
	public Transform rightHandSlot;
	public GameObject body;
	public ScopeReticle scopeReticle;
	public float healthMax = 100f;
	public float health = 100f;
	/// <summary>
	/// The grenade in hand, null once thrown.
	/// </summary>
	public GameObject Grenade;
	/// <summary>
	/// The weapon keeps to the view while set; the bullet camera lets it go.
	/// </summary>
	public bool fixWeapon = true;

	public Weapon.RangedWeapon primaryWeapon;
	public Weapon.RangedWeapon secondaryWeapon;
	private Weapon.RangedWeapon m_activeWeapon;

	public Weapon.RangedWeapon ActiveWeapon
	{
		get { return m_activeWeapon; }
	}

	public bool IsDead
	{
		get { return health <= 0f; }
	}

	/// <summary>
	/// Arms the player with the weapons of its slots and heals it; the primary weapon is in hand and
	/// the view turns at the saved rate. The sight's overlay is made under the UI root the first time.
	/// </summary>
	public void Init()
	{
		playerCamera = SingletonMonoBehaviour<KTPlayerCamera>.Instance;
		playerCamera.TurnRate = SingletonMonoBehaviour<Main>.Instance.PlayerData.GetPlayerTurnRate();
		if (scopeReticle == null)
		{
			GameObject prefab = (GameObject)SingletonMonoBehaviour<Main>.Instance.ResourceManager.LoadAsset("Prefabs/Menus/ReticleScope_NEW", typeof(GameObject));
			scopeReticle = NGUITools.AddChild(SingletonMonoBehaviour<Main>.Instance.UIRoot.gameObject, prefab).GetComponent<ScopeReticle>();
		}
		if (primaryWeapon != null)
		{
			Destroy(primaryWeapon.gameObject);
		}
		if (secondaryWeapon != null)
		{
			Destroy(secondaryWeapon.gameObject);
		}
		PlayerData data = SingletonMonoBehaviour<Main>.Instance.PlayerData;
		primaryWeapon = Weapon.RangedWeapon.Create(data.GetWeaponForSlot(PlayerData.eWeaponSlot.Primary), rightHandSlot);
		secondaryWeapon = Weapon.RangedWeapon.Create(data.GetWeaponForSlot(PlayerData.eWeaponSlot.Secondary), rightHandSlot);
		SetActiveWeapon(primaryWeapon);
		health = healthMax;
		fixWeapon = true;
		control.Init(this);
	}

	/// <summary>
	/// Stands the player on the environment's first node, facing its way, with the plain view.
	/// </summary>
	public void PlaceOnNode()
	{
		currentNode = FindObjectOfType<KTNode>();
		if (currentNode != null)
		{
			transform.position = currentNode.transform.position;
			transform.rotation = currentNode.transform.rotation;
			playerCamera.ResetView(currentNode.transform);
		}
	}

	/// <summary>
	/// Takes the other weapon in hand; false while that can't be done (reloading, in a zoom).
	/// </summary>
	public bool SwapWeapon()
	{
		if (ActiveWeapon.IsReloading || secondaryWeapon == null)
		{
			return false;
		}
		SetActiveWeapon(ActiveWeapon == primaryWeapon ? secondaryWeapon : primaryWeapon);
		return true;
	}

	private void SetActiveWeapon(Weapon.RangedWeapon weapon)
	{
		m_activeWeapon = weapon;
		primaryWeapon.gameObject.SetActive(weapon == primaryWeapon);
		secondaryWeapon.gameObject.SetActive(weapon == secondaryWeapon);
	}

	public void SetVisible(bool visible)
	{
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.enabled = visible;
		}
	}

	/// <summary>
	/// A hit from a unit: secondDamage (its second weapon's) when given, else the unit's damage,
	/// else the summary's. Out of a mission, or dead already, nothing happens; at no health left
	/// the mission fails.
	/// </summary>
	public void TakeDamage(HitSummary summary, float secondDamage)
	{
		MissionManager mission = SingletonMonoBehaviour<Main>.Instance.MissionManager;
		if (IsDead || !mission.IsMissionActive)
		{
			return;
		}
		float damage = summary.damage;
		if (secondDamage > 0f)
		{
			damage = secondDamage;
		}
		else if (summary.unit != null && summary.unit.prop != null && summary.unit.prop.damage > 0f)
		{
			damage = summary.unit.prop.damage;
		}
		health = Mathf.Max(0f, health - damage);
		if (summary.unit != null)
		{
			HitBlood.Creat(summary.unit.transform.position);
		}
		if (summary.type == DamagedType.Bombed)
		{
			playerCamera.Shake();
		}
		if (IsDead)
		{
			mission.MissionResults.FailReason = MissionResults.ReasonType.PlayerDie;
			SingletonMonoBehaviour<Main>.Instance.EndMission();
		}
	}

	/// <summary>
	/// Holds the view on a target for the time, as a unit arrives.
	/// </summary>
	public void CreatTargetCamera(Transform target, float time)
	{
		playerCamera.Focus(target, time);
	}

	void OnDestroy()
	{
		if (scopeReticle != null)
		{
			Destroy(scopeReticle.gameObject);
		}
	}

	void LateUpdate()
	{
		if (fixWeapon && control.EnableSight)
		{
			rightHandSlot.rotation = playerCamera.transform.rotation;
		}
	}
}
