/*
 * On release, reads the stored tutorial value and loads scene 2 when it is 0 or scene 3 when it is
 * 1 or more. A negative value loads nothing.
 */
using UnityEngine;
using SIS;
using SimpleJSON;

public class StartGameButton : MonoBehaviour {

    void OnPress(bool isPressed) {
        if (!isPressed) {
            LoadLevel();
        }
    }

    void LoadLevel() {
        JSONNode tutorialPO = DBManager.GetPlayerData("tutorial");
        int tutStat = tutorialPO.AsInt;
        print(tutStat);
        if (tutStat == 0) {
            Application.LoadLevel(2);
        }
        else if (tutStat >= 1) {
            Application.LoadLevel(3);
        }
    }
}
