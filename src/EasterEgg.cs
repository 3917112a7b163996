/*
 * On every release, unlocks a Play Games achievement. The first time only, as tracked by the
 * stored easter counter, it increments that counter and shows LukeTalk.
 */
using UnityEngine;
using SimpleJSON;

public class EasterEgg : MonoBehaviour {

    public GameObject LukeTalk;

    void OnPress(bool isPressed)
    {
        if (!isPressed)
        {
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID", true);
            JSONNode easter = SIS.DBManager.GetPlayerData("easter");
            if (easter.AsInt < 1)
            {
                SIS.DBManager.IncrementPlayerData("easter", 1);
                LukeTalk.SetActive(true);
            }
        }
    }
}
