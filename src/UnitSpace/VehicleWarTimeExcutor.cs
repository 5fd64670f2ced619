/*
 * Runs a tank along its route and attacks the player at fire nodes through the TankTurret on its
 * turret bone. OnStart attaches or reuses the turret and queues movement to the first linked node.
 * Each arrival reported through OnChildFinished either moves on from a path node, or stops the
 * unit and activates the turret at a fire node. When the turret reports its shots are done,
 * ShootOver deactivates it and moves on, or restarts the attack if the node has no links.
 */
using UnityEngine;

namespace UnitSpace
{
    public class VehicleWarTimeExcutor : Executor
    {
        TankTurret m_scrTurret;

        public VehicleWarTimeExcutor(UnitMind mind, bool moveToCurrentPoint, bool isPathMoveToAttackPoint) : base(mind)
        {
        }
        public override string GetName()
        {
            return "WarriorWarTimeExecutor";
        }
        
        public override Color GetColor()
        {
            return Color.red;
        }
        public override void OnStart()
        {
            GameObject objTurret = _mind.unit.gameObject.FindChildByName("Bone076");
            if(objTurret != null)
            {
                // The component is added and initialised only when new; a TankTurret already on
                // the bone is reused.
                m_scrTurret = objTurret.GetComponent<TankTurret>();
                if(m_scrTurret == null)
                {
                    m_scrTurret = objTurret.AddComponent<TankTurret>();
                    m_scrTurret.init(_mind.unit);
                }
            }
            else
            {
                Debug.Log("no Turret");
            }
            MoveToNextNode();
        }
        public void OnTick(float deltaTimeSec)
        {
        }

        void MoveToNextNode()
        {
            NavigationNode _thisNode = _mind.unit.unitNav.currentNode;
            // Always follows the first linked node, so routes are chains through linkedNodes[0].
            Executor executor = new MovementExecutor(_mind, _thisNode.linkedNodes[0], true, true);
            executor.AddToMind();
        }

        public override void OnChildFinished(ExecutorResult result)
        {
            if(result != ExecutorResult.PathNotFound)
            {
                NavigationNode _thisNode = _mind.unit.unitNav.currentNode;
                PathNode pathNode = _thisNode as PathNode;

                if(pathNode != null)
                {
                    MoveToNextNode();
                }

                FireNode _fireNode = _thisNode as FireNode;
                //路线上攻击点
                if(_fireNode != null)
                {
                    _mind.unit.body.StopAnimation();
                    m_scrTurret.ActiveTurret();
                    // The callback is hooked after activation. The turret invokes it only when an
                    // interval finishes in a later Update, so it is in place by then.
                    m_scrTurret.ShootOver = ShootOver;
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

        void ShootOver()
        {
            Debug.Log("ShootOver");
            m_scrTurret.DeActiveTurret();
            NavigationNode _node = _mind.unit.unitNav.currentNode;
            // At a dead-end node the turret starts over; ActiveTurret resets shootCounter, so the
            // unit keeps firing full volleys there.
            if(_node.linkedNodes.Count == 0)
            {
                m_scrTurret.ActiveTurret();
            }
            else
            {
                MoveToNextNode();
            }
        }
    }
}
