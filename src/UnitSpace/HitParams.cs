using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// One hit taken by a unit: how much damage, where, and whether a blast caused it.
	/// </summary>
	public class HitParams
	{
		public float damage;
		public EBodyPart bodyPart = EBodyPart.Body;
		public Vector3 point;
		public Vector3 direction;
		public bool wasExplosion;

		public bool isHeadShot
		{
			get { return bodyPart == EBodyPart.Head; }
		}
	}
}
