using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// A soldier slides down a helicopter's rope at 5 units a second to the ground below him, lets
	/// go of it and fights (see JumpOffCarrier).
	/// </summary>
	public class SlipDownRopeExecutor : JumpOffCarrier
	{
		public const float kSlideSpeed = 5f;

		public SlipDownRopeExecutor(UnitMind mind, EnemyCarrierUnit carrier, int groundIndex) : base(mind, carrier, groundIndex)
		{
		}

		protected override EAnimation JumpAnimation()
		{
			return EAnimation.SlipDownRope;
		}

		protected override EAnimation LandAnimation()
		{
			return EAnimation.LeaveRope;
		}

		protected override Vector3 LandingPoint()
		{
			Vector3 point = _mind.unit.transform.position;
			RaycastHit hit;
			if (Physics.Raycast(new Ray(point, Vector3.down), out hit, 100f, LayerEnum.Bit(LayerEnum.ELayer.Ground)))
			{
				return hit.point;
			}
			point.y = 0f;
			return point;
		}

		protected override float MoveTime()
		{
			return Vector3.Distance(_from, _to) / kSlideSpeed;
		}
	}
}
