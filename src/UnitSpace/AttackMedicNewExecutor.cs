/*
 * Runs a medic that alternates between firing at the player and healing allies. Idle passes
 * through Cover (a crouch child executor) and CrouchDown into CrouchIdle. The first finished
 * crouch-idle goes to Shoot; later ones go to Health, then StandUp, then Shoot. While in Shoot,
 * waitTime counts down nextLoopTime and then calls nextHealth. nextHealth restarts the cycle from
 * Idle or, once shootCount heals are done, moves to FindNextFireNode, which moves the unit and
 * calls a drone. Damage lands when a 0.1 s effect interpolation started by each shot completes.
 */
using UnityEngine;

namespace UnitSpace
{
    public class AttackMedicNewExecutor : AttackExecutor
    {
        public const float kTouchDistance = 0.8f;
        private float waitTime = 0;
        private Vector3 _to;
        bool isfirst = true;
        private MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat();
        /// <summary>
        /// A separate timer from the base class's. This OnTick advances only this one and does not
        /// call the base.
        /// </summary>
        private ManualTimer _shootIntervalTimer = new ManualTimer();
        public AttackMedicNewExecutor(UnitMind mind) : base(mind)
        {
            // In Shoot, each finished animation waits 1.5 s before firing again.
            _shootInterval = 1.5f;
            _shootIntervalTimer.OnTimerFinished = ShootIntervalFinished;
        }

        #region implemented abstract members of AttackExecutor
        public override void OnStart()
        {
            Debug.Log("**********************************************************" + _mind.unit.attackState);
            if (_mind.unit.attackState == AttackExecutor.State.Aiming)
            {
                // A Shoot step rolled back to Aiming by the base OnCancel resumes shooting and
                // schedules the next nextHealth.
                waitTime = _mind.unit.prop.nextLoopTime + 0.01f;
            }
            else if (_mind.unit.isRun)
            {
                _mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
            }
            else
            {
                _mind.unit.attackState = AttackExecutor.State.Idle;
            }
            ChooseNextStateAction();
        }

        public override string GetName()
        {
            return "AttackMedicNewExecutor";
        }

        protected override void ChooseNextStateAction()
        {
            Unit unit = _mind.unit;
            AttackExecutor.State state = unit.attackState;

            // The unit turns to face the player on every state change.
            _mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform);

            if (state == AttackExecutor.State.Idle)
            {
                _mind.unit.attackState = AttackExecutor.State.Cover;
                ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Cover)
            {
                _mind.unit.unitNav.navMeshAgent.enabled = false;
                CrouchDownExecutor c = new CrouchDownExecutor(_mind, false);
                _mind.AddExecutor(c);
                // The child's finish moves CrouchDown on to CrouchIdle.
                unit.attackState = AttackExecutor.State.CrouchDown;
            }
            else if (state == AttackExecutor.State.CrouchDown)
            {
                _mind.unit.isCrouch = true;
                _activeAnimation = unit.body.CrouchIdle();
                unit.attackState = AttackExecutor.State.CrouchIdle;
            }
            else if (state == AttackExecutor.State.CrouchIdle)
            {
                _activeAnimation = unit.body.CrouchIdle();
            }
            else if (state == AttackExecutor.State.Aiming)
            {
                unit.attackState = AttackExecutor.State.Shoot;
                ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Shoot)
            {
                _mind.unit.transform.LookAt(SingletonMonoBehaviour<Main>.Instance.Player.transform);
                _mind.unit.body.StartShootingPose();
                // The effect interpolation runs 0 to 1 over 0.1 s. When it completes, OnTick
                // applies one hit to the player.
                _shootFXTimer.Set(0f);
                _shootFXTimer.InterpTo(1f, 0.1f);
            }
            else if (state == AttackExecutor.State.Health)
            {
                _activeAnimation = _mind.unit.body.CrouchIdle();
                // Each heal counts toward shootCount.
                toHealth();
                _mind.unit.shootCounter++;
            }
            else if (state == AttackExecutor.State.StandUp)
            {
                _activeAnimation = _mind.unit.body.StartStandUp();
            }
            else if (state == AttackExecutor.State.FindNextFireNode)
            {
                // Whether or not a node is found, the counter resets and the drone is called. If
                // none is found, the crouch cycle restarts from Idle.
                bool found = _mind.unit.body.FindNextFireNode();
                if (found == false)
                {
                    _mind.unit.attackState = AttackExecutor.State.Idle;
                    ChooseNextStateAction();
                }
                _mind.unit.shootCounter = 0;
                _mind.unit.body.CallDrone();
            }
            Debug.Log("medic atk state = " + _mind.unit.attackState);
        }

