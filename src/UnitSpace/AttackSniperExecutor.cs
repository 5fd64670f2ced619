/*
 * Runs a sniper enemy's attack as a state machine kept in the unit's attackState: it takes cover,
 * optionally crouches, raises the rifle, shows a wobbling laser at the player for a wait period,
 * then fires and either aims again or moves to another fire node. ChooseNextStateAction advances
 * one state per call. It is re-entered from timer callbacks, from the OnTick countdown, from
 * OnPathComplete and by its own recursion. OnTick drives every timer and interpolator, so nothing
 * progresses unless it is called each frame. The laser line and dot come from the unit's body, and
 * all laser drawing is skipped when the line is null.
 */
using UnityEngine;
using System;
using UnitSpace;

namespace UnitSpace{
	public class AttackSniperExecutor : AttackExecutor {


		
		/// <summary>
		/// Started with the sniper wait time when the timed aim begins; its finish callback
		/// re-enters ChooseNextStateAction while the state is SniperAiming, which fires the shot.
		/// </summary>
		private ManualTimer _sniperWaitTimer = new ManualTimer();
		/// <summary>
		/// One-second rest started in the Health state; its finish callback SniperTimeFinish sets
		/// Idle.
		/// </summary>
		private ManualTimer _sniperTimer = new ManualTimer();	

		const float kMaxLaserDistance = 70f;
		const float kLaserTime = 2f;

		private GameObject _laserDot;
		private LineRenderer _laserLine;
		private ISightedObject _sightedObject;

		/// <summary>
		/// Runs 0 to 1 over the turn duration set by RotateToPlayer; OnTick lerps the unit's
		/// rotation from _from to _to by its value.
		/// </summary>
		private MathUtil.InterpFloat _rotateTimer = new MathUtil.InterpFloat();
		private Quaternion _to;
		private Quaternion _from;

		/// <summary>
		/// Drives the first laser sweep from 0 to 1. While it runs, the laser end swings wide; once
		/// it finishes, _laserTimer2 takes over with a narrow swing.
		/// </summary>
		private MathUtil.InterpFloat _laserTimer = new MathUtil.InterpFloat();
		private MathUtil.InterpFloat _laserTimer2 = new MathUtil.InterpFloat();
		/// <summary>
		/// 0.2 s delay between the shooting pose and the visible shot effect.
		/// </summary>
		private MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat();

		/// <summary>
		/// Seconds left before nextShoot runs, counted down in OnTick; 0 or less means no shot is
		/// pending.
		/// </summary>
		private float waitTime;

		/// <summary>
		/// Player node recorded when the timed aim starts; the shot only damages if the player is
		/// still on it, and the laser points at it. Cleared by StopLaserAiming.
		/// </summary>
		private KTNode tar_KTNode;




		public AttackSniperExecutor (UnitMind mind) : base(mind)
		{
			_laserLine = _mind.unit.body.laserLine;
			_laserDot = _mind.unit.body.laserDot;
			_sniperWaitTimer.OnTimerFinished = ChooseNextStateAction;
			_sniperTimer.OnTimerFinished = SniperTimeFinish;

		}

		public override void OnStart()
		{
			
			// A running unit skips cover and aiming and goes straight to picking a new fire node.
			if (_mind.unit.isRun)
			{	
				_mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
			}
			
			ChooseNextStateAction();
		}

		public override string GetName(){
			return "AttackSniperExecutor";
		}

		public override void OnTick(float deltaTimeSec)
		{
			base.OnTick (deltaTimeSec);
			_sniperWaitTimer.Update(deltaTimeSec);
			_sniperTimer.Update(deltaTimeSec);



			_laserTimer.Update(deltaTimeSec);
			_laserTimer2.Update(deltaTimeSec);
			
			if (_laserLine != null)
			{
			
				LaserUpdate();
				
			}
				

			if(!_shootFXTimer.IsDone()){
				_shootFXTimer.Update(deltaTimeSec);
				if(_shootFXTimer.IsDone()){
					// The +0.01 keeps waitTime above zero when nextLoopTime is 0, so the countdown
					// below still calls nextShoot. It is reduced by this same tick's delta:
					// nextLoopTime 0.5 gives 0.51 minus deltaTimeSec.
					waitTime = _mind.unit.prop.nextLoopTime+0.01f;

					_mind.unit.body.ShootEffect();

					StopLaserAiming();
				}
			}

			if(!_rotateTimer.IsDone()) {
				_rotateTimer.Update(deltaTimeSec);
				_mind.unit.transform.rotation = Quaternion.Lerp(_from, _to, _rotateTimer.Get());
				if(_rotateTimer.IsDone()) {
					OnRotateFinish();
				}
			}

			if(waitTime>0){
				waitTime -= deltaTimeSec;
				if(waitTime<=0){
					nextShoot();
				}
			}
		}

		public override void OnCancel(){
			// Turns the laser off before base cancellation so it is not left drawn.
			StopLaserAiming();
			base.OnCancel();
		}

