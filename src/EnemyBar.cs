using UnityEngine;

/// <summary>
/// The HUD's boss health bars, shared by the bosses: each boss takes its bar and the bar's blink
/// from here in Start, shows the bar, fills it with its remaining hits, turns the blink on below a
/// quarter of its life, and hides the bar when it dies. Each of the Zerganoid Queen's four tentacles
/// fills and blinks its leg bar the same way; the leg bars sit in the queen's bar and show and hide
/// with it. JellyBarChild is the Jellypod bar's sprite, swapped when its shield breaks.
/// </summary>
public class EnemyBar : MonoBehaviour
{
	public UIProgressBar mainEnemyBar_Omega;
	public UIProgressBar mainEnemyBar_Frosty;
	public UIProgressBar mainEnemyBar_Jelly;
	public UIProgressBar mainEnemyBar_Squid;
	public UIProgressBar squidLeg_01;
	public UIProgressBar squidLeg_02;
	public UIProgressBar squidLeg_03;
	public UIProgressBar squidLeg_04;

	public UISpriteAnimation omegaMainAnim;
	public UISpriteAnimation frostyMainAnim;
	public UISpriteAnimation jellyMainAnim;
	public UISpriteAnimation mainAnim;
	public UISpriteAnimation leg01Anim;
	public UISpriteAnimation leg02Anim;
	public UISpriteAnimation leg03Anim;
	public UISpriteAnimation leg04Anim;

	public UISprite JellyBarChild;
}
