// Stand-in for UnityEngine.GameObject: components, activation, Find, messages, tag and layer.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Internal;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keepOnLoad;
		internal bool m_inScene;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type t in components) AddComponent(t);
		}

		/// <summary>A new object; outside the scene (a prefab's template, a copy being built) unless addToScene.</summary>
		internal GameObject(string name, bool addToScene)
		{
			this.name = name;
			m_components.Add(new Transform { m_gameObject = this });
			if (addToScene) Engine.AddToScene(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Takes any string; Unity throws when the tag is not one defined in the project's tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Takes any number; Unity accepts only layers 0 to 31 and rejects others with an error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_inScene || m_destroyed) return false;
				for (Transform t = transform; t != null; t = t.parent)
					if (!t.gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (before != activeInHierarchy) Engine.ActivationChanged(this, !before);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			// Components named by RequireComponent on the type are not added here, unlike Unity,
			// which adds them along with the new one.
			Component c = AddComponentInternal(type);
			if (activeInHierarchy) Engine.Awaken(c);
			return c;
		}

		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
			return null;
		}

		public T[] GetComponents<T>() { return GetComponents(typeof(T)).ConvertAll(c => (T)(object)c).ToArray(); }

		internal List<Component> GetComponents(Type type)
		{
			return m_components.FindAll(c => type.IsInstanceOfType(c) && !c.m_destroyed);
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> all = Collect(type, includeInactive);
			return all.Count > 0 ? all[0] : null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return Collect(typeof(T), includeInactive).ConvertAll(c => (T)(object)c).ToArray();
		}

		/// <summary>
		/// Inactive objects are searched too; Unity's call without includeInactive returns only
		/// components on active objects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				Component c = t.gameObject.GetComponent(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		List<Component> Collect(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			if (!includeInactive && !m_activeSelf) return found;
			foreach (GameObject go in Engine.Subtree(this, includeInactive)) found.AddRange(go.GetComponents(type));
			return found;
		}

		/// <summary>
		/// Inactive objects still get the message here, whereas Unity sends no message to an
		/// inactive object.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed && Messages.Send(mb, methodName, value)) received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		/// <summary>Finds an active object by name, or by path from a root ("A/B/C", or "/A/B").</summary>
		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject root in Engine.Roots())
				{
					if (root.name != parts[0] || !root.activeInHierarchy) continue;
					Transform t = parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Engine.AllSceneObjects(false))
				if (go.name == name) return go;
			return null;
		}

		internal override void DestroyNow() { Engine.DestroyGameObject(this); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	/// <summary>Calls the engine's messages (Awake, Update, OnClick, ...) by name, public or not.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo[] Find(Type type, string name)
		{
			if (s_cache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() || SameSignature(x, m)))
						list.Add(m);
			found = list.ToArray();
			s_cache[(type, name)] = found;
			return found;
		}

		static bool SameSignature(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		/// <summary>Calls the message on one behaviour; false when it has no such method.</summary>
		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			MethodInfo[] methods = Find(target.GetType(), name);
			if (methods.Length == 0) return false;
			MethodInfo method = Array.Find(methods, m => m.GetParameters().Length == 1 && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				?? Array.Find(methods, m => m.GetParameters().Length == 0);
			if (method == null) return false;
			Invoke(target, method, method.GetParameters().Length == 1 ? new[] { value } : null);
			return true;
		}

		/// <summary>Calls the method, logging what it throws; a coroutine it returns is started.</summary>
		internal static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
		{
			try
			{
				if (method.Invoke(target, args) is System.Collections.IEnumerator routine) target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
