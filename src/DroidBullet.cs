/*
 * Moves an enemy projectile along its local right axis at the speed set in Start, and removes it
 * when it meets player weapons or effects, a meteor event or an extra-life event. Every listed tag
 * except Bob destroys the projectile. Bullet and AlliBullet shots are destroyed along with it.
 * Freeze and fireBlaster shots are destroyed with it only while charMan.isSpecial is false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DroidBullet : MonoBehaviour
{
    public BulletProperties droidBullet;
    public CharacterManager charMan;
	
	int lifeTime;
	bool inReverse;
	bool Reversed;
	bool isRevenge;
	bool trigger;
	List<Vector2> lifePos = new List<Vector2>();
	
    void Start() 
	{
        // Rebuilt here, so the speed Update reads comes from this constructor, not the Inspector.
        droidBullet = new BulletProperties(1,1.20f);
		SoundManager.PlaySFX("Guard");
	}
	
	void Update()
	{
		// Translate uses local space by default, so the rotation Droid.Shoot copies onto the clone
		// sets the flight direction.
		transform.Translate(Vector2.right * droidBullet.speed * Time.deltaTime);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Bullet")
		{
			Destroy(other.gameObject);
			Destroy(gameObject);
		}

		else if (other.tag == "pierceBullet")
		{
			// Piercing shots survive the contact; only this projectile is removed.
			Destroy(gameObject);
		}

        else if (other.tag == "AlliBullet")
        {
            Destroy(other.gameObject);
            Destroy(gameObject);
        }
		
		else if(other.tag == "MegaBullet")
		{
			Destroy(gameObject);
		}		
		
		else if (other.tag == "Bob")
		{
			if (charMan.bob.shield > 0)
			{
			}
		}
		
		else if (other.tag == "Missle")
		{
			Destroy(gameObject);
		}

        else if (other.tag == "Bomb")
        {
            Destroy(gameObject);
        }
		
		else if (other.tag == "MeteorShower")
		{
			Destroy(gameObject);
		}
		
		else if (other.tag == "missleExplosion")
		{
			Destroy(gameObject);
		}
		
		else if (other.tag == "fireBlaster")
		{
			if (!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
			Destroy(gameObject);
		}
		
		else if (other.tag == "freeze")
		{
			if (!charMan.isSpecial)
			{
				Destroy(other.gameObject);
			}
			Destroy(gameObject);
		}		
		
		else if (other.tag == "mineExplosion")
		{
			Destroy(gameObject);
		}
	}
	
	IEnumerator StopReverse()
	{
		yield return new WaitForSeconds(4);
		Reversed = false;
		StopCoroutine("Reverse");
	}
	
	bool isAlive = true;
	IEnumerator RecorderCounter()
	{
		yield return new WaitForSeconds(0.1f);
		isAlive = true;
	}
	
	IEnumerator Reverse()
	{
		for (int i = 0; i < lifePos.Count; i++)
		{
			yield return new WaitForSeconds(0.05f);
			gameObject.transform.position = lifePos[lifeTime];
			lifeTime--;
		}
	}

	IEnumerator MeteorDest()
	{
		// Unlike the droid's version, this destroys the projectile after one second whatever its
		// state.
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}

	void StartMeteor()
	{
		StartCoroutine("MeteorDest");
	}

	void OnEnable()
	{
		// Paired with OnDisable so destroyed projectiles stop receiving the static events.
		CharacterManager.onExtraLifeGet += ExtraDestroy;
		MeteorButton.onMeteor += StartMeteor;
	}

	void OnDisable()
	{
		CharacterManager.onExtraLifeGet -= ExtraDestroy;
		MeteorButton.onMeteor -= StartMeteor;
	}

	void ExtraDestroy()
	{
		Destroy(gameObject);
	}
	
	
	void GoBack()
	{
		// trigger latches, so only the first call starts the 4 s StopReverse timer.
		if (trigger)
		{
			return;
		}
		trigger = true;
		StartCoroutine(StopReverse());
		Reversed = true;
	}
	
	void RevengeFX()
	{
		isRevenge = true;
	}
}
