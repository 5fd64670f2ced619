// The host API of the stand-in engine (not part of Unity's): the scene, the frame loop, messages,
// destruction, level loads, and the player's and the tests' hands (Tap, Drag, Key, Dump).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace UnityEngine.Internal
{
	/// <summary>A component that the engine itself advances every frame (navigation, physics, animation).</summary>
	internal interface IEngineTick
	{
		void EngineTick(float deltaTime);
	}

	/// <summary>A component that shows something in Engine.Dump (a label's text, a sprite's name).</summary>
	public interface IDescribed
	{
		string Describe();
	}

	/// <summary>A serialized value that a prefab attribute sets from text naming objects by path (an NGUI event delegate).</summary>
	internal interface IPrefabValue
	{
		void Read(string text, Func<string, GameObject> find);
	}

	public static class Engine
	{
		internal class PendingInvoke
		{
			public string method;
			public float at;
		}

		class PendingDestroy
		{
			public Object target;
			public float at;
		}

		static readonly List<GameObject> s_roots = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly HashSet<MonoBehaviour> s_tracked = new HashSet<MonoBehaviour>();
		static readonly List<Component> s_ticking = new List<Component>();
		static readonly List<PendingDestroy> s_destroy = new List<PendingDestroy>();
		static Action s_loadStart;
		static AsyncOperation s_pendingLoad;
		static string s_pendingLevel;

		internal static float s_time, s_deltaTime, s_realtime, s_unscaledDeltaTime, s_timeScale = 1f;

		/// <summary>Errors and exceptions logged by the game since the last Reset.</summary>
		public static readonly List<string> Errors = new List<string>();

		/// <summary>Set when Application.Quit is called.</summary>
		public static bool QuitRequested { get; private set; }

		/// <summary>Starts the game: loadStart creates the start objects, again at each level load.</summary>
		public static void Boot(Action loadStart)
		{
			s_loadStart = loadStart;
			loadStart();
		}

		/// <summary>Clears the whole scene and all engine state.</summary>
		public static void Reset()
		{
			foreach (GameObject root in s_roots.ToArray()) DestroyGameObject(root);
			s_roots.Clear();
			s_behaviours.Clear();
			s_tracked.Clear();
			s_ticking.Clear();
			s_destroy.Clear();
			s_loadStart = null;
			s_pendingLoad = null;
			s_time = s_deltaTime = s_realtime = s_unscaledDeltaTime = 0f;
			s_timeScale = 1f;
			Errors.Clear();
			QuitRequested = false;
			Input.Clear();
			Resources.ClearCache();
			PlayerPrefs.Unload();
		}

		/// <summary>Runs frames of 1/30 second for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds * 30f));
			for (int i = 0; i < frames && !QuitRequested; i++) Step(1f / 30f);
		}

		/// <summary>Runs one frame of the given length of unscaled time.</summary>
		public static void Step(float seconds)
		{
			// A load asked for between frames (by a tap, as from the last frame's input) happens first,
			// after the destroys asked for with it, as they end that input's frame.
			if (s_pendingLoad != null && s_pendingLoad.m_allowActivation)
			{
				DestroyDue();
				LoadLevelNow();
			}
			s_unscaledDeltaTime = seconds;
			s_realtime += seconds;
			s_deltaTime = seconds * s_timeScale;
			s_time += s_deltaTime;

			foreach (Component c in s_ticking.ToArray())
				if (!c.m_destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled))
					((IEngineTick)c).EngineTick(s_deltaTime);
			Physics.DetectContacts();

			MonoBehaviour[] all = s_behaviours.ToArray();
			StartNew();
			foreach (MonoBehaviour mb in all)
				if (Live(mb) && mb.enabled && mb.m_started) Messages.Send(mb, "Update", null);

			foreach (MonoBehaviour mb in s_tracked.ToArray()) RunInvokesAndCoroutines(mb, false);
			foreach (MonoBehaviour mb in all)
				if (Live(mb) && mb.enabled && mb.m_started) Messages.Send(mb, "LateUpdate", null);
			// Behaviours made live during this frame start before its end-of-frame coroutines, as the engine does.
			StartNew();
			foreach (MonoBehaviour mb in s_tracked.ToArray()) RunInvokesAndCoroutines(mb, true);

			Input.EndFrame();
			DestroyDue();
			if (s_pendingLoad != null && s_pendingLoad.m_allowActivation) LoadLevelNow();
		}

		static void StartNew()
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (Live(mb) && mb.enabled && !mb.m_started)
				{
					mb.m_started = true;
					Messages.Send(mb, "Start", null);
				}
		}

		static void DestroyDue()
		{
			foreach (PendingDestroy d in s_destroy.ToArray())
				if (d.at <= s_time)
				{
					s_destroy.Remove(d);
					Object.DestroyImmediate(d.target);
				}
		}

		static bool Live(MonoBehaviour mb) { return !mb.m_destroyed && mb.gameObject.activeInHierarchy; }

		static void RunInvokesAndCoroutines(MonoBehaviour mb, bool endOfFrame)
		{
			if (mb.m_destroyed) { s_tracked.Remove(mb); return; }
			if (!mb.gameObject.activeInHierarchy) return;
			if (!endOfFrame)
			{
				foreach (PendingInvoke inv in mb.m_invokes.ToArray())
				{
					if (inv.at > s_time || !mb.m_invokes.Contains(inv)) continue;
					mb.m_invokes.Remove(inv);
					if (!Messages.Send(mb, inv.method, null)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
				}
			}
			foreach (Coroutine c in mb.m_coroutines.ToArray())
			{
				if (c.m_done || c.WaitsForEndOfFrame != endOfFrame || !c.Ready) continue;
				c.Advance();
			}
			mb.m_coroutines.RemoveAll(c => c.m_done);
			if (mb.m_coroutines.Count == 0 && mb.m_invokes.Count == 0) s_tracked.Remove(mb);
		}

		internal static void Track(MonoBehaviour mb) { s_tracked.Add(mb); }

		// ---- the scene ----

		internal static void AddToScene(GameObject go)
		{
			if (go.m_inScene) return;
			foreach (GameObject o in Subtree(go, true)) o.m_inScene = true;
			if (go.transform.parent == null) AddRoot(go);
			if (go.activeInHierarchy) ActivationChanged(go, true);
		}

		internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }

		internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }

		internal static IEnumerable<GameObject> Roots() { return s_roots.ToArray(); }

		internal static IEnumerable<GameObject> AllSceneObjects(bool includeInactive)
		{
			foreach (GameObject root in s_roots.ToArray())
				if (includeInactive || root.m_activeSelf)
					foreach (GameObject go in Subtree(root, includeInactive))
						yield return go;
		}

		/// <summary>The object and its descendants, depth first; inactive children only when asked.</summary>
		internal static List<GameObject> Subtree(GameObject go, bool includeInactive)
		{
			List<GameObject> list = new List<GameObject>();
			if (!go.m_destroyed) list.Add(go);
			foreach (Transform child in go.transform.m_children.ToArray()) AddSubtree(child.gameObject, includeInactive, list);
			return list;
		}

		static void AddSubtree(GameObject go, bool includeInactive, List<GameObject> list)
		{
			if (go.m_destroyed || (!includeInactive && !go.m_activeSelf)) return;
			list.Add(go);
			foreach (Transform child in go.transform.m_children.ToArray()) AddSubtree(child.gameObject, includeInactive, list);
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			foreach (GameObject o in Subtree(go, false))
				foreach (Component c in o.m_components.ToArray())
				{
					if (c.m_destroyed) continue;
					if (active) Awaken(c);
					else if (c is MonoBehaviour mb && mb.m_enableCalled)
					{
						mb.m_enableCalled = false;
						mb.StopAllCoroutines();
						Messages.Send(mb, "OnDisable", null);
					}
				}
		}

		/// <summary>Awake (once) and OnEnable of a component whose object is active in the scene.</summary>
		internal static void Awaken(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (!mb.m_awoken)
				{
					mb.m_awoken = true;
					s_behaviours.Add(mb);
					Messages.Send(mb, "Awake", null);
				}
				if (mb.m_enabled && !mb.m_enableCalled && !mb.m_destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.m_enableCalled = true;
					Messages.Send(mb, "OnEnable", null);
				}
			}
			else if (c is IEngineTick && !s_ticking.Contains(c)) s_ticking.Add(c);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.m_awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_enabled) Awaken(mb);
			else if (mb.m_enableCalled)
			{
				mb.m_enableCalled = false;
				Messages.Send(mb, "OnDisable", null);
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object target, float delay)
		{
			s_destroy.Add(new PendingDestroy { target = target, at = s_time + Math.Max(0f, delay) });
		}

		internal static void DestroyGameObject(GameObject go)
		{
			if (go.m_destroyed) return;
			List<GameObject> all = Subtree(go, true);
			foreach (GameObject o in all)
				foreach (Component c in o.m_components.ToArray()) Retire(c);
			foreach (GameObject o in all)
			{
				o.m_destroyed = true;
				foreach (Component c in o.m_components) c.m_destroyed = true;
			}
			if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
			else s_roots.Remove(go);
		}

		internal static void DestroyComponent(Component c)
		{
			if (c.m_destroyed) return;
			Retire(c);
			c.m_destroyed = true;
			c.gameObject.m_components.Remove(c);
		}

		static void Retire(Component c)
		{
			s_ticking.Remove(c);
			if (!(c is MonoBehaviour mb)) return;
			mb.StopAllCoroutines();
			mb.CancelInvoke();
			if (mb.m_enableCalled)
			{
				mb.m_enableCalled = false;
				Messages.Send(mb, "OnDisable", null);
			}
			if (mb.m_awoken) Messages.Send(mb, "OnDestroy", null);
			s_behaviours.Remove(mb);
			s_tracked.Remove(mb);
		}

		// ---- levels ----

		internal static AsyncOperation RequestLoad(string level)
		{
			s_pendingLoad = new AsyncOperation();
			s_pendingLevel = level;
			return s_pendingLoad;
		}

		static void LoadLevelNow()
		{
			AsyncOperation op = s_pendingLoad;
			s_pendingLoad = null;
			foreach (GameObject root in s_roots.ToArray())
				if (!root.m_keepOnLoad) DestroyGameObject(root);
			s_destroy.RemoveAll(d => d.target == null);
			s_loadStart?.Invoke();
			int index;
			int.TryParse(s_pendingLevel, out index);
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (Live(mb)) Messages.Send(mb, "OnLevelWasLoaded", index);
			op.m_done = true;
		}

		internal static void Quit() { QuitRequested = true; }

		internal static void LogError(string message) { Errors.Add(message); }

		// ---- the player's and the tests' hands ----

		/// <summary>
		/// Finds an active object by its hierarchy path from a root. "Name[2]" in the path is the third
		/// active object of that name there, to tell same-named siblings (list cells) apart.
		/// </summary>
		public static GameObject Get(string path)
		{
			if (!path.Contains("]")) return GameObject.Find(path.Contains("/") ? path : path + "/");
			IEnumerable<GameObject> level = Roots();
			GameObject go = null;
			foreach (string part in path.Split('/'))
			{
				int open = part.LastIndexOf('[');
				bool indexed = open > 0 && part.EndsWith("]");
				string name = indexed ? part.Substring(0, open) : part;
				int index = indexed ? int.Parse(part.Substring(open + 1, part.Length - open - 2)) : 0;
				go = level.Where(g => g.name == name && g.m_activeSelf && !g.m_destroyed).ElementAtOrDefault(index);
				if (go == null) return null;
				level = go.transform.m_children.Select(c => c.gameObject).ToArray();
			}
			return go;
		}

		/// <summary>Touches the object at the path as a finger would: OnPress(true), OnPress(false), OnClick.</summary>
		public static bool Tap(string path)
		{
			GameObject go = Touchable(path);
			if (go == null) return false;
			Input.BeginTouch(go);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			if (!go.m_destroyed) go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		/// <summary>Drags on the object at the path by (dx, dy) pixels, in a few frames.</summary>
		public static bool Drag(string path, float dx, float dy)
		{
			GameObject go = Touchable(path);
			if (go == null) return false;
			Input.BeginTouch(go);
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			const int steps = 5;
			for (int i = 0; i < steps && !go.m_destroyed; i++)
			{
				Input.MoveTouch(new Vector2(dx / steps, dy / steps));
				go.SendMessage("OnDrag", new Vector2(dx / steps, dy / steps), SendMessageOptions.DontRequireReceiver);
				Step(1f / 30f);
			}
			if (!go.m_destroyed) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			return true;
		}

		static GameObject Touchable(string path)
		{
			GameObject go = Get(path);
			Collider col = go != null ? go.GetComponent<Collider>() : null;
			if (go == null || col == null || !col.enabled)
			{
				Console.Error.WriteLine(go == null ? "no active object at " + path : "nothing to touch at " + path);
				return null;
			}
			return go;
		}

		/// <summary>Holds the key down for the next frame.</summary>
		public static void Key(KeyCode key) { Input.Press(key); }

		/// <summary>The active tree under the path (all roots when empty), with labels' texts and sprites' names.</summary>
		public static string Dump(string path = null)
		{
			StringBuilder sb = new StringBuilder();
			if (string.IsNullOrEmpty(path))
			{
				foreach (GameObject root in s_roots.ToArray())
					if (root.m_activeSelf) Dump(root, 0, sb);
			}
			else
			{
				GameObject go = Get(path);
				if (go == null) sb.AppendLine("no active object at " + path);
				else Dump(go, 0, sb);
			}
			return sb.ToString();
		}

		static void Dump(GameObject go, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(go.name);
			foreach (Component c in go.m_components)
				if (c is IDescribed d && (!(c is Behaviour b) || b.enabled))
				{
					string text = d.Describe();
					if (!string.IsNullOrEmpty(text)) sb.Append("  ").Append(text);
				}
			sb.AppendLine();
			foreach (Transform child in go.transform.m_children)
				if (child.gameObject.m_activeSelf) Dump(child.gameObject, depth + 1, sb);
		}
	}
}