		protected override void ChooseNextStateAction()
		{
			
			// None and Cover recurse, so a standing shooter reaches Aiming in one call. A
			// crouching shooter instead hands over to a CrouchDownExecutor and waits in CrouchDown
			// for the next call.
			if(_mind.unit.attackState==AttackExecutor.State.None){
				_mind.unit.attackState = AttackExecutor.State.Cover;
				ChooseNextStateAction();
			}else if (_mind.unit.attackState == AttackExecutor.State.Cover)
			{

				if(_mind.unit.prop.shootType==UnitProp.ShootType.Stand){
					Debug.Log("stand aim");
					_mind.unit.attackState = AttackExecutor.State.Aiming;
					_mind.unit.transform.LookAt(Main.Instance.Player.transform.position); 
					ChooseNextStateAction();
				}else if(_mind.unit.prop.shootType==UnitProp.ShootType.Crouch){
					Executor ex = new CrouchDownExecutor(_mind, true);
					_mind.AddExecutor(ex);
					_mind.unit.attackState = AttackExecutor.State.CrouchDown;
				}

			}else if (_mind.unit.attackState == AttackExecutor.State.CrouchDown)
			{
				// Aiming is set at the end of this branch, but that branch only runs on the next
				// call.
				_mind.unit.isCrouch = true;
				AimingToPlayer();
				_activeAnimation = _mind.unit.prop.shootType==UnitProp.ShootType.Crouch?_mind.unit.body.PutUpGunCrouch():_mind.unit.body.PutUpGunStand();
				_mind.unit.attackState = AttackExecutor.State.Aiming;
			}else if(_mind.unit.attackState == AttackExecutor.State.Aiming){
			
				// Turns the laser on and parks in SniperWating; the timed aim only begins on the
				// following call.
				_activeAnimation = _mind.unit.prop.shootType==UnitProp.ShootType.Crouch?_mind.unit.body.AimCrouchCycle():_mind.unit.body.AimStandCycle();
				StartLaserAiming();
				_mind.unit.attackState = AttackExecutor.State.SniperWating;
				
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperWating ){
				
				// The sweep lasts the wait time capped at kLaserTime: a 3 s wait gives a 2 s
				// sweep, a 1.5 s wait a 1.5 s sweep.
				tar_KTNode = Main.Instance.Player.currentNode;
			    _laserTimer.Set(0.0f);
                _laserTimer.InterpTo(1f, Mathf.Min(_mind.unit.prop.sniperAttackWaitTime, kLaserTime));
				_sniperWaitTimer.Start(_mind.unit.prop.sniperAttackWaitTime);
				_mind.unit.attackState = AttackExecutor.State.SniperAiming;
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperAiming ){
				
				// The hit of 50 lands only if the player has not left the node recorded when the
				// aim started, so moving during the wait avoids it.
				if(Main.Instance.Player.currentNode==tar_KTNode){
					Main.Instance.Player.TakeDamage( new KTPlayer.HitSummary{ damage = 50, unit = _mind.unit, type = KTPlayer.DamagedType.Sniped} ,0);
				}				

				StopLaserAiming();
				
				_activeAnimation = _mind.unit.prop.shootType==UnitProp.ShootType.Crouch?_mind.unit.body.StartShootingPoseCrouch() :_mind.unit.body.StartShootingPose();

				// The shot effect and the scheduling of the next loop happen 0.2 s later in
				// OnTick.
				_shootFXTimer.Set(0);
				_shootFXTimer.InterpTo(1, 0.2f);
				
				_mind.unit.attackState = AttackExecutor.State.Shoot;
			}else if (_mind.unit.attackState == AttackExecutor.State.Shoot)
			{
				_mind.unit.attackState = AttackExecutor.State.Idle;

				if(_mind.unit.body.isFirst)
				{
					_mind.unit.body.CallDrone();
					_mind.unit.body.isFirst = false;
				}

			}else if(_mind.unit.attackState == AttackExecutor.State.FindNextFireNode){
				// If no new node is found, the unit falls back to Cover and restarts the aim
				// cycle. Either way, the shot counter is reset and the drone called.
				bool success = _mind.unit.body.FindNextFireNode();
				if (!success)
				{		
					_mind.unit.attackState = AttackExecutor.State.Cover;
				    ChooseNextStateAction();
				}
				
				_mind.unit.shootCounter = 0;
				_mind.unit.body.CallDrone();

			}else if(_mind.unit.attackState == AttackExecutor.State.Health ){
				_mind.unit.body.Idle();

				_mind.unit.transform.LookAt(Main.Instance.Player.transform.position);

				_sniperTimer.Start(1f);
			}


		}

		/// <summary>
		/// Chooses between aiming again and relocating by comparing shootCounter with shootCount,
		/// then advances immediately.
		/// </summary>
		void nextShoot(){
			if (_mind.unit.shootCounter < _mind.unit.shootCount)
			{
				_mind.unit.attackState = AttackExecutor.State.Aiming;
			}else{
				_mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
			}
			ChooseNextStateAction();
		}
		
