// Stand-in for the XmlBridge data importer: [Schema] marks the fields a data row fills, and Importer
// reads <Rows type="Class"><Row field="value" .../></Rows> into objects of that class.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;

namespace XmlBridge
{
	public enum SchemaAccess
	{
		Name,
		Shared,
		External,
	}

	/// <summary>Marks a field that a row fills; the importer here reads every such field alike, whatever the access.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class SchemaAttribute : Attribute
	{
		public SchemaAttribute(SchemaAccess access)
		{
		}
	}

	public static class Importer
	{
		/// <summary>
		/// One object per Row, in file order. A row leaves out fields it doesn't name (their defaults
		/// stay); an attribute with no [Schema] field of that name, a value that can't be read or a
		/// class that can't be found throws a FormatException.
		/// </summary>
		public static List<object> Import(string xml)
		{
			XElement root;
			try
			{
				root = XDocument.Parse(xml).Root;
			}
			catch (XmlException e)
			{
				throw new FormatException(e.Message, e);
			}
			if (root.Name.LocalName != "Rows")
			{
				throw new FormatException("the data's root is " + root.Name.LocalName + ", not Rows");
			}
			string typeName = (string)root.Attribute("type");
			Type type = typeName == null ? null : FindType(typeName);
			if (type == null)
			{
				throw new FormatException("no row class '" + typeName + "'");
			}
			Dictionary<string, FieldInfo> fields = SchemaFields(type);
			List<object> rows = new List<object>();
			foreach (XElement e in root.Elements())
			{
				if (e.Name.LocalName != "Row")
				{
					throw new FormatException("unexpected element " + e.Name.LocalName);
				}
				object row = Activator.CreateInstance(type, true);
				foreach (XAttribute a in e.Attributes())
				{
					FieldInfo field;
					if (!fields.TryGetValue(a.Name.LocalName, out field))
					{
						throw new FormatException(type.Name + " has no schema field " + a.Name.LocalName);
					}
					field.SetValue(row, Parse(field.FieldType, a.Value, type.Name + "." + field.Name));
				}
				rows.Add(row);
			}
			return rows;
		}

		/// <summary>The [Schema] fields of the class and its bases, public or not, by name.</summary>
		static Dictionary<string, FieldInfo> SchemaFields(Type type)
		{
			Dictionary<string, FieldInfo> fields = new Dictionary<string, FieldInfo>();
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsDefined(typeof(SchemaAttribute), false) && !fields.ContainsKey(f.Name))
					{
						fields.Add(f.Name, f);
					}
				}
			}
			return fields;
		}

		static Type FindType(string name)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(name);
				if (t != null)
				{
					return t;
				}
			}
			return null;
		}

		static object Parse(Type t, string value, string where)
		{
			if (t.IsArray)
			{
				string[] parts = value.Length == 0 ? new string[0] : value.Split(';');
				Array arr = Array.CreateInstance(t.GetElementType(), parts.Length);
				for (int i = 0; i < parts.Length; i++)
				{
					arr.SetValue(Parse(t.GetElementType(), parts[i].Trim(), where), i);
				}
				return arr;
			}
			try
			{
				if (t == typeof(string)) return value;
				if (t.IsEnum)
				{
					if (!Enum.IsDefined(t, value)) throw new FormatException();
					return Enum.Parse(t, value);
				}
				if (t == typeof(bool)) return bool.Parse(value);
				return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
			}
			catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
			{
				throw new FormatException(where + ": can't read '" + value + "' as " + t.Name);
			}
		}
	}
}
