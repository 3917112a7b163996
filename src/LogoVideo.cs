/*
 * Plays logo.mp4 full screen on a white background, with controls hidden and no scaling, when the
 * object starts.
 */
using UnityEngine;

public class LogoVideo : MonoBehaviour {

    public GameObject whiteBG;
	void Start ()
    {
        Handheld.PlayFullScreenMovie("logo.mp4", Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.None);
	}
}
