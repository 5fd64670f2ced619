/*
 * Runs a jeep's attack loop as a state machine keyed on the unit's attackState, with m_jeepState
 * layered on top for turning the turret back forward. ChooseNextStateAction moves to the next
 * state and arms a timer. OnTick advances the timer for the current state and calls
 * ChooseNextStateAction again when it finishes. The cycle goes from Idle (waiting nextLoopTime) to
 * Aiming (turning toward the player camera), then to Shoot (a 0.8 second windup, then damage), and
 * back to Idle. When shootCounter reaches shootCount and a fire node is found, the turret turns
 * forward and the unit enters FindNextFireNode. Starting the executor unloads any passengers.
 */
using UnityEngine;

namespace UnitSpace
{
    public class AttackJeepExecutor : AttackExecutor
    {

        /// <summary>
        /// The constructor's cast throws if the mind's unit is not an EnemyCarrierUnit.
        /// </summary>
        EnemyCarrierUnit unit;

        private JeepAttackState m_jeepState;

        private enum JeepAttackState
        {
            None = 0,
            RotateToForward = 1
        }

        GameObject m_objTurret;

        /// <summary>
        /// Aiming and the forward turn share this timer. Only one runs at a time, because
        /// m_jeepState is tested first in both ChooseNextStateAction and OnTick.
        /// </summary>
        private MathUtil.InterpFloat _rotateTimer = new MathUtil.InterpFloat();

        /// <summary>
        /// The turret rotations that _rotateTimer's 0 to 1 value blends between.
        /// </summary>
        private Quaternion _to;
        private Quaternion _from;

        private MathUtil.InterpFloat _loopFXTimer = new MathUtil.InterpFloat();

        private MathUtil.InterpFloat _shootFXTimer = new MathUtil.InterpFloat();



        public AttackJeepExecutor(UnitMind mind)
            : base(mind)
        {
            unit = (EnemyCarrierUnit)_mind.unit;
            unit.body.StopAnimation();

            // May be null; RotateToPlayer and rotateToForward check for this.
            m_objTurret = GameObjectExtensions.FindChildByName(unit.gameObject, "turret");
        }

        public override string GetName()
        {
            return "AttackJeepExecutor";
        }

        public override void OnStart()
        {
            base.OnStart();
            // Clears any leftover forward turn so that OnTick dispatches on attackState alone.
            m_jeepState = JeepAttackState.None;

            // let the passengers jump off the jeep
            if (!unit.IsCarrierEmpty()) unit.UnloadEnemies();
        }

        protected override void ChooseNextStateAction()
        {
            // Once the forward turn ends, the unit switches to FindNextFireNode, and the recursive
            // call handles that state in the same call.
            if (m_jeepState == JeepAttackState.RotateToForward)
            {
                _mind.unit.attackState = State.FindNextFireNode;
                m_jeepState = JeepAttackState.None;

                ChooseNextStateAction();
                return; // yes, we really need this case
            }
            else if (_mind.unit.attackState == State.Idle)
            {
                _mind.unit.attackState = State.Aiming;

                RotateToPlayer();
            }

            else if (_mind.unit.attackState == State.Aiming)
            {
                _mind.unit.attackState = State.Shoot;
                // The timer runs from 0 to 1 over 0.8 seconds, and the hit lands when OnTick sees
                // it finish.
                _shootFXTimer.Set(0);
                _shootFXTimer.InterpTo(1, 0.8f);
            }

            else if (_mind.unit.attackState == State.Shoot)
            {
                // The node search runs after every shot, whether or not the shot count has been
                // reached.
                bool foundNode = _mind.unit.body.FindNextFireNode();
                // Example: with shootCount 3, the third shot makes shootCounter 3. If a node is
                // found, the turret turns forward and the counter resets. If not, the loop goes on
                // and the test repeats after each later shot.
                if (_mind.unit.shootCounter >= _mind.unit.shootCount && foundNode)
                {
                    rotateToForward();
                    _mind.unit.shootCounter = 0;
                }
                else
                {
                    m_jeepState = JeepAttackState.None;
                    _mind.unit.attackState = State.Idle;
                    _loopFXTimer.Set(0);
                    _loopFXTimer.InterpTo(1, _mind.unit.prop.nextLoopTime);

                    // A zero loop time skips the Idle wait and starts Aiming at once, instead of
                    // waiting for OnTick's timer check.
                    if (_mind.unit.prop.nextLoopTime == 0) ChooseNextStateAction();//only once
                }
            }

            else if (_mind.unit.attackState == State.FindNextFireNode)
            {
                // When a node is found, the state stays FindNextFireNode, which OnTick does not
                // handle. The loop resumes when OnPathComplete sets Idle.
                bool foundNode = _mind.unit.body.FindNextFireNode();
                if (!foundNode)
                {
                    // With no node to move to, the unit falls back to Idle and re-enters the cycle
                    // through Aiming straight away.
                    _mind.unit.attackState = State.Idle;
                    ChooseNextStateAction();
                }
            }

        }

