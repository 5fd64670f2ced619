using System;
using System.Collections.Generic;
using UnityEngine;

public static class ConfigDataUtil
{
	/// <summary>
	/// The rows of the data file at path (Resources, "Data/X"), one object of the file's row class
	/// each. A missing file logs an error and gives no rows; a malformed one throws a
	/// FormatException naming the path.
	/// </summary>
	public static List<object> LoadAndImportData(ResourceManager resourceManager, string path)
	{
		TextAsset asset = resourceManager.LoadAsset(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("No data at " + path);
			return new List<object>();
		}
		try
		{
			return XmlBridge.Importer.Import(asset.text);
		}
		catch (FormatException e)
		{
			throw new FormatException(path + ": " + e.Message, e);
		}
	}
}
