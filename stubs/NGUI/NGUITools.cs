// Stand-in for NGUI's NGUITools and BetterList<T>: AddChild copies a prefab under a parent,
// SetActive turns an object on or off, FindCameraForLayer finds the camera that draws a layer.
using UnityEngine;

public static class NGUITools
{
	/// <summary>A copy of the prefab as a child of the parent, at the parent's origin, on its layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			go.layer = parent.layer;
		}
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActive(state);
	}

	/// <summary>The camera on the layer; cameras here draw every layer, so otherwise the first
	/// enabled camera of the scene. Null when there is none.</summary>
	public static Camera FindCameraForLayer(int layer)
	{
		Camera first = null;
		foreach (GameObject go in EngineHost.Objects)
		{
			Camera c = go.GetComponent<Camera>();
			if (c == null || !c.enabled || !go.activeInHierarchy) continue;
			if (go.layer == layer) return c;
			if (first == null) first = c;
		}
		return first;
	}
}

/// <summary>A growing list with a public size, as NGUI's BetterList.</summary>
public class BetterList<T>
{
	T[] buffer = new T[8];
	public int size;

	public T this[int i] { get { return buffer[i]; } }

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length * 2);
		buffer[size++] = item;
	}

	public void Clear() { size = 0; }
}