        public override void OnTick(float deltaTimeSec)
        {
            // Example: nextLoopTime 3 calls nextHealth 3.01 s after Shoot begins. The added 0.01
            // keeps waitTime above zero when nextLoopTime is 0, because the countdown runs only
            // while waitTime > 0.
            if (waitTime > 0)
            {
                waitTime -= deltaTimeSec;
                if (waitTime <= 0)
                {
                    nextHealth();
                }
            }
            if (_shootFXTimer.IsDone() == false)
            {
                _shootFXTimer.Update(deltaTimeSec);
                if (_shootFXTimer.IsDone())
                {
                    SingletonMonoBehaviour<Main>.Instance.Player.TakeDamage(new KTPlayer.HitSummary { unit = _mind.unit }, 0);
                    _mind.unit.body.ShootEffect();
                }
            }
            _shootIntervalTimer.Update(deltaTimeSec);
        }

        void ShootIntervalFinished()
        {
            ChooseNextStateAction();
        }


        public void nextHealth()
        {
            // Example: with shootCount 2, the call after the second heal moves on to
            // FindNextFireNode and resets the counter.
            if (_mind.unit.shootCounter >= _mind.unit.shootCount)
            {
                _mind.unit.attackState = AttackExecutor.State.FindNextFireNode;
                _mind.unit.shootCounter = 0;
                _shootIntervalTimer.Stop();
            }
            else
            {
                _shootIntervalTimer.Stop();
                _shootFXTimer.Set(0f);
                _mind.unit.attackState = AttackExecutor.State.Idle;
            }
            ChooseNextStateAction();
        }

        public void toHealth()
        {
            // Heals every living unit whose prop isn't marked friend, this medic included, by 30%
            // of its max health. Example: 80 of 100 plus 30 is clamped to 100. A pooled effect
            // with a 3 s lifespan is placed on each healed unit.
            for (int i = 0; i < ListedMonoBehaviour<Unit>.All.Count; i++)
            {
                if (ListedMonoBehaviour<Unit>.All[i].isDead == false && !ListedMonoBehaviour<Unit>.All[i].prop.IsFriend)
                {
                    ListedMonoBehaviour<Unit>.All[i].health += ListedMonoBehaviour<Unit>.All[i].maxHealth * 0.3f;
                    if (ListedMonoBehaviour<Unit>.All[i].health > ListedMonoBehaviour<Unit>.All[i].maxHealth)
                    {
                        ListedMonoBehaviour<Unit>.All[i].health = ListedMonoBehaviour<Unit>.All[i].maxHealth;
                    }

                    string path = "Kill_Shot_FX/Prefabs/HuShi";
                    GameObject go = SingletonMonoBehaviour<ResourcePool>.Instance.Activate(path);
                    if (go != null)
                    {
                        go.transform.position = ListedMonoBehaviour<Unit>.All[i].gameObject.transform.position;
                        SimpleMover sm = go.GetComponent<SimpleMover>();
                        if (sm == null)
                        {
                            sm = go.AddComponent<SimpleMover>();
                        }
                        sm.LifeSpan = 3f;
                        sm.Init();
                    }
                }
            }
        }

        public override void OnPathComplete()
        {
            // After arriving at a new node, this notifies the body, cancels child executors and
            // continues through nextHealth. The counter is 0 here, so the cycle restarts from
            // Idle.
            _mind.unit.body.FindNextFireNodeFinish();
            CancelChildren();
            nextHealth();
        }

        private bool TryShoot()
        {
            _activeAnimation = _mind.unit.body.MedicCrouchIdle();
            return true;
        }

        /// <summary>
        /// There is no active-animation check, so any animation that finishes in these states moves
        /// the medic on.
        /// </summary>
        public override void OnAnimationComplete(bool isReverse, EAnimation animName)
        {
            if (_mind.unit.attackState == AttackExecutor.State.Health)
            {
                _mind.unit.attackState = AttackExecutor.State.StandUp;
                ChooseNextStateAction();
            }
            else if (_mind.unit.attackState == AttackExecutor.State.CrouchIdle)
            {
                // isfirst is true only for the first crouch-idle completion in this executor's
                // life, so it shoots first and heals on every later pass.
                if (isfirst)
                {
                    _mind.unit.attackState = AttackExecutor.State.Shoot;
                    waitTime = _mind.unit.prop.nextLoopTime + 0.01f;
                }
                else
                {
                    _mind.unit.attackState = AttackExecutor.State.Health;
                }
                isfirst = false;
                ChooseNextStateAction();
            }
            else if (_mind.unit.attackState == AttackExecutor.State.Shoot)
            {
                _shootIntervalTimer.Start(_shootInterval);
            }
            else if (_mind.unit.attackState == AttackExecutor.State.StandUp)
            {
                waitTime = _mind.unit.prop.nextLoopTime + 0.01f;
                _mind.unit.attackState = AttackExecutor.State.Shoot;
                ChooseNextStateAction();
            }
        }
        #endregion
    }
}
