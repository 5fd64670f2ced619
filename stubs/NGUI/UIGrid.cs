// Stands in for NGUI's UIGrid: lays its active children out in cells, left to right (or top to
// bottom) from its origin, all on one line. It lays them out in the first Update after it is
// enabled and then turns itself off; repositionNow turns it on again.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	public bool repositionNow
	{
		get { return enabled; }
		set { if (value) enabled = true; }
	}

	void Update()
	{
		Reposition();
		enabled = false;
	}

	/// <summary>The active children in their order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) list.Add(child);
		return list;
	}

	/// <summary>The index-th active child, or null when there is none.</summary>
	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index >= 0 && index < list.Count ? list[index] : null;
	}

	public int GetIndex(Transform trans) { return GetChildList().IndexOf(trans); }

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in GetChildList())
		{
			Vector3 p = t.localPosition;
			p.x = arrangement == Arrangement.Horizontal ? cellWidth * i : 0f;
			p.y = arrangement == Arrangement.Horizontal ? 0f : -cellHeight * i;
			t.localPosition = p;
			i++;
		}
	}
}
