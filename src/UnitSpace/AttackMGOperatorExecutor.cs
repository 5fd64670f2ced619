/*
 * Runs a unit that operates a mounted machine gun. From Idle it turns toward its navigation node's
 * facing, then raycasts forward to find the gun, then passes through Cover and CrouchDown into
 * Aiming. It then loops the attack-cycle animation in Shoot, firing the gun once per loop. With no
 * target unit, each loop damages the player and turns the unit and the gun toward the player. With
 * a target unit, one projectile hit lands on the target 2 s after firing starts. OnTick must run
 * for the turn and the shot timer to progress.
 */
using UnityEngine;
using Weapon;

namespace UnitSpace
{
    public class AttackMGOperatorExecutor : AttackExecutor
    {
        const float kAttackDistance = 75;
        /// <summary>
        /// Start and end rotations; OnTick interpolates between them while _rotateTimer runs.
        /// </summary>
        Quaternion _from;
        Quaternion _to;
        const float kAttackTime = 2f;
        private MachineGun _mg;
        private ManualTimer _shootTimer = new ManualTimer();
        private ManualTimer _rotateTimer = new ManualTimer();
        /// <summary>
        /// Weapon config fetched once at construction and passed along with the hit on a target
        /// unit.
        /// </summary>
        private RangedWeaponConfig _rwc;
        public AttackMGOperatorExecutor(UnitMind mind) : base(mind)
        {
            _shootTimer.OnTimerFinished = OnShootTimeFinish;
            _rotateTimer.OnTimerFinished = OnRotateTimeFinish;
            _rwc = SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfig("QuinnOsprey");
        }

        public override void OnStart()
        {
            // A resumed attack skips the turn step, so the gun is looked up straight away.
            if (_mind.unit.attackState != AttackExecutor.State.Idle)
            {
                FindMG();
            }
            ChooseNextStateAction();
        }

        public override string GetName()
        {
            return "AttackMGOperatorExecutor";
        }
        protected override void ChooseNextStateAction()
        {
            if (_mind.unit.attackState == AttackExecutor.State.Idle)
            {
                _mind.unit.attackState = AttackExecutor.State.Cover;
                _from = _mind.unit.transform.rotation;
                _to = _mind.unit.unitNav.currentNode.transform.rotation;
                // Turn time is angle divided by angular speed. Example: 90° with anglurSpeed 45
                // gives a 2 s turn.
                float rotTime = Mathf.Abs(Quaternion.Angle(_from, _to)) / _mind.unit.prop.anglurSpeed;
                _rotateTimer.Start(rotTime);
            }
            else if (_mind.unit.attackState == AttackExecutor.State.Cover)
            {
                // Cover moves straight on to CrouchDown with no animation of its own.
                _mind.unit.attackState = AttackExecutor.State.CrouchDown;
                ChooseNextStateAction();
            }
            else if (_mind.unit.attackState == AttackExecutor.State.CrouchDown)
            {
                _mind.unit.attackState = AttackExecutor.State.Aiming;
                // The raycast may find no gun, so every gun call is guarded.
                if (_mg != null)
                {
                    _mg.PreShoot();
                }
                _activeAnimation = _mind.unit.body.MGPreAttack();
            }
            else if (_mind.unit.attackState == AttackExecutor.State.Aiming)
            {
                _activeAnimation = _mind.unit.body.MGAttackCycle();
                if (_mg != null)
                {
                    _mg.Shoot();
                    CheckHitPlayer();
                }
                // The shot timer is started only once, on entering Shoot. Later loops in Shoot do
                // not restart it, so the target hit in OnShootTimeFinish lands once, kAttackTime (2 s)
                // after firing starts.
                _shootTimer.Start(kAttackTime);
                _mind.unit.attackState = AttackExecutor.State.Shoot;
            }
            else if (_mind.unit.attackState == AttackExecutor.State.Shoot)
            {
                if (_mg != null)
                {
                    _mg.Shoot();
                    CheckHitPlayer();
                }
                // Each finished cycle animation calls back here through OnAnimationComplete, so
                // the gun fires once per loop until the executor is cancelled.
                _activeAnimation = _mind.unit.body.MGAttackCycle();
            }
        }

        /// <summary>
        /// Callers run this only after checking that _mg is not null, because it turns the gun. The
        /// player is damaged only when the unit has no target unit.
        /// </summary>
        public void CheckHitPlayer()
        {
            if (_mind.unit.targetUnit == null)
            {
                SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary { unit = _mind.unit }, 0);
                _mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform.position);
                _mg.gameObject.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform.position);
            }
        }

        public override void OnAnimationComplete(bool isReverse, EAnimation animName)
        {
            // Unlike the base, any completion of the active animation moves on to the next step,
            // including in Shoot.
            if (_activeAnimation != animName)
                return;
            ChooseNextStateAction();
        }

        public override void OnTick(float deltaTimeSec)
        {
            _rotateTimer.Update(deltaTimeSec);
            if (_rotateTimer.IsTimer)
            {
                // Progress runs from 0 to 1 over the turn time, so the unit ends up exactly facing
                // _to.
                _mind.unit.transform.rotation = Quaternion.Lerp(_from, _to, _rotateTimer.GetProgress());
            }
            _shootTimer.Update(deltaTimeSec);
        }

        void OnRotateTimeFinish()
        {
            // The gun is looked up only after the turn, because the ray uses the unit's forward
            // direction.
            FindMG();
            ChooseNextStateAction();
        }
        private void FindMG()
        {

            RaycastHit hitInfo;
            Ray ray = new Ray(_mind.unit.body.bipTransform.position, _mind.unit.transform.forward);
            // Takes the MachineGun on the first Obstacle-layer hit. If that object has none, _mg
            // becomes null.
            if (Physics.Raycast(ray, out hitInfo, float.MaxValue, LayerEnum.Bit(LayerEnum.ELayer.Obstacle)))
            {
                _mg = hitInfo.collider.GetComponent<MachineGun>();
            }
        }

        public override void OnCancel()
        {
            // Same step back as the base, but without the Aiming-to-Cover case. The crouch flag is
            // always cleared here.
            if (_mind.unit.attackState != AttackExecutor.State.Idle && _mind.unit.attackState != AttackExecutor.State.TakeHostage)
            {
                if (_mind.unit.attackState == AttackExecutor.State.SniperWating)
                {
                    _mind.unit.attackState = AttackExecutor.State.Aiming;
                }
                else if (_mind.unit.attackState == AttackExecutor.State.CrouchIdle)
                {
                    _mind.unit.attackState = AttackExecutor.State.CrouchDown;
                }
                else
                {
                    _mind.unit.attackState -= 1;
                }
            }
            _mind.unit.isCrouch = false;
            _mind.unit.unitNav.navMeshAgent.enabled = true;
            if (_mg != null)
            {
                // Stops the gun firing when the attack is cancelled.
                _mg.StopShoot();
            }
        }

        private void OnShootTimeFinish()
        {
            if (_mind.unit.targetUnit != null)
            {
                Vector3 from = _mind.unit.body.bipTransform.position;
                Vector3 shootForward = _mind.unit.targetUnit.body.bipTransform.position - from;
                Projectile.SimulationResults[] simulationResults;
                // Simulates a shot from the unit's body straight at the target's body and delivers
                // the first result as the hit.
                Projectile.Simulate(ProjectileData.DefaultData, from, shootForward, out simulationResults);
                Unit.ProcessHitCollection hitCollection = new Unit.ProcessHitCollection();
                _mind.unit.targetUnit.NotifyHit(simulationResults[0], float.MaxValue, _rwc, hitCollection);
            }

        }
    }
}
