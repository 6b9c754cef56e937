// Stands in for NGUI's UIGrid and UIWrapContent: they lay their children out in cells.
// UIGrid: active children in order, one cell each (cellWidth x cellHeight), along a row (Horizontal) or
// down a column (Vertical), wrapping after maxPerLine; at Start and on Reposition.
// UIWrapContent: its children in name order, itemSize apart, each one told (onInitializeItem) which item
// of the list (realIndex, 0, -1, -2 ... going down) it shows when that index lies in [minIndex, maxIndex].
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	void Start() { Reposition(); }

	public void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
	}
}

public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

	public int itemSize = 100;
	public bool horizontal;
	public int minIndex;
	public int maxIndex;
	public OnInitializeItem onInitializeItem;

	/// <summary>Puts the children in name order, one item apart, and has each shown item filled.</summary>
	public void SortAlphabetically()
	{
		List<Transform> children = transform.Cast<Transform>().OrderBy(t => t.name, StringComparer.Ordinal).ToList();
		for (int i = 0; i < children.Count; i++)
		{
			Transform t = children[i];
			t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, 0f) : new Vector3(0f, -i * itemSize, 0f);
			int realIndex = Mathf.RoundToInt((horizontal ? t.localPosition.x : t.localPosition.y) / itemSize);
			if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
				onInitializeItem?.Invoke(t.gameObject, i, realIndex);
		}
	}
}
