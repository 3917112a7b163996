/*
 * Spawn places one random ShieldBean prefab here under BossBirthParent, plays the cloning sound
 * and then switches this spawner off.
 */
using UnityEngine;

public class SpawnShieldBean : MonoBehaviour 
{

    public GameObject[] ShieldBean;

    public GameObject BossBirthParent;

	void Spawn()
    {
        GameObject clone = Instantiate(ShieldBean[Random.Range(0, ShieldBean.Length)], transform.position, Quaternion.identity) as GameObject;
        clone.transform.parent = BossBirthParent.transform;
        clone.SetActive(true);
        SoundManager.PlaySFX("JELLYBEAN_cloning1");
        gameObject.SetActive(false);
    }
}
