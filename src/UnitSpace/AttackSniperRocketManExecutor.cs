/*
 * Drives an enemy that alternates a rocket launcher and a crouched sniper rifle, using the unit's
 * attackState as a state machine. ChooseNextStateAction starts the animation or timer for the
 * current state. OnAnimationComplete, when the finished animation matches _activeAnimation, picks
 * the next state and calls it again, so most transitions happen at animation ends. A typical cycle
 * runs CrouchIdle, StandUp, ShootRPG, ChangeWeapon, SniperCrouch, Aiming, SniperWating,
 * SniperAiming and back to CrouchIdle, moving to a new fire node once shootCount rockets are
 * fired. OnTick advances all timers and spawns the rocket or applies rifle damage when their short
 * effect delays end.
 */
using UnityEngine;
using System;

namespace UnitSpace{
	public class AttackSniperRocketManExecutor : AttackExecutor {

		#region STRING CONSTSs
		#endregion
		
		#region CONSTANTS


		#endregion
		#region PROPERTIES

		/// <summary>
		/// Interpolates 0 to 1 over the turn time set by RotateToPlayer; OnTick lerps the rotation
		/// with it.
		/// </summary>
		private MathUtil.InterpFloat _rotateTimer = new MathUtil.InterpFloat();
		private Quaternion _to;
		private Quaternion _from;


        public const float kTouchDistance = 0.8f;

        const float kLaserTime = 2f;
        const float kMaxLaserDistance = 70f;

        GameObject _laserDot;
        LineRenderer _laserLine;
        ISightedObject _sightedObject;
		
		/// <summary>
		/// Laser sweep timers: the first runs once per aim, then the second repeats a 1 s narrow
		/// swing.
		/// </summary>
		MathUtil.InterpFloat _laserTimer = new MathUtil.InterpFloat();
		MathUtil.InterpFloat _laserTimer2 = new MathUtil.InterpFloat();

		/// <summary>
		/// 0.2 s delays: from the rocket pose to launching the rocket, and from a rifle pose to
		/// applying damage (0.5 s in the Shoot state).
		/// </summary>
		MathUtil.InterpFloat _shootFXTimerRPG = new MathUtil.InterpFloat();
		MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat();
		
		KTNode tar_KTNode;

        #endregion

		#region METHODS

		/// <summary>
		/// The RPG timer sets StandUp when it finishes; the other re-enters ChooseNextStateAction
		/// in whatever the current state is.
		/// </summary>
		ManualTimer _shootRPGIntervalTimer = new ManualTimer();
		ManualTimer _shootIntervalTimer = new ManualTimer();
		/// <summary>
		/// Started with the sniper wait time; when it finishes, ChooseNextStateAction runs in
		/// SniperAiming and fires the rifle.
		/// </summary>
		ManualTimer _sniperWaitTimer = new ManualTimer();

		public AttackSniperRocketManExecutor (UnitMind mind) : base(mind)
		{	
			// nextLoopTime plus 0.01 s. Used as the wait after a crouch idle before standing up
			// once isFirst is false.
			_shootInterval = mind.unit.prop.nextLoopTime+0.01f;

			_shootRPGIntervalTimer.OnTimerFinished 	= ShootRPGIntervalFinished;
			_shootIntervalTimer.OnTimerFinished 	= ShootIntervalFinished;

			_sniperWaitTimer.OnTimerFinished		= ChooseNextStateAction;

			_laserLine = _mind.unit.body.laserLine;
			_laserDot = _mind.unit.body.laserDot;
		}
		
		public override void OnStart()
		{	
			
			// On restart, None is kept, an interrupted aim resumes at Aiming, and any other state
			// restarts at CrouchDown. A running unit overrides all of these and goes to find a new
			// fire node.
			if (_mind.unit.attackState == AttackExecutor.State.None)
			{
				// Do nothing
			}
			else if (_mind.unit.attackState == AttackExecutor.State.Aiming || _mind.unit.attackState == AttackExecutor.State.SniperWating)
            {
				_mind.unit.attackState = AttackExecutor.State.Aiming;
			}else {
				_mind.unit.attackState = AttackExecutor.State.CrouchDown;
			}
			if(_mind.unit.isRun){
				_mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
			}

			ChooseNextStateAction();
			
		}
		
