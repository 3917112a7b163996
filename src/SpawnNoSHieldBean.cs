/*
 * Spawn puts one random NoShieldBean prefab at this object's position under BossBirthParent, plays
 * the cloning sound, then deactivates this spawner object.
 */
using UnityEngine;

public class SpawnNoSHieldBean : MonoBehaviour 
{

    public GameObject[] NoShieldBean;

    public GameObject BossBirthParent;

	void Spawn()
    {
        GameObject clone = Instantiate(NoShieldBean[Random.Range(0, NoShieldBean.Length)], transform.position, Quaternion.identity) as GameObject;
        clone.transform.parent = BossBirthParent.transform;
        clone.SetActive(true);
        SoundManager.PlaySFX("JELLYBEAN_cloning1");
        gameObject.SetActive(false);
    }
}
