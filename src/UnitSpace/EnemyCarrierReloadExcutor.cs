/*
 * Drives an enemy carrier to a reload node and back into the fight. OnStart picks the node at
 * CurrentReloadPointIndex, queues a MovementExecutor to it, and advances the index cyclically.
 * When the move finishes, OnChildFinished flips the carrier's side if the route to the first
 * unload node has reversed, then rebuilds the passengers with SetBornPoints. After that it either
 * waits out the node's WaitingTime in OnTick or hands over at once to CarrierWarTimeExecutor.
 */
using UnityEngine;

namespace UnitSpace
{
    public class EnemyCarrierReloadExcutor : Executor
    {
        /// <summary>
        /// rs is Forward while the carrier drives to the node and Back after it arrives; only Back
        /// does any work in OnTick.
        /// </summary>
        EnemyCarrierReloadExcutor.ReloadState rs;

        EnemyCarrierUnit unit;
        private enum ReloadState
        {
            Forward = 0,
            Back = 1
        }
        private MathUtil.InterpFloat _waitingTimer = new MathUtil.InterpFloat();
        ReloadNode NodeReload;
        public EnemyCarrierReloadExcutor(UnitMind mind)
            : base( mind )
        {
            unit = (EnemyCarrierUnit)mind.unit;
        }

        public override string GetName()
        {
            return "EnemyCarrierReloadExcutor";
        }

        public override Color GetColor()
        {
            return Color.black;
        }

        public override void OnStart()
        {
            base.OnStart();
            rs = ReloadState.Forward;
            // Needs at least one reload node; the null check covers only a null entry in the list.
            NodeReload = unit.ReloadNodes[unit.CurrentReloadPointIndex];
            if ( null == NodeReload )
            {
                Debug.Log( "you should set a reload_node" );
                return;
            }
            Executor moveExecutor = new MovementExecutor( _mind, NodeReload,
                runFast: true,
                usePriorityQueue: true,
                avoidCars: false );
            moveExecutor.AddToMind();
            // Example: with 3 nodes, index 2 becomes 0, so successive reloads cycle through every
            // node.
            unit.CurrentReloadPointIndex = (unit.CurrentReloadPointIndex + 1) % unit.ReloadNodes.Count;
        }


        public override void OnTick(float deltaTimeSec)
        {
            base.OnTick( deltaTimeSec );

            if ( rs == ReloadState.Forward )
            {
                //nothing
            }
            else if ( rs == ReloadState.Back )
            {
                if ( !_waitingTimer.IsDone() )
                {
                    _waitingTimer.Update( deltaTimeSec );

                    if ( _waitingTimer.IsDone() )
                    {
                        // Cancels the movement child before handing over to the war-time executor.
                        CancelChildren();

                        Executor moveExecutor = new CarrierWarTimeExecutor( _mind );
                        moveExecutor.AddToMind();
                    }

                }
            }

        }

        public override void OnChildFinished(ExecutorResult result)
        {
            rs = ReloadState.Back;
            // set bornpoints, ReloadNodes is palced first carrier point
            int lastReloadPoint = (unit.CurrentReloadPointIndex - 1 + unit.ReloadNodes.Count) % unit.ReloadNodes.Count;
            Vector3 newMoveDir = unit.UnloadNodes[0].Position - unit.ReloadNodes[lastReloadPoint].Position;
            // A negative dot product means the new route points more than 90 degrees away from the
            // stored one. The carrier is then treated as facing the other way, and isChangeDir
            // swaps the left and right born points.
            if ( Vector3.Dot( unit.ToUnloadMoveDir, newMoveDir ) < 0)
            {
                unit.isChangeDir = !unit.isChangeDir;
                unit.ToUnloadMoveDir = newMoveDir;
            }

            // Must run after isChangeDir is updated, because SetBornPoints reads it to pick each
            // side.
            unit.SetBornPoints();
            //if there is no waiting time, the unit doest't need to wait for the timer to finish
            if ( NodeReload.WaitingTime > 0 )
            {
                //go to somewhere waitting, then check out new bornpoints
                _waitingTimer.Set( 0 );
                _waitingTimer.InterpTo( 1, NodeReload.WaitingTime );
            }
            else
            {
                CancelChildren();

                Executor moveExecutor = new CarrierWarTimeExecutor( _mind );
                moveExecutor.AddToMind();
            }
        }
    }

}
