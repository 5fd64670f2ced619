/*
 * Turns a fighter's turret toward the player camera, fires a burst of hits at the player and later
 * turns the turret back to its starting local rotation. ActiveTurret starts the world-space turn.
 * When it finishes, FireBullets applies damage and starts the interval timer, whose callback fires
 * again until the unit's shootCount is reached. DeActiveTurret starts the local-space return turn,
 * after which Update does nothing until the next ActiveTurret. init must be called first, since it
 * binds the timer callback and stores the rest rotation.
 */
using UnityEngine;

namespace UnitSpace
{
	public class FighterTurret : MonoBehaviour {

		private bool m_isActive = false;
		
		private Unit _unit;
		
		private MathUtil.InterpFloat _turretRotateTimer = new MathUtil.InterpFloat();

		/// <summary>
		/// Local rotation captured in init and used as the target of the return turn.
		/// </summary>
		Quaternion _initQuaternion;
		Quaternion _from;
		Quaternion _to;
		
		ManualTimer _shootIntervalTimer = new ManualTimer();
		
		private FTState state;
		enum FTState
		{
			None,
			ToPlayer,
			Foward,
		};
		
		public FighterTurret()
		{}

		public void init (Unit _parent){

			_unit = _parent;
			_shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;

			_initQuaternion = transform.localRotation;
		}
		


		public void ActiveTurret(){
			m_isActive = true;
			TurretRotateToPlayer ();
		}

		public void DeActiveTurret(){
			TurretRotateFoward ();
		}

		// Use this for initialization
		void Start () {
		}
		
		// Update is called once per frame
		void Update () {

			if(m_isActive)
			{
				if(!_turretRotateTimer.IsDone()){
					_turretRotateTimer.Update(Time.deltaTime);

					if(state == FTState.ToPlayer)
						transform.rotation = Quaternion.Lerp(_from, _to, _turretRotateTimer.Get());
					else
					{
						transform.localRotation = Quaternion.Lerp(_from, _to, _turretRotateTimer.Get());
					}
					if(_turretRotateTimer.IsDone()){
						if(state == FTState.ToPlayer)
							FireBullets ();
						else if(state == FTState.Foward)
						{
							m_isActive = false;
						}
					}
				}
				// The shot interval only advances while the turret is active, so it freezes once
				// the return turn ends.
				_shootIntervalTimer.Update(Time.deltaTime);
			}

		}

		void FireBullets()
		{

			_shootIntervalTimer.Start(_unit.prop.nextLoopTime);
			SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary() {
				unit = _unit,
				damage = 10}, _unit.prop.secondDamage);
			_unit.body.ShootEffect();
			transform.rotation = Quaternion.LookRotation(SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.position - transform.position);
		}

		void ShootIntervalFinished()
		{
			_unit.shootCounter ++;
			// With shootCount 3 and the counter at 0 there are three shots: after each interval
			// the counter goes to 1, 2, then 3, where it is reset and firing stops.
			if(_unit.shootCounter >= _unit.shootCount)
			{
				_unit.shootCounter = 0;
				return;
			}
			FireBullets();
		}
		
		void TurretRotateToPlayer(){
			state = FTState.ToPlayer;
			Vector3 vector = SingletonMonoBehaviour<KTPlayerCamera>.Instance.transform.position - transform.position;
			_to = Quaternion.LookRotation(vector);
			
			_from = transform.rotation;
			// Turns at 260 degrees per second; for example, a 130 degree turn takes 0.5 seconds,
			// and a zero angle fires at once.
			float turret_rotate_dur = Quaternion.Angle(_from, _to) / 260;
			if(turret_rotate_dur <= 0)
			{
				FireBullets();
				return;
			}
			_turretRotateTimer.Set(0);
			_turretRotateTimer.InterpTo(1f, turret_rotate_dur);
		}

		void TurretRotateFoward()
		{
			state = FTState.Foward;
			_to = _initQuaternion;
			_from = transform.localRotation;
			float turret_rotate_dur = Quaternion.Angle(_from, _to) / 260;
			
			_turretRotateTimer.Set(0);
			_turretRotateTimer.InterpTo(1f, turret_rotate_dur);
			// A zero-length turn ends at once by snapping to the rest rotation and going inactive.
			if(turret_rotate_dur <= 0)
			{
				m_isActive = false;
				transform.localRotation = _initQuaternion;
				return;
			}
		}
	}
}
