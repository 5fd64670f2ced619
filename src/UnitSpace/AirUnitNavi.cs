/*
 * Flies a unit in straight legs, driving position, pitch, yaw and roll with separate interpolation
 * timers that run from 0 to 1. TryMovement sets up a leg to the next path node, and MoveTo sets up
 * a leg to an arbitrary point. Both record the start and end, take the leg time as distance over
 * runSpeed, and call InitPosture for the angle targets. UpdateMove advances the timers each frame
 * and applies the blended values. At a leg's end it starts the next path leg or sets State.AtEnd.
 */
using UnityEngine;

namespace UnitSpace
{
    public class AirUnitNavi : UnitNavi
    {
        private MathUtil.InterpFloat _movingTimer = new MathUtil.InterpFloat();
        private MathUtil.InterpFloat _pitchTimer = new MathUtil.InterpFloat();
        private MathUtil.InterpFloat _yawTimer = new MathUtil.InterpFloat();
        private MathUtil.InterpFloat _rollTimer = new MathUtil.InterpFloat();
        private float m_moveTime;
        private Transform m_startTrans;
        private Transform m_destinationTrans;
        private Vector3 m_startPos;
        private Vector3 m_startEuler;
        private Vector3 m_destinationPos;
        private Vector3 m_destinationEuler;
        private float m_pitchFrom;
        private float m_pitchTo;
        private float m_yawFrom;
        private float m_yawTo;
        private float m_rollFrom;
        private float m_rollTo;

        public AirUnitNavi(Unit unit, NavigationNode spawnNode)
        {
            _unit = unit;
            _spawnNode = spawnNode;
            _currentNode = spawnNode;
            _targetNode = spawnNode;
            _state = State.Spawn;

            _speed = unit.prop.runSpeed;
        }

        /// <summary>
        /// Leg time is distance over speed: 14 units at runSpeed 5.6 take 2.5 seconds. Legs into a
        /// FallNode use the ease-from curve; all other legs are linear.
        /// </summary>
        protected override void TryMovement()
        {
            GetNextPathPoint();
            _nextNode = _path[_desPointID];

            m_startTrans = _unit.transform;
            m_destinationTrans = _nextNode.transform;
            m_startPos = _unit.transform.position;
            m_destinationPos = _nextNode.transform.position;
            m_startEuler = _unit.transform.eulerAngles;
            m_destinationEuler = _nextNode.transform.eulerAngles;
            m_moveTime = Vector3.Distance(m_startPos, m_destinationPos) / _speed;

            _movingTimer.Set(0.0f);
            if ((_nextNode as FallNode))
            {
                _movingTimer.InterpTo(1.0f, m_moveTime, MathUtil.EInterpType.INTERP_TYPE_EASE_FROM);
            }
            else
            {
                _movingTimer.InterpTo(1.0f, m_moveTime, MathUtil.EInterpType.INTERP_TYPE_LINEAR);
            }

            InitPosture();
        }

        protected void InitPosture()
        {
            //姿勢
            float forwardDot = Vector3.Dot(m_startTrans.forward.normalized, (m_destinationPos - m_startPos).normalized);
            // The pitch target is 10 times the forward dot product. A destination straight ahead
            // gives 10 degrees, one to the side gives 0, and one directly behind gives -10.
            m_pitchTo = MathUtil.WrapDegrees(forwardDot * 10);
            m_pitchFrom = MathUtil.WrapDegrees(_unit.transform.eulerAngles.x);
            // Angle changes are timed at 100 degrees per second. A change under 5 degrees (a time
            // below 0.05 s) is applied at once instead of interpolated.
            float time = Mathf.Abs(m_pitchFrom - m_pitchTo) / 100;
            if (time < 0.05)
            {
                _unit.transform.eulerAngles = _unit.transform.eulerAngles + new Vector3(m_pitchTo - m_pitchFrom, 0, 0);
            }
            else
            {
                _pitchTimer.Set(0.0f);
                _pitchTimer.InterpTo(1.0f, time);
            }

            //y回転の確定
            m_yawFrom = MathUtil.WrapDegrees(_unit.transform.eulerAngles.y);
            m_yawTo = MathUtil.WrapDegrees(m_destinationEuler.y);
            // Yaw is capped by how far anglurSpeed allows the unit to turn within the leg. For
            // example, a 0.1 s leg at 420 degrees per second turns at most 42 degrees, so a
            // 90-degree request stops 42 degrees along in the same direction.
            float angle = m_moveTime * _unit.prop.anglurSpeed;
            if (angle < Mathf.Abs(MathUtil.WrapDegrees(m_yawTo - m_yawFrom)))
            {
                if (MathUtil.WrapDegrees(m_yawTo - m_yawFrom) > 0)
                    m_yawTo = MathUtil.WrapDegrees(m_yawFrom + angle);
                else
                    m_yawTo = MathUtil.WrapDegrees(m_yawFrom - angle);
            }

            _yawTimer.Set(0.0f);
            // Yaw always blends over the whole leg, so it finishes turning as the position
            // arrives.
            _yawTimer.InterpTo(1.0f, m_moveTime);

            //ロールの確定
            float rightDot = Vector3.Dot(m_startTrans.right.normalized, (m_destinationPos - m_startPos).normalized);
            // The roll target is -20 times the right dot product. A destination straight to the
            // right gives -20 degrees, and one to the left gives +20.
            m_rollTo = MathUtil.WrapDegrees(-rightDot * 20);
            m_rollFrom = MathUtil.WrapDegrees(_unit.transform.eulerAngles.z);
            time = Mathf.Abs(m_rollFrom - m_rollTo) / 100;
            if (time < 0.05)
            {
                _unit.transform.eulerAngles = new Vector3(_unit.transform.eulerAngles.x, _unit.transform.eulerAngles.y, m_rollTo);
            }
            else
            {
                _rollTimer.Set(0.0f);
                _rollTimer.InterpTo(1.0f, time);
            }
        }

