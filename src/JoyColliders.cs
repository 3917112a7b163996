/*
 * Places the dummy object in the game world at the spot where the target appears through the UI
 * camera, once at start.
 */
using UnityEngine;

public class JoyColliders : MonoBehaviour {
	public Transform target;
	public Camera gameCamera;
	public Camera uiCamera;
	public GameObject dummy;
	public bool disableIfInvisible = true;

	void Start () {

		if(target != null)
		{
			
			// Missing cameras are looked up by layer: the game camera from the target's layer, the
			// UI camera from this object's layer.
			if(gameCamera == null) 
				gameCamera = NGUITools.FindCameraForLayer(target.gameObject.layer);
			
			if(uiCamera == null) 
				uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		}
		else
		{
			// Without a target the component disables itself and skips the placement.
			Debug.LogError("Expected to have 'target' set to a valid transform", this);
			enabled = false;
			return;
		}
	
		//Finding Viewport positions;
		Vector3 targetVPosition = uiCamera.WorldToViewportPoint(target.position);
		// The viewport z, the distance from the UI camera, is reused as the depth in front of the
		// game camera.
		Vector3 worldDPosition = gameCamera.ViewportToWorldPoint(targetVPosition);
		dummy.transform.position = worldDPosition;
	}

}
