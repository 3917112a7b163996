/*
 * Runs the continue screen after the character dies. On start it hides the joysticks and pause
 * button, shows the stored coin balance and plays the heart tween. StartCountDown drains a timer
 * bar over four seconds; if nothing stops it, the game ends for real and this screen hides.
 * FreeLife and an affordable PayButton both stop the countdown, restore the controls and revive
 * the character through LifeActivate. Cancel ends the game at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Holoville.HOTween;

public class ExtraLifeManager : MonoBehaviour
{
    public GameObject FreeExtraLife;

    public GameObject PayExtraLife;

    public GameObject Cancel_Button;

    public GameObject[] Joysticks;

    public UIProgressBar timer;

    public UILabel totalCoins;

    public CharacterManager charMan;

    public int ExtraLife_Price;
    /// <summary>
    /// Coin balance read once in Start and lowered locally on each purchase, then written back
    /// through SetFunds.
    /// </summary>
    int curCoins;

    public GameObject PauseButton;

    /// <summary>
    /// The en-US format makes N0 group thousands with commas, so 12345 shows as 12,345.
    /// </summary>
    NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;

	// Use this for initialization
	void Start () {
        UIEventListener.Get(PayExtraLife).onClick += PayButton;
        UIEventListener.Get(Cancel_Button).onClick += CancelLife;
        for (int i = 0; i < Joysticks.Length; i++)
        {
            Joysticks[i].SetActive(false);
        }
        curCoins = SIS.DBManager.GetFunds("coins");
        totalCoins.text = curCoins.ToString("N0", nfi);
        HOTween.PlayForward("heart");
        PauseButton.SetActive(false);
	}

    void StartCountDown()
    {
        // The coroutine is started by name so that StopCoroutine("CountDown") in FreeLife and
        // PayButton can stop it. The string overload only stops coroutines that were started by
        // name.
        StartCoroutine("CountDown", 4f);
    }

    IEnumerator CountDown(float time)
    {
        float progress;
        float curTime;
        for (float i = 0; i < time; i += Time.deltaTime)
        {
            progress = i / time;
            // Example: after 1 s of 4, progress is 0.25 and the bar reads 0.75.
            curTime = Mathf.Lerp(1, 0, progress);
            timer.value = curTime;
            yield return null;
        }
        // The loop can stop just short of the end, so the bar is set to 0 explicitly before the
        // game ends.
        timer.value = 0;
        charMan.RealGameOver();
        gameObject.SetActive(false);
    }

    public void FreeLife()
    {
        HOTween.PlayBackwards("heart");
        StopCoroutine("CountDown");
        PauseButton.SetActive(true);
        for (int i = 0; i < Joysticks.Length; i++)
        {
            Joysticks[i].SetActive(true);
        }
        charMan.LifeActivate();
    }

    void PayButton(GameObject go)
    {
        // With too few coins the click does nothing, and the countdown keeps running.
        if (curCoins >= ExtraLife_Price)
        {
            curCoins = curCoins - ExtraLife_Price;
            SIS.DBManager.SetFunds("coins", curCoins);
            totalCoins.text = curCoins.ToString("N0", nfi);
            HOTween.PlayBackwards("heart");
            StopCoroutine("CountDown");
            PauseButton.SetActive(true);
            for (int i = 0; i < Joysticks.Length; i++)
            {
                Joysticks[i].SetActive(true);
            }
            charMan.LifeActivate();
        }
    }

    void CancelLife(GameObject go)
    {
        charMan.RealGameOver();
        gameObject.SetActive(false);
    }
}
