// Part of the engine stand-in: Instantiate's deep copy of a hierarchy. Serialized fields are
// copied, and references that point into the copied tree point at the copies, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Internal
{
	internal static class Cloner
	{
		static readonly Assembly s_engine = typeof(Object).Assembly;

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = CopyObjects(source, map);
			foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
				if (pair.Key is Component c && !(c is Transform))
					CopyFields(c, (Component)pair.Value, map);
			return copy;
		}

		static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.m_activeSelf = source.m_activeSelf;
			copy.tag = source.tag;
			copy.layer = source.layer;
			Transform st = source.transform, ct = copy.transform;
			ct.m_localPosition = st.m_localPosition;
			ct.m_localRotation = st.m_localRotation;
			ct.m_localScale = st.m_localScale;
			map[source] = copy;
			map[st] = ct;
			foreach (Component c in source.m_components)
				if (!(c is Transform) && !c.m_destroyed) map[c] = copy.AddComponentInternal(c.GetType());
			foreach (Transform child in st.m_children)
			{
				if (child.gameObject.m_destroyed) continue;
				GameObject cc = CopyObjects(child.gameObject, map);
				cc.transform.m_parent = ct;
				ct.m_children.Add(cc.transform);
			}
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).m_enabled = b.m_enabled;
			foreach (FieldInfo f in Fields(from.GetType()))
				f.SetValue(to, Convert(f.GetValue(from), map));
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_fields = new Dictionary<Type, List<FieldInfo>>();

		/// <summary>The fields a copy takes: all of a stand-in's own, the serialized ones of the game's.</summary>
		static List<FieldInfo> Fields(Type type)
		{
			if (s_fields.TryGetValue(type, out List<FieldInfo> list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool engineOwn = t.Assembly == s_engine;
					if (engineOwn || IsSerialized(f)) list.Add(f);
				}
			s_fields[type] = list;
			return list;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsStatic) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (t.Assembly == s_engine && t.IsValueType) return true;
			// Every [Serializable] type passes, Dictionary included, and so do arrays of arrays
			// and lists of lists; Unity's serializer copies none of these, so its copy keeps such
			// fields at their initial values.
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface;
		}

		static object Convert(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				// A null field stays null here, whereas Unity gives a null field of a serializable
				// custom class a new default instance.
				case null: return null;
				case Object o: return map.TryGetValue(o, out Object copy) ? copy : o;
				case string _: return value;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Convert(a.GetValue(i), map), i);
					return na;
				case IList l when value.GetType().IsGenericType:
					IList nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l) nl.Add(Convert(item, map));
					return nl;
			}
			Type type = value.GetType();
			if (type.IsValueType || !type.IsSerializable) return value;
			// The clone keeps the value's runtime type; Unity, without SerializeReference,
			// rebuilds it as the field's declared type.
			object clone = Activator.CreateInstance(type, true);
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized) f.SetValue(clone, Convert(f.GetValue(value), map));
			return clone;
		}
	}
}
