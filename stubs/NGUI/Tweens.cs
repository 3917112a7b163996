// Stand-in for NGUI's TweenAlpha and EventDelegate: once enabled, the tween fades from `from` to
// `to` over `duration` seconds of game time (the alpha goes to a UIWidget on the same object),
// then turns itself off and calls its onFinished delegates.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback callback;

	EventDelegate(Callback call) { callback = call; }

	/// <summary>Adds the callback to the list, once.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate d in list)
			if (d.callback == callback) return d;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	/// <summary>Calls each delegate of the list.</summary>
	internal static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d.callback != null) d.callback();
	}
}

public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float factor;

	/// <summary>The alpha the tween has reached.</summary>
	public float value { get; private set; } = 1f;

	void Update()
	{
		factor = duration > 0f ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1f;
		value = Mathf.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = new Color(widget.color.r, widget.color.g, widget.color.b, value);
		if (factor < 1f) return;
		factor = 0f;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}