		/// <summary>
		/// When a path completes, the unit faces the player, resets the counter and rests in Health
		/// for one second via _sniperTimer.
		/// </summary>
		public override void OnPathComplete()
		{
			_mind.unit.transform.LookAt(Main.Instance.Player.transform.position);
			_mind.unit.body.FindNextFireNodeFinish();
			_mind.unit.shootCounter = 0;
			_mind.unit.attackState = AttackExecutor.State.Health;
			ChooseNextStateAction();
			
		}


		/// <summary>
		/// Idle matches no branch in ChooseNextStateAction, so this call leaves the unit idle.
		/// </summary>
		void SniperTimeFinish(){
			_mind.unit.attackState = AttackExecutor.State.Idle;
			ChooseNextStateAction();

		}


		void StartLaserAiming()
        {
			if (null == _laserLine)
			{
				return;
			}
            _sightedObject = KTPlayerCamera.Instance;
            _laserLine.enabled = true;
            _laserDot.renderer.enabled = true;
        }
        
        void StopLaserAiming()
        {
			// The target node is cleared even without a laser, so the next timed aim records a
			// fresh node.
			tar_KTNode = null;
			if (null == _laserLine)
			{
				return;
			}
            _laserLine.enabled = false;
            _laserDot.renderer.enabled = false;
        }
		
		void LaserUpdate()
        {
			
            if (_laserLine.enabled)
            {
                Vector3 start = _laserLine.gameObject.transform.position;
				Vector3 end = new Vector3();
                Vector3 dir = _laserLine.gameObject.transform.forward;
                bool hitObject = false;

				if (_mind.unit.attackState == AttackExecutor.State.SniperAiming || _mind.unit.attackState == AttackExecutor.State.Shoot)
				{
					Debug.Log("**********");
					// t comes from the first sweep while it runs, then from _laserTimer2, which
					// restarts over 1 s each time both are done, so the narrow swing repeats every
					// second.
					float t = _laserTimer.IsDone() ? _laserTimer2.Get(): _laserTimer.Get();
	                if (_laserTimer.IsDone() && _laserTimer2.IsDone())
	                {    
	                    _laserTimer2.Set(0.0f);
	                    _laserTimer2.InterpTo(1f, 1f);
	                }                                              
					
					if(_sightedObject != null){
						end = _sightedObject.SightPoint();
					}	
					// A recorded target node overrides the camera sight point, aiming 0.3 above
					// the node's position.
					if(tar_KTNode != null){
						end = tar_KTNode.transform.position + new Vector3(0,0.3f,0);
					}
					
				    Vector3 diff = Vector3.Normalize(end - start);
                    // sideways is horizontal and perpendicular to the laser. Offset =
                    // sin(2πt)·cos(π(1−t/4))·scale; at t = 0.25 this is 1 × cos(0.9375π) ≈ −0.98,
                    // giving −1.96 during the first sweep and about −0.1 afterwards. At t = 0 and
                    // t = 1 it is 0.
                    Vector3 sideways = Vector3.Cross(Vector3.up, diff);
                    int wavelength = 1;
                    float offsetScale = Mathf.Sin(t * Mathf.PI * 2.0f * wavelength);
                    float radiusScale = Mathf.Cos(Mathf.PI * (1.0f - t * 0.25f) * wavelength);
                    end += sideways * offsetScale * radiusScale * (_laserTimer.IsDone() ? 0.1f : 2f);

				}else{
					
					hitObject = false;
					
					// Outside the aiming states, the laser follows the gun. The horizontal
					// direction comes from the weapon-to-muzzle vector and the vertical component
					// from the muzzle-to-player vector, renormalized and extended 70 units.
					var dir1 = (_mind.unit.body.muzzleSlot.position - _mind.unit.body.weapon.transform.position).normalized;
					
					var dir2 = (Main.Instance.Player.transform.position - _mind.unit.body.muzzleSlot.position).normalized;
					
					var aimDir = new Vector3( dir1.x ,dir2.y ,dir1.z ).normalized;

					end =  start + aimDir  * kMaxLaserDistance ;
				}

				
				
                _laserLine.SetPosition(0, start);
                _laserLine.SetPosition(1, end);
                if (hitObject)
                {
                    _laserDot.renderer.enabled = false;
                }
                else
                {
                    _laserDot.renderer.enabled = true;
                    // The dot sits at the laser end, with its up axis facing back against the
                    // line's forward.
                    _laserDot.transform.up = -dir;         
                    _laserDot.transform.position = end;
                }
            }
		}

		void RotateToPlayer() {
			// The turn is yaw only, and its duration is the angle over anglurSpeed: 90° at 180 per
			// second takes 0.5 s.
			Vector3 delta = KTPlayerCamera.Instance.transform.position - _mind.unit.transform.position;
			delta.y = 0;
			_to = Quaternion.LookRotation(delta);
			_from = _mind.unit.transform.rotation;
			float time = Quaternion.Angle(_from, _to) / _mind.unit.prop.anglurSpeed; 
			_rotateTimer.InterpTo(1, time);
		}

		void OnRotateFinish() {
			ChooseNextStateAction();
		}



	}
}
