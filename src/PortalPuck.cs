/*
 * Plays the portal sound on start. CreatEnemy spawns an active copy of puke at the portal's
 * position, parented under enemyParent, and Destroy removes the portal.
 */
using UnityEngine;

public class PortalPuck : MonoBehaviour {

    public GameObject puke;
    public GameObject enemyParent;

    // Use this for initialization
    void Start()
    {
        SoundManager.PlaySFX("special_portal");
    }

    void CreatEnemy()
    {
        GameObject PukeBall = (GameObject)Instantiate(puke, transform.position, Quaternion.identity);
        PukeBall.transform.parent = enemyParent.transform;
        PukeBall.SetActive(true);
    }

    void Destroy()
    {
        Destroy(gameObject);
    }
}
