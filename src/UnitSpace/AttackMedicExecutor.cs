/*
 * Sends a medic to a dead unit whose data name equals prop.targetUnitName and claims it through
 * hostileUnit, so other medics skip it. The medic walks to a point kTouchDistance short of the
 * target, crouches facing it, and plays the medic animation until shootCounter reaches shootCount.
 * It then stands, returns to Idle, sets hasAttacked and finishes OK. With no target it waits
 * crouched, and OnTick searches again each tick.
 */
using UnityEngine;

namespace UnitSpace
{
    public class AttackMedicExecutor : AttackExecutor
    {
        public const float kTouchDistance = 0.8f;
        private Vector3 _to;
        public AttackMedicExecutor(UnitMind mind) : base(mind)
        {

        }

        #region implemented abstract members of AttackExecutor
        public override void OnStart()
        {
            ChooseNextStateAction();
        }

        public override string GetName()
        {
            return "AttackMedicExecutor";
        }

        /// <summary>
        /// Keeps a current target only while it is still dead. Otherwise it releases the claim,
        /// then takes the nearest matching, unclaimed, dead unit other than itself, compared by
        /// squared distance.
        /// </summary>
        void FindDeadTarget()
        {
            if (_mind.unit.targetUnit != null)
            {
                if (_mind.unit.targetUnit.isDead)
                    return;
                _mind.unit.targetUnit.hostileUnit = null;
                _mind.unit.targetUnit = null;
            }

            string targetName = _mind.unit.prop.targetUnitName;
            if (!string.IsNullOrEmpty(targetName))
            {
                float distance = float.MaxValue;
                for (int i = 0; i < ListedMonoBehaviour<Unit>.All.Count; ++i)
                {
                    Unit u = ListedMonoBehaviour<Unit>.All[i];
                    if (u.data.name == targetName && u != _mind.unit
                      && u.hostileUnit == null && u.isDead)
                    {
                        float currDis = (u.transform.position - _mind.unit.transform.position).sqrMagnitude;
                        if (currDis < distance)
                        {
                            _mind.unit.targetUnit = u;
                            distance = currDis;
                        }
                    }
                }

                if (_mind.unit.targetUnit != null)
                {
                    _mind.unit.targetUnit.hostileUnit = _mind.unit;
                }
            }
        }


        protected override void ChooseNextStateAction()
        {
            Unit unit = _mind.unit;
            AttackExecutor.State state = unit.attackState;

            if (state == AttackExecutor.State.Idle)
            {
                // A dead medic does not search for a target.
                if (_mind.unit == null || !_mind.unit.isDead)
                    FindDeadTarget();

                if (_mind.unit.targetUnit != null)
                {
                    // _to is the last move destination. Once the unit is within kTouchDistance of
                    // it, for example when OnPathComplete re-enters Idle after the move, no new
                    // path is planned and the crouch begins.
                    if (Vector3.Distance(_to, _mind.unit.transform.position) >= kTouchDistance)
                    {
                        if (UnityEngine.AI.NavMesh.CalculatePath(_mind.unit.transform.position, _mind.unit.targetUnit.body.bipTransform.position, UnityEngine.AI.NavMesh.AllAreas, UnitNavi.navPath))
                        {
                            _mind.unit.unitNav.navMeshAgent.enabled = true;
                            Vector3 touchPos = _mind.unit.targetUnit.body.bipTransform.position;
                            Vector3[] conners = UnitNavi.navPath.corners;
                            // Example: target at (0,0,0), second-last corner at (3,0,4). The
                            // direction is (0.6,0,0.8), so _to is (0.48,0,0.64), 0.8 units from
                            // the target on the side the path approaches from.
                            _to = touchPos + (conners[conners.Length - 2] - touchPos).normalized * kTouchDistance;
                            Executor moveExec = new MovementExecutor(_mind, _to, true);
                            _mind.AddExecutor(moveExec);
                            // The state stays Idle while moving; OnPathComplete runs this method
                            // again.
                            return;
                        }
                    }
                }

                // Reached with no target, with no path, or after arriving; each case continues to
                // the crouch.
                _mind.unit.attackState = AttackExecutor.State.Cover;
                ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Cover)
            {
                _mind.unit.unitNav.navMeshAgent.enabled = false;
                CrouchDownExecutor c = new CrouchDownExecutor(_mind, false);
                if (_mind.unit.targetUnit != null)
                    c.toRot = Quaternion.LookRotation(_mind.unit.targetUnit.body.bipTransform.position - unit.transform.position);
                _mind.AddExecutor(c);
                // When the crouch child finishes, OnChildFinished continues from CrouchDown.
                unit.attackState = AttackExecutor.State.CrouchDown;
            }
            else if (state == AttackExecutor.State.CrouchDown)
            {
                _mind.unit.isCrouch = true;
                if (_mind.unit.targetUnit != null)
                {
                    unit.attackState = AttackExecutor.State.Aiming;
                    ChooseNextStateAction();
                }
                else
                {
                    // Without a target the medic loops the crouch-idle animation, and OnTick keeps
                    // searching.
                    _activeAnimation = unit.body.CrouchIdle();
                    unit.attackState = AttackExecutor.State.CrouchIdle;
                }
            }
            else if (state == AttackExecutor.State.CrouchIdle)
            {
                _activeAnimation = unit.body.CrouchIdle();
            }
            else if (state == AttackExecutor.State.Aiming)
            {
                unit.attackState = AttackExecutor.State.Shoot;
                // TryShoot fails when the counter has already reached shootCount; the Shoot step
                // then finishes at once.
                if (!TryShoot())
                    ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Shoot)
            {
                if (!TryShoot())
                {
                    _mind.unit.isCrouch = false;
                    _mind.unit.attackState = AttackExecutor.State.Idle;
                    _mind.unit.hasAttacked = true;
                    _mind.unit.unitNav.navMeshAgent.enabled = true;
                    Finish(ExecutorResult.OK);
                }
            }

            Debug.Log("medic atk state = " + _mind.unit.attackState);
        }

        public override void OnTick(float deltaTimeSec)
        {
            // A target found while waiting restarts the approach from Idle.
            if (_mind.unit.attackState == AttackExecutor.State.CrouchIdle && _mind.unit.targetUnit == null)
            {
                FindDeadTarget();
                if (_mind.unit.targetUnit != null)
                {
                    _mind.unit.attackState = AttackExecutor.State.Idle;
                    ChooseNextStateAction();
                }
            }

            Debug.Log("state = " + _mind.unit.attackState);
            Debug.Log("move = " + _mind.GetExecutorWithName("MovementExecutor"));
        }

        public override void OnPathComplete()
        {
            ChooseNextStateAction();
        }

        private bool TryShoot()
        {
            // Example: shootCount 3 plays the medic animation three times, with the counter at 0,
            // 1 and 2 when each starts.
            if (_mind.unit.shootCounter < _mind.unit.shootCount)
            {
                _activeAnimation = _mind.unit.body.MedicCrouchIdle();
                return true;
            }
            return false;
        }

        public override void OnAnimationComplete(bool isReverse, EAnimation animName)
        {
            if (_activeAnimation != animName)
                return;

            // Replaces the base handling: finishing a Shoot animation counts it and continues at
            // once, with no interval wait. States other than Shoot and CrouchIdle are ignored.
            if (_mind.unit.attackState == AttackExecutor.State.Shoot)
            {
                _mind.unit.shootCounter++;
                ChooseNextStateAction();
            }
            else if (_mind.unit.attackState == AttackExecutor.State.CrouchIdle)
            {
                ChooseNextStateAction();
            }
        }
        #endregion
    }
}
