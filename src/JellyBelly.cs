/*
 * Forwards hits on a second collider to a jellybean's hit counter, so this body part and the
 * jellybean share one pool of hits. Its tag dispatch applies much the same damage rules as
 * JellyBeanRage's trigger handler, but without the freeze slowdown, fire effect or frozen state.
 * Hit-flash timers come from jellybean.BulletAnim but are started on this component, so they stop
 * if this object is disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JellyBelly : MonoBehaviour
{
    public JellyBean jellybean;
    public GameObject bulletParticle;
    public CharacterManager charMan;
    /// <summary>
    /// Re-arm flag for the SmallMegaBullet damage-over-time below; it is separate from the
    /// jellybean's own flag.
    /// </summary>
    private bool damage = true;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Bullet")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int dam = bullet.sprayBullet.damage;
            jellybean.Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            jellybean.jellyBellyProps.hits -= dam;
            StartCoroutine(jellybean.BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
       
            // Plain bullets are consumed; pierce bullets below are left alive and keep flying.
            Destroy(other.gameObject);
        }
        else if (other.tag == "pierceBullet")
        {
            Bullets pierceBullet = other.gameObject.GetComponent<Bullets>();
            int dam = pierceBullet.sprayBullet.damage;
            jellybean.Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            jellybean.jellyBellyProps.hits -= dam;
            StartCoroutine(jellybean.BulletAnim());
            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);
        }

        else if (other.tag == "AlliBullet")
        {
            // Unlike the other bullet branches, an AlliBullet hit starts no hit flash here.
            AlliBullet bullet = other.gameObject.GetComponent<AlliBullet>();
            int dam = bullet.alliBullet.damage;
            jellybean.jellyBellyProps.hits -= dam;
            jellybean.Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            Instantiate(bulletParticle, other.gameObject.transform.position, Quaternion.identity);

            Destroy(other.gameObject);

        }

        else if (other.tag == "MegaBullet")
        {

            StartCoroutine(jellybean.BulletAnim());
            // MegaBullet and MeteorShower hits set the shared counter straight to zero, killing
            // the jellybean whatever health it has left.
            jellybean.jellyBellyProps.hits = 0;

        }
        else if (other.tag == "Missle")
        {
            jellybean.Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            StartCoroutine(jellybean.BulletAnim());
            MissleScript missle = other.gameObject.GetComponent<MissleScript>();
            jellybean.jellyBellyProps.hits -= missle.missle.damage;
            // The missile explodes at its own position before it is destroyed.
            missle.Explosion(other.gameObject.transform);
            Destroy(other.gameObject);
        }
        else if (other.tag == "missleExplosion")
        {
            Misslegun missleGun = other.gameObject.GetComponent<Misslegun>();
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            jellybean.jellyBellyProps.hits -= missleGun.missleExp.damage;
            StartCoroutine(jellybean.BulletAnim());
        }
        else if (other.tag == "fireBlaster")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            jellybean.Attack(true);
            jellybean.jellyBellyProps.hits -= damage;
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            StartCoroutine(jellybean.BulletAnim());
            // While the player's special is active, fire and freeze projectiles survive and can
            // hit again.
            if (!charMan.isSpecial)
            {
                Destroy(other.gameObject);
            }

        }
        else if (other.tag == "freeze")
        {
            Bullets bullet = other.gameObject.GetComponent<Bullets>();
            int damage = bullet.sprayBullet.damage;
            jellybean.Attack(true);
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);

            // A freeze hit here only deals damage and starts a charge; it does not slow or freeze
            // the jellybean.
            jellybean.jellyBellyProps.hits -= damage;


            if (!charMan.isSpecial)
            {

                Destroy(other.gameObject);
            }
        }

        else if (other.tag == "mineExplosion")
        {
            jellybean.jellyBellyProps.hits -= 5;
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
     
            StartCoroutine(jellybean.BulletAnim());
        }
        else if (other.tag == "Bomb")
        {
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
            jellybean.jellyBellyProps.hits -= 4;
        }
        else if (other.tag == "MeteorShower")
        {
            jellybean.jellyBellyProps.hits = 0;

        }
        
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Overlap damage is throttled by the damage flag: one hit, then StepKill re-arms it 0.5 s
        // later, about two hits per second of contact.
        if (other.tag == "SmallMegaBullet" && damage)
        {

            jellybean.jellyBellyProps.hits--;
            SoundManager.PlaySFX("Enemie_hit", false, 0, System.Single.MaxValue, System.Single.MaxValue, default(Vector3), null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
            StartCoroutine(StepKill());
            damage = false;
        }

    }

    IEnumerator StepKill()
    {
        yield return new WaitForSeconds(0.5f);
        damage = true;
    }
}
