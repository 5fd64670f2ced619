/*
 * Base for unit attack behaviours: a subclass's ChooseNextStateAction moves the unit's shared
 * attackState forward one step at a time. It runs when the executor starts, when the active
 * animation ends, when a child executor finishes, and when either of two timers ends. OnTick must
 * be called for those timers to advance. OnCancel moves the state back one step so that a later
 * start replays the interrupted step, sets the crouch flag from the new state and turns the
 * navmesh agent back on.
 */
using UnityEngine;

namespace UnitSpace
{
    public abstract class AttackExecutor : Executor
    {
        /// <summary>
        /// OnCancel moves back one step by subtracting 1, so the order of these values decides what
        /// counts as the previous step. Idle is 0, Cover 1, CrouchDown 2, Aiming 3, Shoot 4.
        /// </summary>
        public enum State
        {
            Idle,
            /// <summary>
            /// None shares the value 0 with Idle, so any check against Idle also matches None.
            /// </summary>
            None = Idle,
            Cover,
            CrouchDown,
            Aiming,
            Shoot,
            StandUp,
            SniperWating,
            SniperAiming,
            CrouchIdle,
            Stabber,
            TakeHostage,
            AimHostage,
            Health,
            FindNextFireNode,
            ShootRPG,
            ShootBomb,
            ChangeWeapon,
            SniperCrouch,
            HideToSquat,
            SquatToHide,
            HideIdel,
            ShotGunReload,
        }

        protected abstract void ChooseNextStateAction();
        private ManualTimer _aimingTimer = new ManualTimer();
        private ManualTimer _shootIntervalTimer = new ManualTimer();
        /// <summary>
        /// Seconds to wait after each finished Shoot animation before choosing the next step.
        /// Subclasses may change it.
        /// </summary>
        protected float _shootInterval = 1f;
        public AttackExecutor(UnitMind mind) : base(mind)
        {
            _aimingTimer.OnTimerFinished = AimingFinished;
            _shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;
        }

        public override string GetName()
        {
            return "AttackExecutor";
        }
        public override void OnStart()
        {
            // The navmesh agent stays off for the whole attack; OnCancel turns it back on.
            _mind.unit.unitNav.navMeshAgent.enabled = false;
            ChooseNextStateAction();
        }

        public override Color GetColor()
        {
            return ColorUtils.earthyYellow;
        }

        public override void OnCancel()
        {
            // Idle and TakeHostage are left as they are. Aiming goes straight to Cover for units
            // that don't shoot crouched, and to CrouchDown for units that do.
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
                else if (_mind.unit.attackState == AttackExecutor.State.Aiming && _mind.unit.prop.shootType != UnitProp.ShootType.Crouch)
                {
                    _mind.unit.attackState = AttackExecutor.State.Cover;
                }
                else
                {
                    // Example: Shoot (4) becomes Aiming (3). SniperAiming (7) becomes SniperWating
                    // (6), and the check below then turns that into Aiming.
                    _mind.unit.attackState -= 1;
                }

                if (_mind.unit.attackState == AttackExecutor.State.SniperWating)
                {
                    _mind.unit.attackState = AttackExecutor.State.Aiming;
                }
            }

            // The crouch flag comes from the state after the step back, so a unit resumed
            // mid-attack keeps its crouched pose.
            if (_mind.unit.attackState == AttackExecutor.State.CrouchDown || _mind.unit.attackState == AttackExecutor.State.Aiming || _mind.unit.attackState == AttackExecutor.State.Shoot || _mind.unit.attackState == AttackExecutor.State.SniperAiming || _mind.unit.attackState == AttackExecutor.State.SniperWating || _mind.unit.attackState == AttackExecutor.State.CrouchIdle)
            {
                _mind.unit.isCrouch = true;
            }
            else
            {
                _mind.unit.isCrouch = false;
            }

            if (_mind.unit.unitNav.navMeshAgent != null)
            {
                _mind.unit.unitNav.navMeshAgent.enabled = true;
            }

            Debug.Log("OnCancel atk state = " + _mind.unit.attackState);
        }

        public override void OnTick(float deltaTimeSec)
        {
            _aimingTimer.Update(deltaTimeSec);
            _shootIntervalTimer.Update(deltaTimeSec);
        }

        public override void OnAnimationComplete(bool isReverse, EAnimation animName)
        {
            // Completions of any animation other than the one this executor started are ignored.
            if (_activeAnimation != animName)
                return;

            // In Shoot, each finished shot adds to shootCounter and waits _shootInterval before
            // ShootIntervalFinished picks the next step. Gun put-up animations end without a next
            // step.
            if (_mind.unit.attackState == State.Shoot)
            {
                _mind.unit.shootCounter++;
                _shootIntervalTimer.Start(_shootInterval);
            }
            else if (animName == EAnimation.PutUpGunCrouch || animName == EAnimation.PutUpGunStand)
            {
            }
            else if (animName == EAnimation.CivilianIdleStand)
            {
                // The civilian idle animation is replayed, so the state stays where it is.
                _mind.unit.body.PlayAnimation(EAnimation.CivilianIdleStand, 1f, false);
            }
            else
            {
                ChooseNextStateAction();
            }
        }

        public override void OnChildFinished(ExecutorResult result)
        {
            this.ChooseNextStateAction();
        }

        void ShootIntervalFinished()
        {
            ChooseNextStateAction();
        }

        void AimingFinished()
        {
            // Turns the body to face the player before moving past the aiming step.
            _mind.unit.body.TurnBodyToPlayer();
            ChooseNextStateAction();
        }

        protected void AimingToPlayer()
        {
            // AimingFinished runs after a fixed 2-second aim.
            _aimingTimer.Start(2f);
        }


    }
}
