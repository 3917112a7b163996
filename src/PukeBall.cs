/*
 * Drives a one-hit projectile enemy. Start copies the position and rotation of pukeMonster, and
 * Update then moves it at constant speed along its local right axis. Trigger hits sorted by tag
 * lower pukeball.hits, and boundary tags zero it. Once hits falls below 1, Update plays a sound,
 * adds the points once and destroys the object. Meteor and extra-life events also zero hits, so
 * every removal goes through that same branch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PukeBall : MonoBehaviour {

    public EnemyProperties pukeball;
    public CharacterManager charMan;
    public Transform pukeMonster;
    int lifeTime;
    bool inReverse;
    bool Reversed;
    bool isRevenge;
    bool trigger;
    List<Vector2> lifePos = new List<Vector2>();
    private bool isAlive = true;
    bool scoreSecurity = true;

    // Use this for initialization
    void Start () {
        // With 1 hit, any single damaging contact is enough to trigger the death branch in Update.
        pukeball = new EnemyProperties(1, 1, 1, "Enemy", 1.3f);
        // Overwrites the spawn position and rotation, so the object starts at the monster no
        // matter where it was instantiated. Translate works in local space, so the copied rotation
        // sets the flight direction.
        transform.position = pukeMonster.position;
        transform.eulerAngles = pukeMonster.eulerAngles;
    }
	
	// Update is called once per frame
	void Update () {
        // scoreSecurity is cleared after the reward so the score cannot be added twice. Destroy
        // only takes effect after the current frame.
        if (pukeball.hits < 1 && scoreSecurity == true)
        {
            SoundManager.PlaySFX("Enemie_hit");
            charMan.bob.score += pukeball.points;
            SIS.DBManager.IncrementPlayerData("score", pukeball.points); // Inkrementierung
            Destroy(gameObject);
            scoreSecurity = false;
        }
        // Schaden bekommen und translation nach rechts
        transform.Translate(Vector2.right * pukeball.speed * Time.deltaTime);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")
        {
            // Plain bullets deal exactly 1 damage here and are not destroyed.
            pukeball.hits--;
        }

        if (other.tag == "MegaBullet" || other.tag == "SmallMegaBullet")
        {
            pukeball.hits = 0;
        }

        if (other.tag == "pierceBullet")
        {
            pukeball.hits = 0;
        }

        // Leaving through a boundary zeroes hits, so removal runs through the same Update branch
        // that adds score.
        if (other.tag == "UpBoundry")
        {
            pukeball.hits = 0;
        }

        if (other.tag == "SideBoundry")
        {
            pukeball.hits = 0;
        }

        // sobald eine Bombe in die Nähe kommt
        if (other.tag == "Bomb")
        {
            pukeball.hits -= 4;
        }

        if (other.tag == "Missle")
        {
            MissleScript missle;
            missle = other.gameObject.GetComponent<MissleScript>();
            pukeball.hits -= missle.missle.damage;
            // Explosion runs before the missile object is destroyed.
            missle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }

        if (other.tag == "missleExplosion")
        {
            Misslegun explosion;
            explosion = other.gameObject.GetComponent<Misslegun>();
            pukeball.hits -= explosion.missleExp.damage;
        }

        if (other.tag == "mineExplosion")
        {
            pukeball.hits -= 5;
        }

        if (other.tag == "fireBlaster")
        {
            pukeball.hits -= 1;
            // While charMan.isSpecial is true, the fire projectile survives and can continue to
            // other targets.
            if (charMan.isSpecial != true)
            {
                Destroy(other.gameObject);
            }
        }

        if (other.tag == "freeze")
        {
            pukeball.hits -= 1;
            if (charMan.isSpecial != true)
            {
                Destroy(other.gameObject);
            }
        }

        if (other.tag == "MeteorShower")
        {
            pukeball.hits = 0;
        }
    }

    #region REVERSE

    /// <summary>
    /// Clears Reversed after 4 s and stops the Reverse coroutine, which was started by name.
    /// </summary>
    IEnumerator StopReverse()
    {
        yield return new WaitForSeconds(4f);
        Reversed = false;
        StopCoroutine("Reverse");
    }

    IEnumerator RecorderCounter()
    {
        yield return new WaitForSeconds(0.1f);
        isAlive = true;
    }

    IEnumerator Reverse()
    {
        // Every 0.05 s, steps backward through lifePos starting at index lifeTime.
        for (int i = 0; i < lifePos.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            gameObject.transform.position = lifePos[lifeTime];
            lifeTime--;
        }
    }

    #endregion

    #region MeteorShower

    IEnumerator MeteorDest()
    {
        yield return new WaitForSeconds(1f);
        // Unlike the chasing enemy, the meteor always zeroes hits after 1 s, without checking the
        // animator.
        pukeball.hits = 0;
    }

    void StartMeteor()
    {
        StartCoroutine("MeteorDest");
    }

    #endregion

    #region ON/OFF FUNCTIONS

    void OnEnable()
    {
        // Subscriptions are paired with removals in OnDisable, so the static events never call a
        // disabled instance.
        CharacterManager.onExtraLifeGet += ExtraDestroy;
        MeteorButton.onMeteor += StartMeteor;
    }

    void OnDisable()
    {
        CharacterManager.onExtraLifeGet -= ExtraDestroy;
        MeteorButton.onMeteor -= StartMeteor;
    }

    #endregion

    void ExtraDestroy()
    {
        pukeball.hits = 0;
    }

    void GoBack()
    {
        // trigger is never reset here, so only the first call starts StopReverse.
        if (trigger == true)
        {
            return;
        }
        else
        {
            trigger = true;
            // cancel timer and stay in reverse mode
            StartCoroutine(StopReverse());
            Reversed = true;
        }
    }

    void RevengeFX()
    {
        isRevenge = true;
    }
}
