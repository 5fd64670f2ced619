/*
 * Moves a panzer along its route node by node, firing at the player from fire nodes and pausing at
 * nodes that ask for a wait. OnStart gathers the zone's nodes and attaches or reuses the turret
 * component. It then runs away when the zone has no panzer fire nodes, or else queues the first
 * move. OnChildFinished handles each arrival: it activates the turret on fire nodes, then starts
 * the waiting timer or moves straight on. OnTick moves on once the timer ends, and a missing path
 * makes the unit run away.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnitSpace
{
    public class PanzerWarTimeExecutor : Executor
    {
        PanzerTurret m_scrTurret;

        private int MovingZoneIdx;
        private List<ReloadNode> ReloadNodes = new List<ReloadNode>();

        /// <summary>
        /// Only consulted for its count in OnStart, to choose between moving and running away.
        /// </summary>
        private List<PanzerFireNode> PanzerFireNodes = new List<PanzerFireNode>();

        /// <summary>
        /// Shared by fire and reload nodes; it runs from 0 to 1 over the current node's
        /// WaitingTime.
        /// </summary>
        MathUtil.InterpFloat _waitingTimer = new MathUtil.InterpFloat();
        
        public PanzerWarTimeExecutor(UnitMind mind) : base(mind)
        {
        }

        public override string GetName()
        {
            return "PanzerWarTimeExecutor";
        }
        
        public override Color GetColor()
        {
            return Color.red;
        }
        public override void OnStart()
        {
            MovingZoneIdx = _mind.unit.unitNav.currentNode.zone;
            ReloadNodes = SingletonMonoBehaviour<Main>.Instance.NavNodeManager.GetReloadNodesInZone(MovingZoneIdx);
            PanzerFireNodes = SingletonMonoBehaviour<Main>.Instance.NavNodeManager.GetPanzerFireNodesInZone(MovingZoneIdx);

            GameObject objTurret = _mind.unit.gameObject.FindChildByName("turret");
            if(objTurret != null)
            {
                m_scrTurret = objTurret.GetComponent<PanzerTurret>();
                if(m_scrTurret == null)
                {
                    // init runs only for a newly added component, wiring its timers and unit; an
                    // existing PanzerTurret is reused as it is.
                    m_scrTurret = objTurret.AddComponent<PanzerTurret>();
                    m_scrTurret.init(_mind.unit);
                }
            }
            else
            {
                Debug.Log("no Turret");
            }

            if(PanzerFireNodes.Count == 0)
            {
                Executor executor = new RunAwayExecutor(_mind);
                executor.AddToMind();
            }
            else
            {
                MoveToNextNode();
            }
        }

        public override void OnTick(float deltaTimeSec)
        {
            if(!_waitingTimer.IsDone())
            {
                _waitingTimer.Update(deltaTimeSec);
                if (_waitingTimer.IsDone())
                {
                    MoveToNextNode();
                }
            }
        }

        void MoveToNextNode()
        {
            NavigationNode _thisNode = _mind.unit.unitNav.currentNode;
            // Always follows the first linked node, so the route is the chain of first links.
            Executor executor = new MovementExecutor(_mind, _thisNode.linkedNodes[0], true, true, false);
            executor.AddToMind();
        }

        public override void OnChildFinished(ExecutorResult result)
        {
            if(result != ExecutorResult.PathNotFound)
            {
                NavigationNode _thisNode = _mind.unit.unitNav.currentNode;
                PanzerFireNode fireNode = _thisNode as PanzerFireNode;

                //路线上攻击点
                if(fireNode != null)
                {
                    // The turret runs its rounds in its own Update while the unit waits or moves
                    // on. RoundTimes sets how many bursts it fires.
                    m_scrTurret.ActiveTurret(fireNode.RoundTimes);
                    
                    if(fireNode.WaitingTime > 0)
                    {
                        _waitingTimer.Set(0);
                        _waitingTimer.InterpTo(1, fireNode.WaitingTime);

                        // Animation is stopped only for a timed wait; a zero wait moves on without
                        // stopping it.
                        _mind.unit.body.StopAnimation();
                    }
                    else
                    {
                        MoveToNextNode();
                    }

                    return;
                }

                // A node that is neither a fire node nor a reload node queues no new child.
                ReloadNode _node = _thisNode as ReloadNode;
                if(_node != null)
                {
                    if(_node.WaitingTime > 0)
                    {
                        _waitingTimer.Set(0);
                        _waitingTimer.InterpTo(1, _node.WaitingTime);

                        _mind.unit.body.StopAnimation();
                    }
                    else
                    {
                        MoveToNextNode();
                    }
                    return;
                }
            }
            else
            {
                // A path failure abandons the route for RunAwayExecutor.
                Debug.Log("PathNotFound");
                Executor executor = new RunAwayExecutor(_mind);
                executor.AddToMind();
                return;
            }
        }
    }
}
