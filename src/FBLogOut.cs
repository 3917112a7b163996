/*
 * Logs the user out of Facebook through the Android plugin as soon as the object is pressed down,
 * not on release.
 */
using UnityEngine;

public class FBLogOut : MonoBehaviour {

	
    void OnPress(bool isPressed )
    {
        if (isPressed)
        {
            FacebookAndroid.logout();
        }
    }
        
}