        public override void OnTick(float deltaTimeSec)
        {
            base.OnTick(deltaTimeSec);



            // This branch must come first, because attackState is still Shoot while the turret
            // turns forward and would otherwise be handled as a shot.
            if (m_jeepState == JeepAttackState.RotateToForward)
            {
                if (!_rotateTimer.IsDone())
                {
                    _rotateTimer.Update(deltaTimeSec);
                    m_objTurret.transform.rotation = Quaternion.Lerp(_from, _to, _rotateTimer.Get());

                    if (_rotateTimer.IsDone())
                    {
                        ChooseNextStateAction();
                    }
                }
            }
            else if (_mind.unit.attackState == State.Idle) // loop
            {

                if (!_loopFXTimer.IsDone())
                {
                    _loopFXTimer.Update(deltaTimeSec);

                    if (_loopFXTimer.IsDone())
                    {
                        ChooseNextStateAction();
                    }
                }
            }

            else if (_mind.unit.attackState == State.Aiming)
            {
                if (!_rotateTimer.IsDone())
                {
                    _rotateTimer.Update(deltaTimeSec);
                    m_objTurret.transform.rotation = Quaternion.Lerp(_from, _to, _rotateTimer.Get());

                    if (_rotateTimer.IsDone())
                    {
                        ChooseNextStateAction();
                    }
                }
            }

            else if (_mind.unit.attackState == State.Shoot)
            {
                if (!_shootFXTimer.IsDone())
                {
                    _shootFXTimer.Update(deltaTimeSec);

                    if (_shootFXTimer.IsDone())
                    {
                        // The counter goes up before ChooseNextStateAction so that the shot-count
                        // test in the Shoot branch sees this shot.
                        _mind.unit.body.ShootEffect();
                        _mind.unit.shootCounter++;
                        //attack

                        ChooseNextStateAction();

                        // Each finished shot deals a fixed 10 damage, credited to this unit.
                        Main.Instance.Player.TakeDamage(new KTPlayer.HitSummary { damage = 10, unit = this._mind.unit }, 0);
                        _mind.unit.body.ShootEffect();

                    }
                }
            }

        } // update


        private void RotateToPlayer()
        {
            _mind.unit.attackState = State.Aiming;

            if (m_objTurret != null)
            {
                // Only the horizontal direction is kept, so the turret yaws without pitching
                // toward the camera's height.
                Vector3 dir = KTPlayerCamera.Instance.transform.position - _mind.unit.transform.position;
                dir.y = 0;
                _to = Quaternion.LookRotation(dir);
                _from = m_objTurret.transform.rotation;
                float angle = Quaternion.Angle(_from, _to);
                // Turn speed is 40 degrees per second; e.g. 90 degrees takes 2.25 seconds, and a
                // turret already facing the target (0 degrees) advances at once.
                float time = angle / 40.0f;

                if (time <= 0)
                    ChooseNextStateAction();
                else
                {
                    _rotateTimer.Set(0);
                    _rotateTimer.InterpTo(1, time);
                }
            }
        }

        private void rotateToForward()
        {
            m_jeepState = JeepAttackState.RotateToForward;

            // The target is the hull's flattened forward, so the turret lines up with the body
            // again.
            Vector3 dir = _mind.unit.transform.forward;
            dir.y = 0;
            _to = Quaternion.LookRotation(dir);
            // Without a turret there is nothing to turn, so the move starts at once.
            _from = m_objTurret != null ? m_objTurret.transform.rotation : _to;
            float angle = Quaternion.Angle(_from, _to);
            float time = angle / 40.0f;

            if (time <= 0)
                ChooseNextStateAction();
            else
            {
                _rotateTimer.Set(0);
                _rotateTimer.InterpTo(1, time);
            }
        }


        /// <summary>
        /// Reaching the new fire node ends the node search and restarts the attack cycle from Idle.
        /// </summary>
        public override void OnPathComplete()
        {
            unit.body.StopAnimation();

            _mind.unit.body.FindNextFireNodeFinish();

            _mind.unit.attackState = State.Idle;
        }

    }
}
