/*
 * Zooms the camera onto an enemy when a bullet reaches it. Alien events arm a one-frame check in
 * Update, and a hit raises spFx and sets camManager.isFx. Update then moves the camera in, and
 * DisableFX later clears isFx so Update eases it back to its start.
 */
using UnityEngine;
using System.Collections;

public class SpecialFxManager : MonoBehaviour
{
	public GameObject BulletParent;
	public GameObject EnemyParent;

	public CameraManager camManager;

	public delegate void SpecialFx();
	public delegate void SpecialFxDisable();

	public static event SpecialFx spFx;

	public static event SpecialFxDisable specialFxDisable;

	bool calculate =false;
	Vector3 orCamPos;
	/// <summary>
	/// Cleared on a hit so only one effect starts until the camera has zoomed back out.
	/// </summary>
	bool isSend=true;
	Vector3 currEnemyPos;

	void Start () {
		orCamPos = Camera.main.transform.position;
	}

	void OnEnable(){
		Alien.sendFxDetail += AlienSendFxDetail;
		
		SmallAlien.sendFxDetail+=SmallAlienSendFxDetails;


	}

	void OnDisable(){
		Alien.sendFxDetail -= AlienSendFxDetail;
		SmallAlien.sendFxDetail-=SmallAlienSendFxDetails;
	}

	void AlienSendFxDetail(){
	
		calculate = true;
	}

	void SmallAlienSendFxDetails(){
		
		calculate = true;
	}

	// Update is called once per frame
	void Update () {
	
		if (calculate &&EnemyParent.transform.childCount>0 && BulletParent.transform.childCount>0) {

			for(int i =0 ;i < BulletParent.transform.childCount;i++){

				// Compares every bullet with only the first enemy child; a bullet passes when its
				// x and y each exceed that enemy's minus 0.6.
				if((BulletParent.transform.GetChild (i).transform.position.x > (EnemyParent.transform.GetChild (0).position.x+0.6f) &&
				    BulletParent.transform.GetChild (i).transform.position.y > (EnemyParent.transform.GetChild (0).position.y+0.6f)
				    &&isSend)
				   ||(BulletParent.transform.GetChild (i).transform.position.x > (EnemyParent.transform.GetChild (0).position.x-0.6f) &&
				    BulletParent.transform.GetChild (i).transform.position.y > (EnemyParent.transform.GetChild (0).position.y-0.6f)
				    &&isSend)){

					spFx();				
					camManager.isFx =true;

					currEnemyPos = new Vector3(EnemyParent.transform.GetChild(0).position.x,EnemyParent.transform.GetChild(0).position.y,Camera.main.transform.position.z);
					StartCoroutine(DisableFX());
					isSend =false;
				}
			}

			// The check runs once per alien event, not every frame.
			calculate = false;
		}

		if (camManager.isFx && isSend == false) {
			SpecialFXs();
		}
		else if(backwards){
			SpecialFXBackwards();
		}
	}
	bool backwards;

	IEnumerator DisableFX(){
		// Set immediately, but the zoom-in branch takes precedence until isFx is cleared after two
		// seconds.
		backwards = true;
		yield return new WaitForSeconds(2f);
		camManager.isFx = false;
		specialFxDisable();
	}

	void SpecialFXs(){
		Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize,0.7f,3f*Time.deltaTime);	
		Camera.main.transform.position = Vector3.MoveTowards (Camera.main.transform.position, currEnemyPos, 4f*Time.deltaTime);
	}

	void SpecialFXBackwards(){
		Camera.main.orthographicSize = Mathf.MoveTowards(Camera.main.orthographicSize,1.81f,3f*Time.deltaTime);
		// Position snaps back at once while size eases: from 0.7 to 1.81 at 3 per second takes
		// about 0.37 s.
		Camera.main.transform.position = orCamPos;
		isSend = true;
		if(Camera.main.orthographicSize==1.81f){
			backwards = false;
		}
	}
}
