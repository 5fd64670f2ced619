// Stands in for NGUI's UISpriteAnimation: while enabled it shows the sprites named in frames on its
// object's sprite, framesPerSecond of them a second, looped. (NGUI takes the names from the
// atlas by a prefix; there is no atlas here, so the prefab lists them.)
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string[] frames = new string[0];
	float m_time;
	int m_index;

	void OnEnable()
	{
		m_time = 0f;
		m_index = 0;
	}

	void Update()
	{
		UISprite sprite = GetComponent<UISprite>();
		if (sprite == null || frames.Length == 0 || framesPerSecond <= 0) return;
		m_time += Time.deltaTime;
		float frame = 1f / framesPerSecond;
		while (m_time >= frame)
		{
			m_time -= frame;
			m_index = (m_index + 1) % frames.Length;
		}
		sprite.spriteName = frames[m_index];
	}
}
