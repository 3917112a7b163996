/*
 * Pins this object to the squid head each frame while its tentacle lives, then destroys itself
 * once it's gone.
 */
using UnityEngine;

public class SquidLegFollower : MonoBehaviour 
{
    public GameObject tentacle;
	public GameObject squidhead;
	// Update is called once per frame
	void Update () 
	{
        if (tentacle != null)
        {
            transform.position = squidhead.transform.position;
        }
        else if (tentacle == null)
        {
            Destroy(gameObject);
        }
	}
}
