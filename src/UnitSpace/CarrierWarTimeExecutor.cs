/*
 * Sends an enemy carrier to its first unload node at speed, then starts its attack. OnStart queues
 * a MovementExecutor child, or a RunAwayExecutor if the carrier has no unload nodes. When the
 * child finishes, any result except PathNotFound starts AttackEnemyCarrierExcutor; PathNotFound
 * makes the carrier run away.
 */
using UnityEngine;

namespace UnitSpace
{
    public class CarrierWarTimeExecutor : Executor
    {
        EnemyCarrierUnit unit;
        public CarrierWarTimeExecutor(UnitMind mind)
            : base(mind)
        {
            unit = (EnemyCarrierUnit)mind.unit;
        }

        public override string GetName()
        {
            return "CarrierWarTimeExecutor";
        }

        public override Color GetColor()
        {
            return Color.red;
        }

        public override void OnStart()
        {
            MoveToUnloadPoint();
        }


        public void OnTick(float deltaTimeSec)
        {
        }
        private void MoveToUnloadPoint()
        {
            if (unit.UnloadNodes.Count == 0)
            {
                // run away
                Executor runAway = new RunAwayExecutor(_mind);
                runAway.AddToMind();
                return;
            }

            // Only UnloadNodes[0] is used, the same node EnemyCarrierReloadExcutor measures
            // against when choosing the unloading side.
            Executor moveExecutor = new MovementExecutor(_mind, unit.UnloadNodes[0],
                runFast: true,
                usePriorityQueue: true,
                avoidCars: false);
            moveExecutor.AddToMind();
        }
        public override void OnChildFinished(ExecutorResult result)
        {
            if (result != ExecutorResult.PathNotFound)
            {
                Executor attackExecutor = new AttackEnemyCarrierExcutor(_mind);
                attackExecutor.AddToMind();
                return;
            }

            Debug.Log("PathNotFound");
            Executor runAway = new RunAwayExecutor( _mind );
            runAway.AddToMind();
        }
    }
}
