/*
 * Deactivates its own GameObject when InfernoDisable is called.
 */
using UnityEngine;

public class InfernoDis : MonoBehaviour {

	void InfernoDisable(){
		gameObject.SetActive(false);
	}
	
}
