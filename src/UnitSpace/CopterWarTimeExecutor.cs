/*
 * Moves a helicopter to the highest-priority unoccupied fire node in its current zone, then starts
 * AttackCopterExecutor. The chosen node is stored in the unit's fireNode before a MovementExecutor
 * child is queued. A PathNotFound result from the child switches to RunAwayExecutor instead.
 */
using UnityEngine;

namespace UnitSpace
{
    public class CopterWarTimeExecutor : Executor
    {
        public CopterWarTimeExecutor(UnitMind mind)
            : base(mind)
        {
        }

        public override string GetName()
        {
            return "CopterWarTimeExecutor";
        }

        public override Color GetColor()
        {
            return Color.red;
        }

        public override void OnStart()
        {
            MoveToFireNode();
        }


        public void OnTick(float deltaTimeSec)
        {
        }
        private void MoveToFireNode()
        {
            NavigationNode currentNode = _mind.unit.unitNav.currentNode;

            // The search is centred on the unit's current navigation node and zone, so
            // unitNav.currentNode must be set before OnStart.
            _mind.unit.fireNode = Main.Instance.NavNodeManager.GetUnoccupiedHighestPriorityFireNode(currentNode.Position,
                currentNode.zone);
            Executor moveExecutor = new MovementExecutor(_mind, _mind.unit.fireNode,
                runFast: true,
                usePriorityQueue: true,
                avoidCars: false);
            moveExecutor.AddToMind();
        }
        public override void OnChildFinished(ExecutorResult result)
        {
            if (result != ExecutorResult.PathNotFound)
            {
                Executor attackExecutor = new AttackCopterExecutor(_mind);
                attackExecutor.AddToMind();
                return;
            }

            Debug.Log("PathNotFound");
            Executor runAway = new RunAwayExecutor( _mind );
            runAway.AddToMind();
        }
    }

}
