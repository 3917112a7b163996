/*
 * Switches the lazer's shooting flag on for Shoot, off for StopShoot.
 */
using UnityEngine;

public class RightHand : MonoBehaviour {
	public FrostyLazer frostyLazer;
	void Shoot(){
		frostyLazer.isShoot=true;
	}

	void StopShoot(){
		frostyLazer.isShoot=false;
	}
}
