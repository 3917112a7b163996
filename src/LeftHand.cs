/*
 * Forwards a Spawn call to the boss's droid spawning.
 */
using UnityEngine;

public class LeftHand : MonoBehaviour {
	public FrostyBoss frostyBoss;
	void Spawn(){
		frostyBoss.SpawnDroids();
	}
}
