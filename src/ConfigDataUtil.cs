using System.Collections.Generic;
using UnityEngine;

public static class ConfigDataUtil
{
	/// <summary>
	/// The rows of the data file at path (Resources, "Data/X"), one object of the file's row class
	/// each. A missing file logs an error and gives no rows.
	/// </summary>
	public static List<object> LoadAndImportData(ResourceManager resourceManager, string path)
	{
		TextAsset asset = resourceManager.LoadAsset(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("No data at " + path);
			return new List<object>();
		}
		return XmlBridge.Importer.Import(asset.text);
	}
}
