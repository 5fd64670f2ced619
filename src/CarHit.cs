using UnityEngine;

/// <summary>
/// A parked car that can be shot or blown up: when its health runs out it catches fire and
/// explodes, its wreck staying.
/// </summary>
public class CarHit : MonoBehaviour
{
	public float health = 100f;
	public float bombDistance = 5f;
	/// <summary>
	/// The car's fire, shown once it has exploded.
	/// </summary>
	public GameObject fire;

	private bool m_exploded;

	public void Hit(float damage)
	{
		if (m_exploded)
		{
			return;
		}
		health -= damage;
		if (health <= 0f)
		{
			m_exploded = true;
			if (fire != null)
			{
				fire.SetActive(true);
			}
			Exploder exploder = gameObject.AddComponent<Exploder>();
			exploder.bombDistance = bombDistance;
			exploder.bombType = Exploder.BombType.DontDestroy;
			exploder.Bomb();
		}
	}
}
