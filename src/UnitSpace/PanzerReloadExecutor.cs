/*
 * Drives a panzer to one of its zone's reload nodes and then back into its war-time behaviour. The
 * constructor fetches the reload nodes of the zone the unit is standing in. OnStart picks one
 * through a static index shared by every instance, so successive reloads rotate through the nodes,
 * and queues a movement child. When that child finishes, the state flips to Back. Then either
 * OnTick runs a waiting timer or a PanzerWarTimeExecutor is queued at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UnitSpace
{
    public class PanzerReloadExecutor : Executor
    {
        private enum ReloadState{
            Forward,
            Back
        }

        private ReloadState rs;
        private Unit unit;

        private ReloadNode NodeReload;

        private List<ReloadNode> ReloadNodes = new List<ReloadNode>();

        /// <summary>
        /// Runs from 0 to 1 over the reload node's WaitingTime, and is only started once the
        /// movement child has finished.
        /// </summary>
        MathUtil.InterpFloat _waitingTimer = new MathUtil.InterpFloat();
        
        public PanzerReloadExecutor(UnitMind mind) : base(mind)
        {
            unit = mind.unit;
            int idx = _mind.unit.unitNav.currentNode.zone;
            ReloadNodes = SingletonMonoBehaviour<Main>.Instance.NavNodeManager.GetReloadNodesInZone(idx);
        }

        static int panzer_reload_node_idx = 0;

        public override string GetName()
        {
            return "PanzerReloadExecutor";
        }
        
        public override Color GetColor()
        {
            return Color.black;
        }

        public override void OnStart()
        {
            base.OnStart();

            rs = ReloadState.Forward;
            // For example, a shared index of 4 in a zone with 3 nodes selects node 1.
            NodeReload = ReloadNodes[panzer_reload_node_idx % ReloadNodes.Count];
            if ( null == NodeReload)
            {
                Debug.Log("you should set a reload_node");
                return;
            }

            Executor executor = new MovementExecutor(_mind, NodeReload, true, true);
            executor.AddToMind();
            // Wraps by the list count, e.g. with 3 nodes the index runs 0,1,2,0; the index is
            // shared across zones, so the lookup above wraps it by this zone's own count.
            panzer_reload_node_idx = (panzer_reload_node_idx + 1)%ReloadNodes.Count;
        }

        public override void OnTick(float deltaTimeSec)
        {
            base.OnTick(deltaTimeSec);

            // Nothing is done while moving forward; progress comes only from the child's
            // OnChildFinished callback.
            if (rs == ReloadState.Forward){
            }
            else if (rs == ReloadState.Back)
            {
                // After the wait ends, the child is cancelled and war time resumes. The outer
                // IsDone check is false from then on, so this hand-off runs once.
                if(!_waitingTimer.IsDone())
                {
                    _waitingTimer.Update(deltaTimeSec);
                    if (_waitingTimer.IsDone())
                    {

                        CancelChildren();
                        Executor executor = new PanzerWarTimeExecutor(_mind);
                        executor.AddToMind();
                    }
                }
            }
        }

        public override void OnChildFinished(ExecutorResult result)
        {
            // Any child result, including a failed path, is treated as arrival here.
            rs = ReloadState.Back;
            // A zero or negative wait skips the timer and returns to war time immediately.
            if (NodeReload.WaitingTime > 0)
            {
                _waitingTimer.Set(0);
                _waitingTimer.InterpTo(1, NodeReload.WaitingTime);
            }
            else
            {
                CancelChildren();
                Executor executor = new PanzerWarTimeExecutor(_mind);
                executor.AddToMind();
            }
        }
    }
}
