/*
 * Activates exactly one of four enemy objects for the selected planet index and deactivates the
 * other three, so only one menu enemy is visible at a time.
 */
using UnityEngine;

public class MenuEnemyUI : MonoBehaviour {

    public UISprite menuEnemy;
    public GameObject milky;
    public GameObject mushroom;
    public GameObject omega;
    public GameObject frosty;


    public void ChangeEnemy(int planet)
    {
        // Planets 0 to 3 map to milky, mushroom, omega and frosty in that order. Any other value
        // matches no case and leaves all four objects as they were.
        switch (planet) { 
            case 0:
                milky.SetActive(true);
                mushroom.SetActive(false);
                omega.SetActive(false);
                frosty.SetActive(false);
                break;
            case 1:
                mushroom.SetActive(true);
                milky.SetActive(false);
                omega.SetActive(false);
                frosty.SetActive(false);
                break;
            case 2:
                omega.SetActive(true);
                mushroom.SetActive(false);
                milky.SetActive(false);
                frosty.SetActive(false);
                break;
            case 3:
                frosty.SetActive(true);
                omega.SetActive(false);
                mushroom.SetActive(false);
                milky.SetActive(false);
                break;

        }
    }
}