		public override string GetName(){
			return "AttackSniperRocketManExecutor";
		}
		
		
		protected override void ChooseNextStateAction()
		{
			Unit unit = _mind.unit;
			var state = unit.attackState;
			
			if (state == AttackExecutor.State.None)
			{


				// From None, the unit crouches through a separate CrouchDownExecutor and waits in
				// CrouchDown for the next call.
				CrouchDownExecutor crouchDownEx = new CrouchDownExecutor(_mind,false);
				_mind.AddExecutor(crouchDownEx);


				unit.attackState = AttackExecutor.State.CrouchDown;
			}
			else if (state == AttackExecutor.State.CrouchDown)
			{
				_mind.unit.isCrouch = true;
				// CrouchIdle has no branch here; the idle animation's completion moves to StandUp
				// in OnAnimationComplete.
				_activeAnimation = EAnimation.CrouchIdle;
				_mind.unit.body.PlayAnimation(_activeAnimation, 3f, false);
				unit.attackState = AttackExecutor.State.CrouchIdle;
				// Workaround  - looking at the player while shooting.
				_mind.unit.transform.LookAt(Main.Instance.Player.transform);
			}
			else if (state == AttackExecutor.State.StandUp)
			{
				// Only plays the stand-up animation; its completion chooses ShootRPG or
				// ChangeWeapon.
				_activeAnimation = _mind.unit.body.StartStandUp();
			}
			else if (state == AttackExecutor.State.ShootRPG)
			{
				_mind.unit.transform.LookAt(Main.Instance.Player.transform);

				_activeAnimation = _mind.unit.body.StartShootingRocketPose();
				
				// The rocket itself is spawned in OnTick 0.2 s later, aimed at the player's node
				// at that moment.
				_shootFXTimerRPG.Set(0);
				_shootFXTimerRPG.InterpTo(1, 0.2f);
						
						
			}
			else if (state == AttackExecutor.State.FindNextFireNode)
			{
				// Without a new node, the unit changes weapon in place. With one, weapon and RPG
				// visibility are swapped here, and the RPG warning is shown when the RPG comes
				// out. Either way, the counter is reset and the drone called.
				bool success = _mind.unit.body.FindNextFireNode();
				
				if (!success) 
				{		
					unit.attackState = AttackExecutor.State.ChangeWeapon;
					ChooseNextStateAction();
				}
				else if (_mind.unit.body.RPG.activeSelf) {
					_mind.unit.body.weapon.SetActive(true);
					_mind.unit.body.RPG.SetActive(false);
				}
				else {
					_mind.unit.body.weapon.SetActive(false);
					_mind.unit.body.RPG.SetActive(true);
					EnemyShootWarn.Creat(EnemyShootWarn.WarnType.RPG);
				}
				

				unit.shootCounter = 0;
				_mind.unit.body.CallDrone();

			}
			else if (state == AttackExecutor.State.Shoot)
			{
				// Rifle shot with a 0.5 s effect delay. On animation completion, a 2 s interval
				// reruns this branch while the state stays Shoot.
				_activeAnimation = _mind.unit.body.StartShootingPoseCrouch();
				
				_shootFXTimer.Set(0);
				_shootFXTimer.InterpTo(1, 0.5f);
				
				
			}
			else if (state == AttackExecutor.State.ChangeWeapon)
			{
				_activeAnimation = _mind.unit.body.ChangeWeapon();
				
				// Toggles which weapon is visible. When the change animation ends, the now-active
				// weapon decides the next state: the RPG gives ShootRPG, the rifle gives
				// SniperCrouch.
				if (_mind.unit.body.RPG.activeSelf) {
					_mind.unit.body.weapon.SetActive(true);
					_mind.unit.body.RPG.SetActive(false);
				}else {
					_mind.unit.body.weapon.SetActive(false);
					_mind.unit.body.RPG.SetActive(true);
					EnemyShootWarn.Creat(EnemyShootWarn.WarnType.RPG);
				}
				
			}
			else if(_mind.unit.attackState == AttackExecutor.State.SniperCrouch ){
					_activeAnimation = unit.body.StartCrunchDown();
				
			}else if(_mind.unit.attackState == AttackExecutor.State.Aiming){
				
				// Turns the laser on and sets SniperWating; the aim cycle's completion reruns this
				// method, which starts the timed aim below.
				_activeAnimation = _mind.unit.body.AimCrouchCycle();
				StartLaserAiming();
				_mind.unit.attackState = AttackExecutor.State.SniperWating;
				
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperWating ){
				
				// The sweep length is the wait time capped at kLaserTime: a 5 s wait gives a 2 s
				// sweep, a 1 s wait a 1 s sweep.
				_mind.unit.transform.LookAt(Main.Instance.Player.transform.position);
				
			    _laserTimer.Set(0.0f);
                _laserTimer.InterpTo(1f, Mathf.Min(_mind.unit.prop.sniperAttackWaitTime, kLaserTime));
				
				_sniperWaitTimer.Start(_mind.unit.prop.sniperAttackWaitTime);

				_mind.unit.attackState = AttackExecutor.State.SniperAiming;
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperAiming ){
				
                // The state stays SniperAiming. Damage is applied in OnTick 0.2 s later, and the
                // pose's completion returns to CrouchIdle.
                StopLaserAiming();
				
				_activeAnimation = _mind.unit.body.StartShootingPoseCrouch();
				
				_shootFXTimer.Set(0);
				_shootFXTimer.InterpTo(1, 0.2f);
				
			}
			Debug.Log("medic atk state = " + _mind.unit.attackState);
		}
		
		
		public override void OnTick(float deltaTimeSec)
		{	
			if(!_shootFXTimerRPG.IsDone()){
				_shootFXTimerRPG.Update(deltaTimeSec);
				if(_shootFXTimerRPG.IsDone()){
					
					// Clones the child named Rpg_dan at its world position and rotation, then adds
					// RPGBullet targeting 0.5 above the player's current node. Clearing isFirst
					// makes later crouch idles wait _shootInterval and later stand-ups change
					// weapon.
					GameObject rpg = GameObjectExtensions.FindChildByName(_mind.unit.gameObject,"Rpg_dan");
					
					GameObject bullet = UnityEngine.Object.Instantiate(rpg) as GameObject;
					
					bullet.transform.position = rpg.transform.position;
					
					bullet.transform.eulerAngles = rpg.transform.eulerAngles;

					RPGBullet rpgBullet = bullet.AddComponent<RPGBullet>();

					rpgBullet.Init(Main.Instance.Player.currentNode.transform.TransformPoint(0,0.5f,0));
					
					rpgBullet.setPlayer(Main.Instance.Player.currentNode,_mind.unit);

					_mind.unit.body.isFirst = false;
				}
			}

			if(!_shootFXTimer.IsDone()){
				_shootFXTimer.Update(deltaTimeSec);
				if(_shootFXTimer.IsDone()){
					// Damage uses prop.secondDamage, with only the unit set in the hit summary.
					Main.Instance.Player.TakeDamage(new KTPlayer.HitSummary{unit = _mind.unit},_mind.unit.prop.secondDamage);
					_mind.unit.body.ShootEffect();
				}
			}
			
			
			if(!_rotateTimer.IsDone()) {
				_rotateTimer.Update(deltaTimeSec);
				_mind.unit.transform.rotation = Quaternion.Lerp(_from, _to, _rotateTimer.Get());
				if(_rotateTimer.IsDone()) {
					OnRotateFinish();
				}
			}
			
			_shootRPGIntervalTimer.Update(deltaTimeSec);
			_shootIntervalTimer.Update(deltaTimeSec);
			
			_laserTimer.Update(deltaTimeSec);
			_laserTimer2.Update(deltaTimeSec);

			_sniperWaitTimer.Update(deltaTimeSec);

			
			if (_laserLine != null)
			{
			
				LaserUpdate();
				
			}
			
		}
		
