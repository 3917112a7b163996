/*
 * Drives a shard that spawns with a random heading, flies straight along it, and removes itself
 * after seven seconds or when struck by player weapons. While the object is enabled it listens to
 * two static events: an extra-life pickup destroys it at once, and a meteor triggers destruction
 * one second later. Hits play the enemy-hit sound, and only some tags also consume the projectile
 * that struck it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IceChart : MonoBehaviour {
	public float speed;
	public CharacterManager charMan;
	private int lifeTime;
	List<Vector2> lifePos = new List<Vector2>();
	private bool inReverse;
	private bool Reversed;
	private bool isAlive = true;
	private bool isRevenge;
	bool trigger;

	// Use this for initialization
	void Start () {
		// The integer overload of Random.Range excludes the maximum, so the heading is a whole
		// degree from 0 to 359.
		transform.localEulerAngles = new Vector3 (0, 0, Random.Range (0, 360));
		StartCoroutine(AutoDestruct());
	}
	
	// Update is called once per frame
	void Update () {
		// Translate works in local space by default, so the shard moves along its rotated up axis
		// at speed units per second.
		transform.Translate(Vector2.up * speed * Time.deltaTime);
	}
	void OnTriggerEnter2D (Collider2D other)
	{
		// Bullet and AlliBullet hits destroy both objects, while piercing, mega, missile and
		// explosion tags leave the other object alive; a Bob contact does nothing here.
		if (other.tag == "Bullet")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(other.gameObject);
			Destroy(gameObject);
		}
		else if (other.tag == "pierceBullet")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(gameObject);
		}
		else if (other.tag == "AlliBullet")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(other.gameObject);
			Destroy(gameObject);
		}
		else if (other.tag == "MegaBullet")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(gameObject);
		}
		else if (other.tag == "Bob")
		{
		}
		else if (other.tag == "Missle")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(gameObject);
		}
		else if (other.tag == "Bomb")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(gameObject);
		}
		else if (other.tag == "MeteorShower")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(gameObject);
		}
		else if (other.tag == "missleExplosion")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy(gameObject);
		}
		else if (other.tag == "fireBlaster")
		{
			// The flame or freeze projectile survives the hit while charMan.isSpecial is true.
			if(!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy (gameObject);
		}
		else if (other.tag == "freeze")
		{
			if(!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy (gameObject);
		}
		else if (other.tag == "mineExplosion")
		{
			SoundManager.PlaySFX("Enemie_hit",false);
			Destroy (gameObject);
		}
	}
	
	/// <summary>
	/// StopCoroutine with a string only affects a Reverse coroutine that was started by name.
	/// </summary>
	IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4);
		Reversed = false;
		this.StopCoroutine("Reverse");
	}
	IEnumerator RecorderCounter()
	{
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}
	IEnumerator AutoDestruct()
	{
		yield return new WaitForSeconds(7);
		Destroy (gameObject);
	}
	IEnumerator Reverse()
	{
		// Walks backward through lifePos from index lifeTime, one position every 0.05 s, so
		// lifeTime must start as a valid index.
		for (int i = 0; i < lifePos.Count; i++)
		{
			yield return new WaitForSeconds(0.05f);
			
			gameObject.transform.position = lifePos[lifeTime];
			
			lifeTime--;
		}
	}
	IEnumerator MeteorDest()
	{
		yield return new WaitForSeconds(1);
		Destroy (gameObject);
	}
	void StartMeteor()
	{
		StartCoroutine ("MeteorDest");
	}

	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static events from calling into a
	/// destroyed shard.
	/// </summary>
	void OnEnable ()
	{
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}
	void OnDisable()
	{
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	void ExtraDestroy ()
	{
		Destroy (gameObject);
	}

	void GoBack ()
	{
		// trigger is never cleared, so only the first GoBack call starts the four-second timer.
		if (trigger == false)
		{
			trigger = true;
			StartCoroutine(StopReverse());
			Reversed = true;
		}
	}
	void RevengeFX ()
	{
		isRevenge = true;
	}
}
