/*
 * Shakes all cameras when the object starts; ShowGameOver clears the character manager's
 * lastResort flag, runs its game-over routine, then destroys this object.
 */
using UnityEngine;

public class AfterLastResort : MonoBehaviour {

    public CharacterManager charMan;

    void Start() 
    {
        Thinksquirrel.Utilities.CameraShake.ShakeAll();
    }
	
	void ShowGameOver()
    {
        charMan.lastResort = false;
        charMan.GameOverDude();
        Destroy(gameObject);
    }
}
