using UnityEngine;

/// <summary>
/// Removes an effect when its life span is over.
/// </summary>
public class SimpleMover : MonoBehaviour
{
	public float LifeSpan = 1f;

	private float m_age;

	public void Init()
	{
		m_age = 0f;
	}

	void Update()
	{
		m_age += Time.deltaTime;
		if (m_age >= LifeSpan)
		{
			Destroy(gameObject);
		}
	}
}
