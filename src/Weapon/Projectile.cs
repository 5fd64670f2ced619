using System.Collections.Generic;
using UnityEngine;

namespace Weapon
{
	/// <summary>
	/// A shot flies straight: it is a ray through the colliders on its line.
	/// </summary>
	public static class Projectile
	{
		/// <summary>
		/// One surface the shot met, nearest first; a shot that met nothing gives one result with
		/// no collider, at the end of its reach.
		/// </summary>
		public class SimulationResults
		{
			public RaycastHit hit;
			public Vector3 direction;
			/// <summary>
			/// The body part hit, when the collider belongs to a unit with a ShotEvaluator.
			/// </summary>
			public ShotEvaluator.Result shotResult;

			public bool IsHit
			{
				get { return hit.collider != null; }
			}
		}

		public static void Simulate(ProjectileData data, Vector3 origin, Vector3 direction, out SimulationResults[] results)
		{
			direction.Normalize();
			RaycastHit[] hits = Physics.RaycastAll(new Ray(origin, direction), data.MaxDistance, Physics.DefaultRaycastLayers);
			System.Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
			List<SimulationResults> list = new List<SimulationResults>();
			for (int i = 0; i < hits.Length && list.Count < data.MaxHits; i++)
			{
				ShotEvaluator evaluator = hits[i].collider.GetComponentInParent<ShotEvaluator>();
				list.Add(new SimulationResults
				{
					hit = hits[i],
					direction = direction,
					shotResult = evaluator != null ? evaluator.Evaluate(hits[i]) : null
				});
			}
			if (list.Count == 0)
			{
				RaycastHit miss = new RaycastHit { point = origin + direction * data.MaxDistance, normal = -direction, distance = data.MaxDistance };
				list.Add(new SimulationResults { hit = miss, direction = direction });
			}
			results = list.ToArray();
		}
	}
}