        protected override void UpdateMove()
        {
            if (!_movingTimer.IsDone())
            {
                _movingTimer.Update(Time.deltaTime);

                // Position follows the smoothed timer value, so the leg's curve shapes the motion.
                // The angle timers use their raw value.
                _unit.transform.position = Vector3.Lerp(m_startPos, m_destinationPos, _movingTimer.GetSmoothedTime01());

                float eulerX = _unit.transform.eulerAngles.x;
                float eulerY = _unit.transform.eulerAngles.y;
                float eulerZ = _unit.transform.eulerAngles.z;

                if (!_pitchTimer.IsDone())
                {
                    _pitchTimer.Update(Time.deltaTime);
                    eulerX = MathUtil.WrapDegrees(Mathf.LerpAngle(m_pitchFrom, m_pitchTo, _pitchTimer.Get()));
                }

                if (!_yawTimer.IsDone())
                {
                    _yawTimer.Update(Time.deltaTime);
                    eulerY = MathUtil.WrapDegrees(Mathf.LerpAngle(m_yawFrom, m_yawTo, _yawTimer.Get()));
                }

                if (!_rollTimer.IsDone())
                {
                    _rollTimer.Update(Time.deltaTime);
                    eulerZ = MathUtil.WrapDegrees(Mathf.LerpAngle(m_rollFrom, m_rollTo, _rollTimer.Get()));
                }

                _unit.transform.eulerAngles = new Vector3(eulerX, eulerY, eulerZ);

                if (_movingTimer.IsDone())
                {
                    // At a leg's end there are three cases. An earlier path point starts the next
                    // leg from the node just reached. The last point snaps exactly onto its node
                    // and ends. No path, as after MoveTo clears it, ends at the current position.
                    if (_path != null && _path.Count > 0)
                    {
                        if (_desPointID < _path.Count - 1)
                        {
                            _currentNode = _path[_desPointID];
                            TryMovement();
                        }
                        else if (_desPointID == _path.Count - 1)
                        {
                            _unit.transform.position = _nextNode.Position;
                            SetState(State.AtEnd);
                        }
                    }
                    else
                    {
                        SetState(State.AtEnd);
                    }
                }
            }
        }

        public override bool MoveTo(Vector3 pos, UnitMoveType type)
        {
            m_startTrans = _unit.transform;
            m_startPos = _unit.transform.position;
            m_destinationPos = pos;
            if (_path != null)
            {
                // Clearing the path makes UpdateMove finish with AtEnd after this single leg
                // instead of resuming an old route.
                _path.Clear();
            }

            // The yaw faces the player's current node with height removed. Only the horizontal
            // direction sets the yaw, and pitch stays under InitPosture's control.
            Vector3 toPlayer= (SingletonMonoBehaviour<Main>.Instance.Player.currentNode.transform.position - m_startPos);
            toPlayer.y = 0;
            m_destinationEuler = Quaternion.LookRotation(toPlayer).eulerAngles;
            m_moveTime = Vector3.Distance(m_startPos, m_destinationPos) / _speed;
            _movingTimer.Set(0.0f);
            _movingTimer.InterpTo(1.0f, m_moveTime, MathUtil.EInterpType.INTERP_TYPE_EASE_BETWEEN);

            InitPosture();

            SetState(State.Move);
            return true;
        }
    }
}
