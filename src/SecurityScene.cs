/*
 * Shows this scene for three seconds, then loads build-index scene 1.
 */
using UnityEngine;
using System.Collections;

public class SecurityScene : MonoBehaviour {

    void Start() {
        StartCoroutine(Loading());
    }

    IEnumerator Loading() {
        // Counts scaled time, so a zero timeScale stalls the load.
        yield return new WaitForSeconds(3);
        Application.LoadLevel(1);    
    }
}