		void ShootRPGIntervalFinished()
		{
			_mind.unit.attackState = AttackExecutor.State.StandUp;
			ChooseNextStateAction();
		}
		
		void ShootIntervalFinished()
		{
			ChooseNextStateAction();
		}
		
		public override void OnPathComplete()
		{
			// Once the path completes, the unit goes straight to the sniper crouch.
			_mind.unit.body.FindNextFireNodeFinish();
			_mind.unit.attackState = AttackExecutor.State.SniperCrouch;
			ChooseNextStateAction();
		}
		
		bool TryShoot()
		{
			_activeAnimation = _mind.unit.body.MedicCrouchIdle();
			return true;
		}

		
		public override void OnAnimationComplete(bool isReverse,EAnimation animName)
		{
			// Completions of animations other than the one this executor last started are ignored.
			if (_activeAnimation != animName) 
			{
				return;
			}
			
			
			if (_mind.unit.attackState == AttackExecutor.State.CrouchIdle)
			{
				_mind.unit.attackState = AttackExecutor.State.StandUp;
				// On the first pass, the unit stands at once and shows the RPG warning;
				// afterwards, it waits _shootInterval before the stand-up call.
				if (_mind.unit.body.isFirst)
				{
					ChooseNextStateAction();
					EnemyShootWarn.Creat(EnemyShootWarn.WarnType.RPG);
				
				}else{
					_shootIntervalTimer.Start(_shootInterval);
				}

			}
			else if (_mind.unit.attackState == AttackExecutor.State.StandUp)
			{

				// isFirst is cleared only when a rocket launches, so each stand-up before the
				// first rocket goes to ShootRPG.
				if (_mind.unit.body.isFirst)
				{
					_mind.unit.attackState = AttackExecutor.State.ShootRPG;
				}
				else
				{
					_mind.unit.attackState = AttackExecutor.State.ChangeWeapon;
				}
                ChooseNextStateAction();
			}
			else if (_mind.unit.attackState == AttackExecutor.State.Shoot)
			{	
				// Repeats the rifle shot after 2 s through ShootIntervalFinished.
				_shootIntervalTimer.Start(2);
			}
			else if (_mind.unit.attackState == AttackExecutor.State.ChangeWeapon)
			{
				
				if (!_mind.unit.body.RPG.activeSelf) {
					_mind.unit.attackState = AttackExecutor.State.SniperCrouch;
				}else{
					_mind.unit.attackState = AttackExecutor.State.ShootRPG;	
				}
				
				ChooseNextStateAction();
				
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperCrouch ){
				_mind.unit.attackState = AttackExecutor.State.Aiming;
				ChooseNextStateAction();
				
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperWating){
				ChooseNextStateAction();
			}else if(_mind.unit.attackState == AttackExecutor.State.SniperAiming){
			
				// After the rifle shot, the unit returns to crouch idle, which restarts the
				// stand-up and rocket part of the cycle.
				_activeAnimation = EAnimation.CrouchIdle;
				_mind.unit.body.PlayAnimation(_activeAnimation, 3f, false);
				_mind.unit.attackState = AttackExecutor.State.CrouchIdle;
                ChooseNextStateAction();
			}else if(_mind.unit.attackState == AttackExecutor.State.ShootRPG){
				// Each finished rocket animation counts one shot. With shootCount 3, the first two
				// completions change weapon; the third resets the counter and looks for a new fire
				// node.
				_mind.unit.shootCounter++;
				if(_mind.unit.shootCounter >= _mind.unit.shootCount){
					_mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
					_mind.unit.shootCounter = 0;
				}else{
					_mind.unit.attackState = AttackExecutor.State.ChangeWeapon;
				}

				ChooseNextStateAction();
			
			}
		}
		
		
		void RotateToPlayer() {
			// Yaw-only turn lasting the angle over anglurSpeed: 60° at 120 per second takes 0.5 s.
			Vector3 delta = KTPlayerCamera.Instance.transform.position - _mind.unit.transform.position;
			delta.y = 0;
			_to = Quaternion.LookRotation(delta);
			_from = _mind.unit.transform.rotation;
			float time = Quaternion.Angle(_from, _to) / _mind.unit.prop.anglurSpeed; 
			_rotateTimer.InterpTo(1, time);
		}
		
