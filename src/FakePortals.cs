/*
 * Two seconds after each enable, sets the animator's close flag and plays a sound.
 */
using UnityEngine;
using System.Collections;

public class FakePortals : MonoBehaviour {
    public Animator anim;

    private void OnEnable() {
        StartCoroutine(SetClose());
    }

    private IEnumerator SetClose() {
        yield return new WaitForSeconds(2f);
        anim.SetBool("close", true);
        SoundManager.PlaySFX("portalclose");
    }

    /// <summary>
    /// Deactivating also stops any pending SetClose, so re-enabling starts a fresh delay.
    /// </summary>
    public void Close() {
        gameObject.SetActive(false);
    }
}
