// Stand-in for the HUD Text asset: HUDText (the floating numbers and words over enemies and the
// hero), HUDRoot (the UI object the texts are made under) and UIFollowTarget (keeps a text over
// the object it belongs to). Nothing is drawn; each text shown is kept for the host to read.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public float stay;
		public float time;
	}

	/// <summary>Every text shown by any HUDText since the last Reset, in order.</summary>
	public static readonly List<Entry> Shown = new List<Entry>();

	public Color effectColor = Color.black;

	/// <summary>The texts this HUDText has shown.</summary>
	public List<Entry> entries = new List<Entry>();

	public static void Reset() { Shown.Clear(); }

	/// <summary>Shows a number or a word in the colour for the given seconds.</summary>
	public void Add(object obj, Color c, float stayDuration)
	{
		Entry e = new Entry { text = obj == null ? "" : obj.ToString(), color = c, stay = stayDuration, time = Time.time };
		entries.Add(e);
		Shown.Add(e);
	}
}

/// <summary>Put on the UI object that floating texts are made under; go is that object.</summary>
public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }
}

/// <summary>Keeps its object at the target's position each frame while the target lives.</summary>
public class UIFollowTarget : MonoBehaviour
{
	public Transform target;

	void LateUpdate()
	{
		if (target != null) transform.position = target.position;
	}
}
