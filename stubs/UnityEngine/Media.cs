// Stand-in for UnityEngine's cameras, animation, animators, audio, renderers, lights and assets: they
// hold their settings and record what plays; nothing is drawn or heard. Gizmos and GUILayout draw nothing.
using System;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 1f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllSceneObjects(false))
					if (go.tag == "MainCamera")
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		float HalfHeightAt(float distance)
		{
			return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		/// <summary>Screen pixels (0,0 at the bottom left); z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeightAt(v.z);
			if (h == 0f) h = 1e-6f;
			return new Vector3((v.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (v.y / h + 1f) * 0.5f * pixelHeight, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z);
			Vector3 v = new Vector3((position.x / pixelWidth * 2f - 1f) * h * aspect, (position.y / pixelHeight * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * v;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 origin = orthographic ? near : transform.position;
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(origin, orthographic ? transform.forward : far - origin);
		}
	}

	/// <summary>Plays named clips; each lasts its length from <see cref="clips"/> ("name:seconds;..."), else one second.</summary>
	public class Animation : Behaviour, IEngineTick
	{
		public string clips = "";
		internal string m_playing;
		internal float m_left;

		public bool isPlaying { get { return m_playing != null; } }

		public bool Play(string animation)
		{
			if (string.IsNullOrEmpty(animation)) return false;
			m_playing = animation;
			m_left = Length(animation);
			return true;
		}

		internal float Length(string animation)
		{
			foreach (string part in clips.Split(';'))
			{
				string[] kv = part.Split(':');
				if (kv[0].Trim() == animation && kv.Length > 1) return float.Parse(kv[1], System.Globalization.CultureInfo.InvariantCulture);
			}
			return 1f;
		}

		void IEngineTick.EngineTick(float deltaTime)
		{
			if (m_playing == null) return;
			m_left -= deltaTime;
			if (m_left <= 0f) m_playing = null;
		}
	}

	/// <summary>Records the bool parameters set on it; parameters are named by StringToHash.</summary>
	public class Animator : Behaviour
	{
		internal readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();

		/// <summary>A stable hash of the name (FNV-1a).</summary>
		public static int StringToHash(string name)
		{
			unchecked
			{
				uint h = 2166136261;
				foreach (char c in name) h = (h ^ c) * 16777619;
				return (int)h;
			}
		}

		public void SetBool(int id, bool value) { m_bools[id] = value; }
	}

	public class AudioClip : Object
	{
		public float length { get { return 0f; } }
	}

	/// <summary>Records the clip playing; a clip that doesn't loop ends after its length. No sound.</summary>
	public class AudioSource : Behaviour, IEngineTick
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		internal AudioClip m_playing;
		float m_time;

		public bool isPlaying { get { return m_playing != null; } }

		public void Play()
		{
			m_playing = clip;
			m_time = 0f;
		}

		public void Stop() { m_playing = null; }

		void IEngineTick.EngineTick(float deltaTime)
		{
			if (m_playing == null || loop) return;
			m_time += deltaTime;
			if (m_time >= m_playing.length) m_playing = null;
		}
	}

	public struct Keyframe
	{
		public float time, value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>A curve through its keys, straight between them (tangents are not kept), flat past the ends.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() { keys = new Keyframe[0]; }

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public float Evaluate(float time)
		{
			if (keys == null || keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
				{
					Keyframe a = keys[i - 1], b = keys[i];
					return b.time > a.time ? Mathf.Lerp(a.value, b.value, (time - a.time) / (b.time - a.time)) : b.value;
				}
			return keys[keys.Length - 1].value;
		}
	}

	public class Texture : Object { }

	public class Material : Object
	{
		public int renderQueue = 2000;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[] { new Material() };

		/// <summary>The world box around a unit box at the object.</summary>
		public Bounds bounds { get { return transform.TransformBounds(new Bounds(Vector3.zero, Vector3.one)); } }
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public class TrailRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class GUILayout
	{
		public static void Label(string text) { }

		public static bool Button(string text) { return false; }

		public static void BeginHorizontal() { }

		public static void EndHorizontal() { }
	}
}
