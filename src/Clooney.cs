/*
 * Drives a small drifting pickup that the player rescues by touching it. It moves and spins each
 * frame, reversing its horizontal speed when spawned right of the origin and its vertical speed
 * when spawned above it. A touch from the object tagged Bob grants a diamond and shows a floating
 * "Saved!" label, then fades the object out before destroying it. Touching an Enemy trigger zeroes
 * its hits, which the next Update turns into the death animation and a halt to movement and
 * coroutines.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class Clooney : MonoBehaviour {

    public CameraManager cam;
    public delegate void SendFxDetail();
    public static event SendFxDetail sendFxDetail;
    private EnemyProperties clooney;
    public CharacterManager charMan;
    public Animator anim;
    private bool center = false;
    private bool randomMove;
    private Vector3 nextPos;
    private bool bobTouch = false;
    private GameObject Bob;
    private float forceSpeed;
    public GameObject microwave;
    public GameObject textPos,diamondPos;
    private bool boundryTrigger;
    private float upspeed = 0.3f;
    public GameObject BobDeathParticle, DiamondParticle;
    private bool death = false, security = true;
    HUDText mText;
    GameObject tmpHudChild;
    public GameObject ScoreGold, DiamondPrefab;

	void Start () {

        clooney = new EnemyProperties(1, 0, 0, "Clooney", 0.3f);

        StartCoroutine(SecurityDestruction());
        cam.Clooney = gameObject;

        // For example, spawned at y = 2, upspeed becomes -0.3, so the object drifts downward.
        if (transform.position.x > 0)
        {
            clooney.speed = -clooney.speed;
        }
        if (transform.position.y > 0)
        {
            upspeed = -upspeed;
        }

	}
	void Update () {

        // The death flag makes this block run once. Setting bobTouch also freezes the movement
        // below, and StopAllCoroutines cancels SecurityDestruction if it is still waiting.
        if (clooney.hits < 1 && !death)
        {
            anim.SetBool("death", true);
            bobTouch = true;
            StopAllCoroutines();
            anim.speed = 1f;
            death = true;
        }

        if (!bobTouch)
        {
            transform.position = new Vector2(transform.position.x + clooney.speed * Time.deltaTime, transform.position.y + upspeed * Time.deltaTime);
            transform.Rotate(Vector3.forward * 100 * Time.deltaTime);
        }
	}

    IEnumerator SecurityDestruction()
    {
        yield return new WaitForSeconds(5f);
        boundryTrigger = true;
    }
    IEnumerator CenterMe()
    {
        yield return new WaitForSeconds(4);
        bobTouch = false;
        center = true;
    }

    void BobsForce(float speed)
    {
        forceSpeed = speed;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Clearing security at the end of this block limits the reward to one touch, even if
        // contact repeats during the fade.
        if (coll.gameObject.tag == "Bob" && security)
        {
            SaveMe();
            SoundManager.PlaySFX("diamond_pickup");
            PlayGameServices.incrementAchievement("YOUR_ACHIEVEMENT_ID_GIFT", 1);
            charMan.bob.diamonds++;
            SIS.DBManager.IncreaseFunds("crystal", 1);
            TweenAlpha tp = gameObject.GetComponent<TweenAlpha>();
            tp.enabled = true;
            // When the alpha tween ends, DestoyGeorge removes both the HUD label made by SaveMe
            // and this object.
            EventDelegate.Add(tp.onFinished, DestoyGeorge);
            SIS.DBManager.IncrementPlayerData("george", 1);
            var data = SIS.DBManager.GetPlayerData("george");
            // The check is for equality, so the unlock fires only on the rescue that brings the
            // counter to exactly 15.
            if (data.AsInt == 15)
            {
                UnlockItems.unlockItems.ItemUnlocked(3);
            }
            GameObject childPar2 = Instantiate(DiamondParticle, gameObject.transform.position, DiamondParticle.transform.rotation) as GameObject;
            childPar2.SetActive(true);
            security = false;
            
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Enemy")
        {
            clooney.hits = 0;
        }
    }

    void DeathParticle()
    {
        GameObject childPar = Instantiate(BobDeathParticle, transform.position, BobDeathParticle.transform.rotation) as GameObject;
        childPar.SetActive(true);
    }
    void SaveMe()
    {        
        // Destroy(this) removes only this component and takes effect after the current frame, so
        // the rest of the collision handler still runs.
        if (HUDRoot.go == null)
        {
            Destroy(this);
            return;
        }

        var go = NGUITools.AddChild(HUDRoot.go, ScoreGold);
        tmpHudChild = go;
        var follow = go.AddComponent<UIFollowTarget>();
        follow.target = textPos.transform;
        mText = go.GetComponentInChildren<HUDText>();
        mText.Add("Saved!", Color.white, 1f);
    }

    public int GetHits()
    {
        return clooney.hits;
    }
    void DestoyGeorge()
    {
        Destroy(tmpHudChild);
        Destroy(gameObject);
    }

    void Death()
    {
        Destroy(gameObject);
    }
}
