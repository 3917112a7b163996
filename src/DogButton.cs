/*
 * Shows a charge meter driven by the character's meteor kill count and fires a special attack when
 * a full meter is released. Update sets the fill to meteorKills / 50 and switches to the filled
 * sprite once it reaches 1. A release on a full meter shows Snoop and a white flash, plays a
 * sound, and starts two coroutines. One hides the flash after 0.1 s; the other closes the
 * 30-second kill window and hides Snoop.
 */
using UnityEngine;
using System.Collections;

public class DogButton : MonoBehaviour {

    public CharacterManager charMan;
    public UISprite uiSprite;
    public UISprite frontSprite;
	
    bool kill = false;
    public GameObject Snoop;
    public GameObject WhiteFlash;

    public string buttonFilling ;
	public string buttonFilled ;
	
	// Update is called once per frame
	void Update () {
        
        if (uiSprite.fillAmount < 1)
        {
            uiSprite.spriteName = buttonFilling;
        	// Example: 25 kills gives 0.5. The filling sprite name stays until fillAmount equals
        	// exactly 1.
        	uiSprite.fillAmount = charMan.bob.meteorKills / 50f;
        }
        else if (uiSprite.fillAmount == 1)
        {
            uiSprite.spriteName = buttonFilled ;
        }


        // While the kill window is open, the counter is forced back to zero every frame, so the
        // meter cannot recharge during the attack.
        if (kill)
        {
            charMan.bob.meteorKills = 0;          
        }

	}

    void OnPress(bool isPressed)
    {
        // Only the release triggers the attack, not the press, and only on a completely full
        // meter.
        if (!isPressed && uiSprite.fillAmount == 1)
        {            
            kill = true;
           StartCoroutine(ColliderStop(30));
            charMan.bob.meteorKills = 0;
            uiSprite.fillAmount = 0;
            Snoop.SetActive(true);
            WhiteFlash.SetActive(true);
            SoundManager.PlaySFX("meteor_snoop", false, 0f, float.MaxValue, float.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
            StartCoroutine("FlashDisable");
        }
    }

    IEnumerator FlashDisable()
    {
        yield return new WaitForSeconds(0.1f);
        WhiteFlash.SetActive(false);
    }

    IEnumerator ColliderStop(float time)
    {
        yield return new WaitForSeconds(time);
        kill = false;
        Snoop.SetActive(false);
    }    

}
