// Stand-in for Easy Touch's EasyJoystick and MovingJoystick: an on-screen stick whose events the
// game subscribes to. No finger is read here: the host (example or test) moves and releases a
// stick with Move/Release, which raise On_JoystickMoveStart (first move of a touch),
// On_JoystickMove and On_JoystickTouchUp (with the last axis) as the stick would. An inactive or
// disabled stick raises nothing. inverseXAxis mirrors the x that the stick reports. When
// controlledObject is set, each move also translates it by axis * speed * deltaTime, as the
// stick's direct control does.
using UnityEngine;

public class MovingJoystick
{
	public EasyJoystick joystick;
	public Vector2 joystickAxis;

	/// <summary>The stick's angle, measured from straight up towards the right.</summary>
	public float Axis2Angle(bool inDegree)
	{
		float angle = Mathf.Atan2(joystickAxis.x, joystickAxis.y);
		return inDegree ? angle * Mathf.Rad2Deg : angle;
	}
}

public class EasyJoystick : MonoBehaviour
{
	public delegate void JoystickHandler(MovingJoystick move);

	public static event JoystickHandler On_JoystickMoveStart;
	public static event JoystickHandler On_JoystickMove;
	public static event JoystickHandler On_JoystickTouchUp;

	public float deadZone = 20f;
	public bool inverseXAxis;
	public bool inverseYAxis;
	public Vector2 speed = new Vector2(1f, 1f);
	public bool DynamicJoystick;
	public bool showTouch = true;
	/// <summary>Set by the scene: the object the stick moves directly, if any.</summary>
	public Transform controlledObject;

	/// <summary>The axis the stick is held at; zero when released.</summary>
	public Vector2 JoystickAxis { get; private set; }
	/// <summary>Whether a touch holds the stick.</summary>
	public bool IsHeld { get; private set; }

	/// <summary>Forgets every subscriber: a fresh device for a test.</summary>
	public static void Reset()
	{
		On_JoystickMoveStart = null;
		On_JoystickMove = null;
		On_JoystickTouchUp = null;
	}

	/// <summary>The live, active and enabled stick with this object name, or null.</summary>
	public static EasyJoystick Find(string joystickName)
	{
		foreach (GameObject go in EngineHost.Objects)
		{
			if (go.name != joystickName || !go.activeInHierarchy) continue;
			EasyJoystick j = go.GetComponent<EasyJoystick>();
			if (j != null && j.enabled) return j;
		}
		return null;
	}

	/// <summary>Moves the named stick to the axis (each component -1..1). False when no such
	/// stick is on.</summary>
	public static bool Move(string joystickName, Vector2 axis)
	{
		EasyJoystick j = Find(joystickName);
		return j != null && j.Move(axis);
	}

	/// <summary>Lifts the finger from the named stick. False when no such stick is on.</summary>
	public static bool Release(string joystickName)
	{
		EasyJoystick j = Find(joystickName);
		return j != null && j.Release();
	}

	/// <summary>Moves this stick to the axis: the first move of a touch raises
	/// On_JoystickMoveStart, each move raises On_JoystickMove.</summary>
	public bool Move(Vector2 axis)
	{
		if (!enabled || !gameObject.activeInHierarchy) return false;
		JoystickAxis = new Vector2(Mathf.Clamp(axis.x, -1f, 1f) * (inverseXAxis ? -1f : 1f), Mathf.Clamp(axis.y, -1f, 1f));
		if (!IsHeld)
		{
			IsHeld = true;
			Raise(On_JoystickMoveStart);
		}
		Raise(On_JoystickMove);
		if (controlledObject != null)
		{
			Vector2 step = new Vector2(JoystickAxis.x * speed.x, JoystickAxis.y * speed.y) * Time.deltaTime;
			controlledObject.Translate(new Vector3(step.x, step.y, 0f), Space.World);
		}
		return true;
	}

	/// <summary>Lifts the finger: On_JoystickTouchUp with the last axis, then the axis is zero.</summary>
	public bool Release()
	{
		if (!IsHeld || !enabled || !gameObject.activeInHierarchy) return false;
		Raise(On_JoystickTouchUp);
		IsHeld = false;
		JoystickAxis = Vector2.zero;
		return true;
	}

	/// <summary>Stops the stick: a held stick is released.</summary>
	public void CustomStop()
	{
		if (IsHeld) Release();
		IsHeld = false;
		JoystickAxis = Vector2.zero;
	}

	void Raise(JoystickHandler handler)
	{
		if (handler != null) handler(new MovingJoystick { joystick = this, joystickAxis = JoystickAxis });
	}

	void OnDisable()
	{
		IsHeld = false;
		JoystickAxis = Vector2.zero;
	}
}
