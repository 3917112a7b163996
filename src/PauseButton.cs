/*
 * Pausing hides every GameUI object and sets timeScale to 0; the public ResumeGame shows them
 * again and sets timeScale back to 1.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {
	
	private bool isPaused;
	public GameObject[] GameUI;
	public GameObject pauseButton;

	void Start(){
		UIEventListener.Get(pauseButton).onClick += Pause;
	}

	private void Pause(GameObject go){
		// A click while already paused does nothing.
		if(!isPaused)
		{
			for (int i =0; i<GameUI.Length;i++){
				GameUI[i].SetActive(false);
				
			}
			Time.timeScale = 0.0f;
			isPaused = true;

		}
	}

	public void ResumeGame(){
		for (int i=0;i<GameUI.Length;i++){
			GameUI[i].SetActive(true);
		}
		Time.timeScale = 1.0f;
		isPaused = false;
	}
	

}
