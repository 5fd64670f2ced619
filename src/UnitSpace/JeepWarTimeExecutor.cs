/*
 * Moves a jeep to the highest-priority unoccupied fire node in its current zone, then starts
 * AttackJeepExecutor. The chosen node is stored in the unit's fireNode before a MovementExecutor
 * child is queued. A PathNotFound result from the child switches to RunAwayExecutor instead.
 */
using UnityEngine;

namespace UnitSpace
{
    public class JeepWarTimeExecutor : Executor
    {
        public JeepWarTimeExecutor(UnitMind mind)
            : base(mind)
        {
        }

        public override string GetName()
        {
            return "JeepWarTimeExecutor";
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
                // Starting AttackJeepExecutor is also what unloads the jeep's passengers.
                Executor attackExecutor = new AttackJeepExecutor(_mind);
                attackExecutor.AddToMind();
                return;
            }

            Debug.Log("PathNotFound");
            Executor runAway = new RunAwayExecutor( _mind );
            runAway.AddToMind();
        }
    }
}
