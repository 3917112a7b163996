/*
 * Gives a dropped coin a ten-second life: after 8 seconds it switches to the "change" animation,
 * and 2 seconds later it is destroyed. While the player's magnet is on and the player is alive,
 * the coin moves toward the player at 2 units per second.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {

    public CharacterManager charMan;
	public Animator anim;
	// Use this for initialization
	void Start () {

        StartCoroutine(AutoDestroy());

	}
	
	// Update is called once per frame
	void Update () {
        if (charMan.isMagnet && !charMan.dead)
        {
            transform.position = Vector2.MoveTowards(transform.position, charMan.gameObject.transform.position, 2 * Time.deltaTime);
        }

	}

    IEnumerator AutoDestroy()
    {
        yield return new WaitForSeconds(8f);
		anim.SetBool("change", true);
		StartCoroutine(Des_02());
    }
	
	IEnumerator Des_02()
	{
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}
}
