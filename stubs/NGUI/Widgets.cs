// Stand-in for the NGUI widgets the game sets: labels, sprites and their colours, progress bars,
// toggles, buttons and sprite animations. They draw nothing; they keep what the game gives them,
// for the host to read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	float fill = 1f;

	public float fillAmount
	{
		get { return fill; }
		set { fill = Mathf.Clamp01(value); }
	}
}

/// <summary>A bar (fuel, combo, boss life, timers): keeps its value between 0 and 1.</summary>
public class UIProgressBar : MonoBehaviour
{
	float current = 1f;

	public float value
	{
		get { return current; }
		set { current = Mathf.Clamp01(value); }
	}
}

/// <summary>A check box or an option of a set. A tap checks it; a tap on a checked one clears it
/// only when optionCanBeNone is set (a set of options may then have none chosen).</summary>
public class UIToggle : MonoBehaviour
{
	public bool value;
	public bool optionCanBeNone;

	void OnClick()
	{
		if (!enabled) return;
		if (!value) value = true;
		else if (optionCanBeNone) value = false;
	}
}

/// <summary>A button. isEnabled turns its colliders on and off, so that taps reach it or not.</summary>
public class UIButton : MonoBehaviour
{
	bool on = true;

	public bool isEnabled
	{
		get { return on && enabled; }
		set
		{
			on = value;
			foreach (Collider c in GetComponents<Collider>()) c.enabled = value;
			foreach (Collider2D c in GetComponents<Collider2D>()) c.enabled = value;
		}
	}
}

/// <summary>A flip-book sprite animation (the boss bars' blink): the game only turns it on and off.</summary>
public class UISpriteAnimation : MonoBehaviour
{
}

/// <summary>Lets a row drag its scroll view; nothing scrolls here.</summary>
public class UIDragScrollView : MonoBehaviour
{
}
