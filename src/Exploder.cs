/*
 * Makes an object explode once, with damage, effects and counting. Awake registers the object in
 * ExplodersGroup's shared list and remembers the ground under it for a scorch decal. Bomb, called
 * directly or after a delay, runs ExplodersGroup's area check and spawns an effect chosen by
 * bombType. It then removes the object from the list and destroys it, unless bombType is
 * DontDestroy. Objects whose name contains "barrel" also add to the mission and medal counts.
 */
using UnityEngine;
using UnitSpace;
using System.Collections;
using System.Collections.Generic;
public class Exploder : MonoBehaviour {
	public  enum BombFrom{
		Normal,
		RPG,
		Grenade,
	}
	public  enum BombType
	{
		Normal,//爆炸范围内的unit，包括玩家，全被击飞击伤
		ToPlayer,//玩家被击飞击伤，但是只被击伤
		ToEnemy,//玩家被击飞击伤，但是不会掉血
		DontDestroy //桶类型，不摧毁桶，爆炸范围其他的桶，会被引爆
	}
	/// <summary>
	/// Shared with ExplodersGroup; each exploder stays in it until it blows up or is destroyed.
	/// </summary>
	private List<GameObject> ExploderList;
	private bool 		is_bombed;
	private Collider	m_ground;
	private RaycastHit	m_hit;
	private bool		m_isBarrel;
	public  Exploder.BombType bombType;
	public  Exploder.BombFrom bombFrom;

	public	Vector3		offset = Vector3.up;
	public	float		bombDistance = 10;
	Unit.ProcessHitParams prms;
	
	void Awake () {
		ExploderList = SingletonMonoBehaviour<ExplodersGroup>.Instance.ExploderList;
		ExploderList.Add(gameObject);
		is_bombed = false;
		
		// Casts straight down from offset above the object, against the Ground layer only. m_hit
		// keeps the point and normal for the decal.
		Ray ray_ground = new Ray(transform.position + offset, Vector3.down);
		if(Physics.Raycast(ray_ground, out m_hit, float.PositiveInfinity, LayerEnum.Bit(LayerEnum.ELayer.Ground))){
			m_ground = m_hit.collider;
		}
		
		m_isBarrel = name.ToLower().Contains("barrel");
	}
	
	public void BombDelay(float delay){
		// Each delayed call schedules its own coroutine, but Bomb checks is_bombed again, so only
		// the first one detonates.
		if(!is_bombed) StartCoroutine(DelayBomb(delay));
	}
	
	IEnumerator DelayBomb(float delay){
		yield return new WaitForSeconds(delay);
		Bomb();
	}
	
	public void Bomb(){
		// The flag makes repeated calls, direct or delayed, explode only once.
		if(!is_bombed){
			is_bombed = true;
			
			GameObject bombCenter = Instantiate(Resources.Load("Prefabs/BombCenter")) as GameObject;
			bombCenter.name = "BombCenter";
			bombCenter.transform.position = transform.position;			
			// A short-lived marker named BombCenter is placed at the blast point and removed after
			// half a second.
			Destroy(bombCenter , 0.5f);
	
			if(m_ground != null){
				SingletonMonoBehaviour<EffectsManager>.Instance.SpawnDecal("Decal/GroundGrey", m_ground.gameObject, m_hit.point, m_hit.normal);
			}

			SingletonMonoBehaviour<ExplodersGroup>.Instance.BombCheckAround(transform.position, 0, bombDistance, bombFrom, bombType);			
			float heightOffset = -1;
			float life_span = 3;
			string ef="Kill_Shot_FX/Prefabs/AttackFX/ExplosionFX";
			ef = "Kill_Shot_FX/Prefabs/JMOExplosions/WFXMR_ExplosiveSmokeGround";
			// ToEnemy and ToPlayer use tank effects with the rocket sound. Normal uses the ground
			// smoke at ground level for 10 seconds. DontDestroy keeps the smoke 1 unit lower for 3
			// seconds and plays no sound.
			if(bombType==BombType.ToEnemy){
				ef="Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player";
				SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.RPGExplosion);
			}else if(bombType==BombType.ToPlayer){
				ef="Kill_Shot_FX/Prefabs/FX20150714/TankFX_Attack_Player_Fast";
				SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.RPGExplosion);
			}
			else if(bombType==BombType.Normal){
				SoundManager.PlaySFX(SingletonMonoBehaviour<DHSound>.Instance.Effect_Bomb);
				heightOffset=0;
				life_span =10;
			}
			
			GameObject expl = SingletonMonoBehaviour<ResourcePool>.Instance.Activate(ef);
			if(expl!=null){
				expl.transform.position = transform.position + new Vector3(0 , heightOffset , 0);
				expl.transform.LookAt(Camera.main.transform);
				
				// SimpleMover is added if the pooled effect lacks one, then given the lifespan.
				SimpleMover sm = expl.GetComponent<SimpleMover>();
				if(sm ==null){
					sm =expl.AddComponent<SimpleMover>();
				}
				sm.LifeSpan= life_span;
				sm.Init();
			}

			ExploderList.Remove(gameObject);
			if(bombType!=BombType.DontDestroy){
			Destroy (gameObject , 0);
			}
			if(m_isBarrel) SingletonMonoBehaviour<Main>.Instance.MissionManager.MissionResults.NumShotBarrel++;
			if(m_isBarrel) SingletonMonoBehaviour<Main>.Instance.PlayerData.AddMadelCurrency(MadelDataManager.MadelType.ShootBarrel, 1);
		}
	}

	void OnDestroy(){
		// Removing again after Bomb is harmless, because List.Remove just returns false for a
		// missing item.
		if(gameObject && ExploderList!=null) ExploderList.Remove(gameObject);
	}
	
	
}
