/*
 * Runs a radio operator through Idle, Cover, a crouch child executor, Aiming and Shoot. In Shoot
 * each step plays the radio crouch fidget animation. The base OnAnimationComplete counts each
 * finished fidget and waits _shootInterval before the next one. When shootCounter reaches
 * shootCount, the unit stands, returns to Idle, sets hasAttacked and finishes OK.
 */
using UnityEngine;

namespace UnitSpace
{
    public class AttackRadioManExecutor : AttackExecutor
    {
        public AttackRadioManExecutor(UnitMind mind) : base(mind)
        {
        }
		#region implemented abstract members of AttackExecutor

        public override string GetName()
        {
			return "AttackRadioManExecutor";
        }

		protected override void ChooseNextStateAction ()
		{
            Unit unit = _mind.unit;
            AttackExecutor.State state = unit.attackState;

            if (state == AttackExecutor.State.Idle)
            {
				unit.attackState = AttackExecutor.State.Cover;
				ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Cover)
            {
                CrouchDownExecutor c = new CrouchDownExecutor(_mind, true);
                _mind.AddExecutor(c);
                // When the crouch child finishes, the base OnChildFinished continues from
                // CrouchDown.
                unit.attackState = AttackExecutor.State.CrouchDown;
            }
            else if (state == AttackExecutor.State.CrouchDown)
            {
                _mind.unit.isCrouch = true;
                unit.attackState = AttackExecutor.State.Aiming;
                ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Aiming)
            {
                unit.attackState = AttackExecutor.State.Shoot;
                if (!TryShoot())
                    ChooseNextStateAction();
            }
            else if (state == AttackExecutor.State.Shoot)
            {
                if(!TryShoot())
                {
                    _mind.unit.isCrouch = false;
                    _mind.unit.attackState = AttackExecutor.State.Idle;
                    _mind.unit.hasAttacked = true;
                    _mind.unit.unitNav.navMeshAgent.enabled = true;
                    Finish(ExecutorResult.OK);
                }
            }
        }
		
		private bool TryShoot()
		{
			// Example: shootCount 2 plays two fidgets; the third call fails and ends the attack.
			if (_mind.unit.shootCounter < _mind.unit.shootCount)
			{
				_activeAnimation = _mind.unit.body.RadioCrouchFidgets();
				return true;
			}
			return false;
		}
		#endregion
    }
}
