/*
 * Registers a click listener on the assigned button that opens the Play Games achievements screen
 * whenever it is clicked.
 */
using UnityEngine;

public class AchievementButton : MonoBehaviour
{
    public delegate void ShowAchiev();

    public static event ShowAchiev showAchievement;

    public GameObject Achievment_button;

    void Start()
    {
        UIEventListener.Get(Achievment_button).onClick += Press;
    }

    void Press(GameObject go)
    {
        PlayGameServices.showAchievements();
    }
}
