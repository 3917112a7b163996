/*
 * Models an ice block over the player that soaks up hits until it shatters. Each enable resets
 * iceLife to 8, sets the animator's frozen flag and subscribes to the meteor and extra-life
 * events, which zero iceLife; OnDisable unsubscribes. Weapon colliders lower iceLife when they
 * leave its trigger. Update breaks the ice on the first frame iceLife is below 1: it spawns break
 * particles, clears charMan.isFrozen and deactivates the object.
 */
using System.Collections;
using UnityEngine;

public class FrozenBob : MonoBehaviour
{
	public GameObject iceParticleSystem;

	public GameObject bulletIceParticle;

	public Animator anim;

	public CharacterManager charMan;

	/// <summary>
	/// Remaining ice strength; it can go negative between a hit and the next Update, which only
	/// checks for a value below 1.
	/// </summary>
	private int iceLife = 8;

	private void OnEnable()
	{
		iceLife = 8;
		anim.SetBool("frozen", true);
		MeteorButton.onMeteor += StartMeteor;
		CharacterManager.onExtraLifeGet += HandleonExtraLifeGet;
	}

	private void Update()
	{
		if (iceLife < 1)
		{
			GameObject iceBreak = UnityEngine.Object.Instantiate(iceParticleSystem, base.transform.position, Quaternion.identity) as GameObject;
			iceBreak.SetActive(true);
			iceLife = 8;
			anim.SetBool("frozen", false);
			SoundManager.PlaySFX("iceshieldbreak");
			charMan.isFrozen = false;
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Damage is taken when a collider exits, not when it enters. Example: a Bullet whose
	/// sprayBullet.damage is 3 takes fresh ice from 8 to 5, then 2, then -1, and the third hit
	/// breaks it on the next Update.
	/// </summary>
	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Bullet")
		{
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			iceLife -= bullet.sprayBullet.damage;
			// Turns on animator layer 1 as a hit flash; BulletAnim turns it off again 0.05 s
			// later.
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletIceParticle, base.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "pierceBullet")
		{
			// Same as Bullet, except the pierce bullet is not destroyed, so it keeps flying.
			Bullets bullet = other.gameObject.GetComponent<Bullets>();
			iceLife -= bullet.sprayBullet.damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletIceParticle, base.transform.position, Quaternion.identity);
		}
		else if (other.tag == "AlliBullet")
		{
			AlliBullet alliBullet = other.gameObject.GetComponent<AlliBullet>();
			iceLife -= alliBullet.alliBullet.damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletIceParticle, base.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "MegaBullet")
		{
			// A MegaBullet breaks the ice outright.
			iceLife = 0;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "Missle")
		{
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
			MissleScript missle = other.gameObject.GetComponent<MissleScript>();
			iceLife -= missle.missle.damage;
			// The missile spawns its explosion at its own position before it is destroyed.
			missle.Explosion(other.gameObject.transform);
			UnityEngine.Object.Instantiate(bulletIceParticle, base.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "missleExplosion")
		{
			Misslegun missleGun = other.gameObject.GetComponent<Misslegun>();
			iceLife -= missleGun.missleExp.damage;
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "fireBlaster")
		{
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			iceLife--;
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "freeze")
		{
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			iceLife--;
			StartCoroutine(BulletAnim());
			UnityEngine.Object.Instantiate(bulletIceParticle, base.transform.position, Quaternion.identity);
			UnityEngine.Object.Destroy(other.gameObject);
		}
		else if (other.tag == "mineExplosion")
		{
			anim.SetLayerWeight(1, 1f);
			SoundManager.PlaySFX("Enemie_hit");
			iceLife--;
			StartCoroutine(BulletAnim());
		}
		else if (other.tag == "Bomb")
		{
			// Bombs take a fixed 4, half of a fresh block, with no hit flash.
			iceLife -= 4;
			SoundManager.PlaySFX("Enemie_hit");
		}
		else if (other.tag == "MeteorShower")
		{
			iceLife = 0;
		}
	}

	public IEnumerator BulletAnim()
	{
		yield return new WaitForSeconds(0.05f);
		anim.SetLayerWeight(1, 0f);
	}

	private void OnDisable()
	{
		MeteorButton.onMeteor -= StartMeteor;
		CharacterManager.onExtraLifeGet -= HandleonExtraLifeGet;
	}

	private void HandleonExtraLifeGet()
	{
		iceLife = 0;
	}

	private void StartMeteor()
	{
		iceLife = 0;
	}
}
