/*
 * Spreads an explosion from one point to nearby exploder objects, cars, breakable chunks and
 * units. BombCheckAround sets off exploders in ExploderList with a delay that grows with distance.
 * For ToEnemy bombs it also destroys cars and chunks within unit_dis, and it always starts
 * BombUnit. BombUnit waits for the end of the frame and then damages or kills living units within
 * unit_dis. BombCheckUnitAround only reports whether any living unit stands within 5 units of a
 * point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExplodersGroup : SingletonMonoBehaviour<ExplodersGroup>
{
	public List<GameObject> ExploderList = new List<GameObject>();

	public void BombCheckAround(Vector3 bombPoint, float exploder_dis, float unit_dis, Exploder.BombFrom bombFrom = Exploder.BombFrom.Normal, Exploder.BombType bombType = Exploder.BombType.Normal)
	{
		for (int i = 0; i < this.ExploderList.Count; i++)
		{
			GameObject exploderObject = this.ExploderList[i];
			if (exploderObject != null)
			{
				float distance = Vector3.Distance(exploderObject.transform.position, bombPoint);
				if (distance < exploder_dis)
				{
					// The delay grows linearly with distance: an exploder 10 units away gets
					// BombDelay(0.5), so farther ones go off later. Because the test is a strict
					// <, one exactly at exploder_dis is not set off.
					exploderObject.GetComponent<Exploder>().BombDelay(distance * 0.05f);
				}
			}
		}
		if (bombType == Exploder.BombType.ToEnemy)
		{
			CarHit[] cars = UnityEngine.Object.FindObjectsOfType<CarHit>();
			for (int j = 0; j < cars.Length; j++)
			{
				// Only cars with a fire object are checked, and their distance is measured from
				// that object rather than from the car.
				if (cars[j].fire)
				{
					float distance = Vector3.Distance(bombPoint, cars[j].fire.transform.position);
					if (distance < unit_dis)
					{
						cars[j].Hit(100000f);
					}
				}
			}
			FracturedChunk[] chunks = UnityEngine.Object.FindObjectsOfType<FracturedChunk>();
			for (int k = 0; k < chunks.Length; k++)
			{
				// Player chunks and chunks that are already broken are skipped, so a chunk is not
				// destructed twice.
				if (!chunks[k].isPlayer && !chunks[k].isBreak)
				{
					float distance = Vector3.Distance(bombPoint, chunks[k].transform.position);
					if (distance < unit_dis)
					{
						chunks[k].DoDestruct();
					}
				}
			}
		}
		base.StartCoroutine(this.BombUnit(bombPoint, unit_dis, bombFrom));
	}

	private System.Collections.IEnumerator BombUnit(Vector3 bombPoint, float unit_dis, Exploder.BombFrom bombFrom)
	{
		yield return new WaitForEndOfFrame();
		List<UnitSpace.Unit> targets = new List<UnitSpace.Unit>();
		UnitSpace.Unit.ProcessHitCollection phc = new UnitSpace.Unit.ProcessHitCollection();
		UnitSpace.Unit friend = null;
		int i = 0;
		while (i < ListedMonoBehaviour<UnitSpace.Unit>.All.Count)
		{
			UnitSpace.Unit unit = ListedMonoBehaviour<UnitSpace.Unit>.All[i];
			// Unlike the checks above, this test uses <=, so a unit exactly at unit_dis is
			// included.
			if (!unit.isDead && Vector3.Distance(unit.transform.position, bombPoint) <= unit_dis)
			{
                targets.Add(unit);
				phc.processHitParamsList.Add(new UnitSpace.Unit.ProcessHitParams
				{
					unit = unit,
					wasExplosion = true
				});
				// Dictionary.Add throws on a duplicate key, so each unit must appear only once in
				// ListedMonoBehaviour<Unit>.All.
				phc.animalHealthDict.Add(unit, 0f);
                if (unit.prop.IsFriend)
                {
                    // If several friendly units are in range, only the last one found is kept.
                    friend = unit;
                }
            }
			i++;
		}
		if (friend != null)
		{
			// The friendly unit receives the whole hit collection before any other target is
			// handled, and the loop below skips it.
			friend.mind.OnExplosionKilled(phc);
		}
		for (i = 0; i < targets.Count; i++)
		{
			if (targets[i] != friend)
			{
				if (targets[i].mind.MindType == UnitMindType.Vehicle)
				{
					// Vehicles take 1600 by default, or their prop's RPG or grenade damage for
					// those sources. For example, health 2000 minus 1600 leaves 400 and shows a
					// health bar, while health 1500 leads to a kill.
					float damage = 1600f;
					if (bombFrom == Exploder.BombFrom.RPG)
					{
						damage = targets[i].prop.RPGDamage;
					} 
					else if (bombFrom == Exploder.BombFrom.Grenade)
					{
						damage = targets[i].prop.GrenadeDamage;
					}
					if (targets[i].health - damage > 0f)
					{
						Debug.Log("pre health is " + targets[i].prop.health);
						targets[i].health -= damage;
						Debug.Log("cur health is " + targets[i].prop.health);
						targets[i].AddHealthBar();
					}
					else
					{
						targets[i].mind.OnExplosionKilled(phc);
					}
				}
				else
				{
					targets[i].mind.OnExplosionKilled(phc);
				}
			}
		}
	}

	public bool BombCheckUnitAround(Vector3 bombPoint)
	{
		foreach (UnitSpace.Unit unit in ListedMonoBehaviour<UnitSpace.Unit>.All)
		{
			if (!unit.isDead)
			{
				float distance = Vector3.Distance(unit.gameObject.transform.position, bombPoint);
				if (distance < 5f)
				{
					return true;
				}
			}
		}
		return false;
	}
}
