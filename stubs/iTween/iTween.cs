// Stand-in for the iTween tweening library: MoveBy and RotateBy over "time" seconds after
// "delay", once, looped or ping-pong ("loopType"); easing ("easeType") is taken as linear.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 m_amount;
	bool m_rotate;
	float m_time = 1f, m_delay, m_elapsed, m_done;
	string m_loop = "none";

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, false); }

	/// <summary>Amounts are whole turns: x = 0.25 turns a quarter round the x axis.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, true); }

	static void Launch(GameObject target, Hashtable args, bool rotate)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_rotate = rotate;
		tween.m_amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z")) * (rotate ? 360f : 1f);
		if (args.ContainsKey("time")) tween.m_time = Number(args, "time");
		tween.m_delay = Number(args, "delay");
		if (args.ContainsKey("loopType")) tween.m_loop = args["loopType"].ToString();
	}

	static float Number(Hashtable args, string key)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : 0f;
	}

	void Update()
	{
		if (m_delay > 0f) { m_delay -= Time.deltaTime; return; }
		m_elapsed += Time.deltaTime;
		float t = Mathf.Clamp01(m_elapsed / m_time);
		float delta = t - m_done;
		m_done = t;
		Vector3 step = m_amount * delta;
		if (m_rotate) transform.Rotate(step);
		else transform.Translate(step);
		if (t < 1f) return;
		if (m_loop == "none") { Destroy(this); return; }
		if (m_loop.ToLower() == "pingpong") m_amount = -m_amount;
		m_elapsed = 0f;
		m_done = 0f;
	}
}
