namespace UnitSpace
{
	/// <summary>
	/// A soldier riding a carrier: he holds on until the carrier lets him off; killed on board, he
	/// is no longer one of its passengers.
	/// </summary>
	public class StayOnCarrier : Executor
	{
		public StayOnCarrier(UnitMind mind) : base(mind)
		{
		}

		public override string GetName()
		{
			return "StayOnCarrier";
		}

		public override void OnStart()
		{
			EnemyCarrierUnit carrier = _mind.unit.Carrier;
			if (carrier != null && carrier.prop.type == UnitProp.Type.Jeep)
			{
				_mind.unit.body.PlayAnimation(EAnimation.HoldJeep);
			}
		}

		public override void OnDeath(HitParams hitParams)
		{
			if (_mind.unit.Carrier != null)
			{
				_mind.unit.Carrier.EnemyUnitList.Remove(_mind.unit);
			}
			_activeAnimation = _mind.unit.body.Die(hitParams.wasExplosion);
		}

		public override void OnAnimationComplete(bool isReverse, EAnimation animName)
		{
			if (_mind.unit.isDead && animName == _activeAnimation)
			{
				_mind.unit.RemoveFromScene(_mind.unit.prop.deathRemoveTime);
			}
		}
	}
}
