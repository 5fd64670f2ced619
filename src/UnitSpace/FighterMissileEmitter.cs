/*
 * Fires timed salvos of missiles at the player's node from a unit's MissileEmitter child.
 * ActiveEmitter sets the salvo count, a random side mode and a 3 second start delay. Update then
 * chains three timers, each starting the next when it ends: the delay, a 1 second prepare, and a 1
 * second aim that first records the player's node as the target. When aiming ends, FireMissile
 * launches the salvo and then either restarts preparation with 1.8 seconds or deactivates once the
 * count is reached. init must set the unit before Start runs, because Start looks up the emitter
 * child on it.
 */
using UnityEngine;

namespace UnitSpace {
	public class FighterMissileEmitter : MonoBehaviour {

		private GameObject m_missilesEmitter;
		private Unit unit;

		private bool m_isActive = false;
		private int m_missileTimes = 0;
		private int m_missileTimesCounter = 0;
		/// <summary>
		/// Left fires from emitter child 0, Right from child 1, Both from each of them.
		/// </summary>
		private MissileMode m_mode = MissileMode.Left;
		private KTNode m_shootNode;
		/// <summary>
		/// Captured when preparation ends, so missiles fly to where the player's node was one
		/// second before launch.
		/// </summary>
		private Vector3 m_aimPoint = Vector3.zero;

		private MathUtil.InterpFloat _delayMissileTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _missilePrepareTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _aimTimer = new MathUtil.InterpFloat();

		enum MissileMode
		{
			Left,
			Right,
			Both,
		};

		public FighterMissileEmitter(){}

		public void init(Unit _unit)
		{
			unit = _unit;
		}

		// Use this for initialization
		void Start () {

			m_missilesEmitter = unit.gameObject.FindChildByName("MissileEmitter");
			if(m_missilesEmitter == null)
			{
				Debug.Log ("check your missile emitter");
			}
		}
		
		// Update is called once per frame
		void Update () {

			if (m_isActive) {			
				if(!_delayMissileTimer.IsDone())
				{
					_delayMissileTimer.Update(Time.deltaTime);
					if(_delayMissileTimer.IsDone())
					{
						_missilePrepareTimer.Set(0);
						_missilePrepareTimer.InterpTo (1f, 1f);
					}
				}

				if(!_missilePrepareTimer.IsDone())
				{
					_missilePrepareTimer.Update(Time.deltaTime);
					if(_missilePrepareTimer.IsDone())
					{
						_aimTimer.Set(0);
						_aimTimer.InterpTo (1f, 1f);
						m_shootNode = SingletonMonoBehaviour<Main>.Instance.Player.currentNode;
						m_aimPoint = m_shootNode.transform.position;	
					}
				}

				if(!_aimTimer.IsDone())
				{
					_aimTimer.Update(Time.deltaTime);
					if(_aimTimer.IsDone())
					{
						FireMissile();
					}
				}
			}
		}

		void FireMissile()
		{
			// Counts salvos, not missiles: a Both salvo still counts once.
			m_missileTimesCounter ++;
			if(m_mode == MissileMode.Left || m_mode == MissileMode.Both)
			{
				Transform missileTransform = m_missilesEmitter.transform.GetChild(0);		
				GameObject missileObj = (GameObject)Object.Instantiate(Resources.Load("Units/Vehicle/Missile"));
				missileObj.transform.position = missileTransform.transform.position;
				missileObj.transform.eulerAngles = missileTransform.transform.eulerAngles;

				Vector3 vec =  m_aimPoint - missileObj.transform.position;
				Vector3 vec2 = new Vector3(vec.x, 0f, vec.z);
				// Moves the target 0.4 units past the aim point, along the horizontal direction
				// from the launch point to the aim.
				Vector3 target = m_aimPoint+ vec2.normalized * 0.4f;						
				RPGBullet ammo = missileObj.AddComponent<RPGBullet>();
				ammo.Init(target);
				ammo.moveSpeed = 12;
				ammo.setPlayer(m_shootNode, unit);				
			}
			if(m_mode == MissileMode.Right || m_mode == MissileMode.Both)
			{
				Transform missileTransform = m_missilesEmitter.transform.GetChild(1);
				GameObject missileObj = (GameObject)Object.Instantiate(Resources.Load("Units/Vehicle/Missile"));
				missileObj.transform.position = missileTransform.transform.position;
				missileObj.transform.eulerAngles = missileTransform.transform.eulerAngles;

				Vector3 vec =  m_aimPoint - missileObj.transform.position;
				Vector3 vec2 = new Vector3(vec.x, 0f, vec.z);
				Vector3 target = m_aimPoint + vec2.normalized * 0.4f;				
				RPGBullet ammo = missileObj.AddComponent<RPGBullet>();
				ammo.Init(target);
				ammo.moveSpeed = 12;
				ammo.setPlayer(m_shootNode, unit);					
			}

			// The check comes after firing, so a count of zero or less still fires one salvo.
			if(m_missileTimesCounter>=m_missileTimes)
			{
				DeactiveEmitter();
				return;
			}

			_missilePrepareTimer.Set(0);
			_missilePrepareTimer.InterpTo (1f, 1.8f);
		}

		public void ActiveEmitter(int num){
			m_isActive = true;
			m_missileTimes = num;

			_delayMissileTimer.Set (0);
			_delayMissileTimer.InterpTo (1f, 3);
			// Random.Range with int arguments returns 0, 1 or 2, which map to Left, Right and
			// Both.
			m_mode = (MissileMode)(Mathf.CeilToInt(Random.Range(0, 3)));
			m_missileTimesCounter = 0;
		}

		public void DeactiveEmitter(){
			// Only clears the flag; the timers keep their state but stop advancing.
			m_isActive = false;
		}
	}

}
