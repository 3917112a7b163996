// Stand-in for NGUI's UIGrid: Reposition lays the active children out in a line, one cell apart,
// in the order they were made, or by name (ordinal text order, so "10" comes before "2") when the
// grid is set to sort.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted;

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform child in transform)
			if (child.gameObject.activeSelf) list.Add(child);
		if (sorted) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		for (int i = 0; i < list.Count; i++)
		{
			Vector3 z = new Vector3(0f, 0f, list[i].localPosition.z);
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? z + new Vector3(cellWidth * i, 0f, 0f)
				: z + new Vector3(0f, -cellHeight * i, 0f);
		}
	}
}
