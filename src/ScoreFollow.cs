/*
 * On start, adds the score once to the attached HUDText in its effect color, with 1 as the
 * duration argument.
 */
using UnityEngine;

[RequireComponent(typeof(HUDText))]
public class ScoreFollow : MonoBehaviour {

    public GameObject enemy;
    public int score;
	// Use this for initialization
    void Start() {
        HUDText hud = GetComponent<HUDText>();
        hud.Add(score,hud.effectColor,1f);
    }
}
