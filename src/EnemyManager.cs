using System.Collections.Generic;
using UnityEngine;
using UnitSpace;

/// <summary>
/// Brings the mission's enemies in: each active spawn node of the environment's NavigationPath
/// spawns its unit once, its delay after the environment came. Update runs every frame of the
/// mission.
/// </summary>
public class EnemyManager
{
	public UnitPool unitPool = new UnitPool();

	private float m_startTime;
	private NavigationPath m_path;
	private List<SpawnNode> m_spawned = new List<SpawnNode>();

	/// <summary>
	/// For the environment just loaded (its NavigationPath there): the last mission's units go, the
	/// spawn units' models are built and the spawn clock starts. Update does it for a new
	/// environment.
	/// </summary>
	public void Load()
	{
		UnLoad();
		m_path = SingletonMonoBehaviour<NavigationPath>.Instance;
		m_startTime = Time.time;
		unitPool.Load();
	}

	/// <summary>
	/// After the mission: its units and the built models go; the next Update loads again.
	/// </summary>
	public void UnLoad()
	{
		m_path = null;
		m_spawned.Clear();
		foreach (Unit unit in new List<Unit>(Unit.All))
		{
			Object.Destroy(unit.gameObject);
		}
		unitPool.UnLoad();
	}

	public void Update()
	{
		NavigationPath path = SingletonMonoBehaviour<NavigationPath>.Instance;
		if (path == null)
		{
			return;
		}
		if (path != m_path)
		{
			Load();
		}
		foreach (SpawnNode node in path.spawnNodes)
		{
			if (node != null && node.isActive && !m_spawned.Contains(node) && Time.time - m_startTime >= node.delay)
			{
				m_spawned.Add(node);
				SpawnUnit(node.unitName, node.Position, node.transform.rotation, node, node.GetComponent<ScriptSequence>());
			}
		}
	}

	/// <summary>
	/// A unit of the data named unitName at the place, standing on node; a unit with carrier data
	/// is a carrier. Null when its model can't be built.
	/// </summary>
	public Unit SpawnUnit(string unitName, Vector3 position, Quaternion rotation, NavigationNode node, ScriptSequence sequence = null)
	{
		UnitData data = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetUnitData(unitName);
		GameObject go = unitPool.GetUnitCharacter(data.unitAssetData);
		if (go == null)
		{
			return null;
		}
		go.transform.position = position;
		go.transform.rotation = rotation;
		Unit unit = go.GetComponent<Unit>();
		if (unit == null)
		{
			unit = string.IsNullOrEmpty(data.carrierData) ? go.AddComponent<Unit>() : go.AddComponent<EnemyCarrierUnit>();
		}
		unit.Init(data, node, sequence);
		return unit;
	}

	/// <summary>
	/// No enemy stands and none is still to come: every spawn node of the environment, active or
	/// not yet, has brought its unit in.
	/// </summary>
	public bool IsCleared
	{
		get
		{
			NavigationPath path = SingletonMonoBehaviour<NavigationPath>.Instance;
			if (path != null)
			{
				foreach (SpawnNode node in path.spawnNodes)
				{
					if (node != null && !m_spawned.Contains(node))
					{
						return false;
					}
				}
			}
			foreach (Unit unit in Unit.All)
			{
				if (!unit.isDead && unit.prop != null && !unit.prop.IsFriend)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Every living enemy gives up.
	/// </summary>
	public void EnemySurrender()
	{
		foreach (Unit unit in new List<Unit>(Unit.All))
		{
			if (!unit.isDead && unit.mind != null)
			{
				unit.mind.OnSurrender();
			}
		}
	}
}
