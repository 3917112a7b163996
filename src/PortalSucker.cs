/*
 * Plays the portal sound on start. CreatEnemy spawns an active copy of suckerball at the portal's
 * position, parented under enemyParent, and Destroy removes the portal.
 */
using UnityEngine;

public class PortalSucker : MonoBehaviour {

    public GameObject suckerball;
    public GameObject enemyParent;

	// Use this for initialization
	void Start () {
        SoundManager.PlaySFX("special_portal");
    }

    void CreatEnemy()
    {
        GameObject SuckerBall = (GameObject)Instantiate(suckerball, transform.position, Quaternion.identity);
        SuckerBall.transform.parent = enemyParent.transform;
        SuckerBall.SetActive(true);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
