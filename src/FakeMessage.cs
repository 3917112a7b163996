/*
 * Clicking the video button only activates the NoVideo object; nothing is played or loaded.
 */
using UnityEngine;

public class FakeMessage : MonoBehaviour {

    public GameObject video_button;
    public GameObject NoVideo;

    void Start()
    {
        UIEventListener.Get(video_button).onClick += Press;
    }

    void Press(GameObject go)
    {
        NoVideo.SetActive(true);
    }
}