		void OnRotateFinish() {
		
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
					// Same wobble as the plain sniper: t follows the first sweep, then the
					// repeating 1 s timer, with a swing scale of 2 during the first sweep and 0.1
					// after.
					float t = _laserTimer.IsDone() ? _laserTimer2.Get(): _laserTimer.Get();
	                if (_laserTimer.IsDone() && _laserTimer2.IsDone())
	                {    
	                    _laserTimer2.Set(0.0f);
	                    _laserTimer2.InterpTo(1f, 1f);
	                }                                              
					
					if(_sightedObject != null){
						end = _sightedObject.SightPoint();
					}


					// The end is set to 0.3 above the player's position, replacing the sight point
					// assigned just before.
					end = Main.Instance.Player.transform.position + new Vector3(0,0.3f,0);

				    Vector3 diff = Vector3.Normalize(end - start);
                    Vector3 sideways = Vector3.Cross(Vector3.up, diff);
                    int wavelength = 1;
                    float offsetScale = Mathf.Sin(t * Mathf.PI * 2.0f * wavelength);
                    float radiusScale = Mathf.Cos(Mathf.PI * (1.0f - t * 0.25f) * wavelength);
                    end += sideways * offsetScale * radiusScale * (_laserTimer.IsDone() ? 0.1f : 2f);

				}else{
					
					hitObject = false;
					
					// Outside aiming, the laser follows the gun horizontally and tilts toward the
					// player vertically, extended 70 units.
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
                    _laserDot.transform.up = -dir;         
                    _laserDot.transform.position = end;
                }
            }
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
			// The target node is cleared even when there is no laser.
			tar_KTNode = null;

			if (null == _laserLine)
			{
				return;
			}
            _laserLine.enabled = false;
            _laserDot.renderer.enabled = false;
        }

		public override void OnCancel(){
			// Turns the laser off before base cancellation so it is not left drawn.
			StopLaserAiming();
			base.OnCancel();
		}
        #endregion
	}
}
