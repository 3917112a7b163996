using UnityEngine;

/// <summary>
/// The tutorial scene's hero. Only the special-mode flag is known: bullets fired in the tutorial
/// read it to spread their shots.
/// </summary>
public class TutBob : MonoBehaviour
{
	public bool isSpecial;
}
