using UnityEngine;

/// <summary>
/// Moves an effect at a steady velocity and removes it when its life span is over.
/// </summary>
public class SimpleMover : MonoBehaviour
{
	public float LifeSpan = 1f;
	public Vector3 Velocity;

	private float m_age;

	public void Init()
	{
		m_age = 0f;
	}

	void Update()
	{
		transform.position += Velocity * Time.deltaTime;
		m_age += Time.deltaTime;
		if (m_age >= LifeSpan)
		{
			Destroy(gameObject);
		}
	}
}
