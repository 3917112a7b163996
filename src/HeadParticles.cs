/*
 * Places this effect object at the boss when the scene starts, and WinCoins scatters coinsAmount
 * coin copies plus one diamond under CoinParent. Destroy removes both mainParent and this object.
 */
using UnityEngine;

public class HeadParticles : MonoBehaviour 
{
	public ParticleSystem partsys;
	public ParticleSystem partValue;
	public GameObject mainParent;
	public GameObject coins;
	public GameObject diamond;
	public GameObject Boss;

	public GameObject CoinParent;
	public int coinsAmount;

	public Vector3 cameraEndZone;
	public Vector3 cameraBeginZone;
	
	void Start (){
		// The top-right screen corner in world space; WinCoins uses its x as the right limit for
		// coin positions.
		cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,0));  
		cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero); 
		
		//set particles in the right sprite layer
		partsys.GetComponent<Renderer>().sortingLayerName = "Bob";
		partValue.GetComponent<Renderer>().sortingLayerName = "Bob";
        
		transform.position = Boss.transform.position;//set  position next to boss
	}

	void WinCoins () {
		//spawn the reward coins
		for (int i = 0; i < coinsAmount; i++) {
			
			GameObject TmpCoins = Instantiate (coins, 
			new Vector2 (Random.Range (-0.7f, cameraEndZone.x ), 
			Random.Range (-0.5f, 0.7f )), Quaternion.identity) as GameObject;
			TmpCoins.SetActive (true);
			
			//parenting the object
			TmpCoins.transform.parent = CoinParent.transform;
			
		}

		// The diamond spawns even when coinsAmount is 0, and always near the world origin.
		GameObject TmpDiamond = Instantiate (diamond, 
		new Vector2 (Random.Range (-0.3f, 0.3f ), 
		Random.Range (-0.3f, 0.3f )), Quaternion.identity) as GameObject;
		TmpDiamond.SetActive (true);
		
		//parenting the object
		TmpDiamond.transform.parent = CoinParent.transform;
	}

	/// <summary>
	/// Takes no arguments, so the one-argument calls inside go to Unity's Object.Destroy and not
	/// back into this method.
	/// </summary>
	void Destroy (){
		Destroy (mainParent.gameObject); //destroy the parent object
		Destroy (gameObject); //destroy object
	}
}
