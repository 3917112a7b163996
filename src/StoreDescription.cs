/*
 * Shows the description text that ItemSelection sends through onDesc, subscribing only while
 * enabled. Each new description clears the label and then replaces it.
 */
using UnityEngine;
using System.Collections;

public class StoreDescription : MonoBehaviour {

    public UILabel storeDesc;

    string descText;
    void OnEnable() {
        ItemSelection.onDesc += Description;
    }
    void OnDisable() {
        ItemSelection.onDesc -= Description;
    }
    void Description(string description) {
        // The text is set all at once, and the WritingText coroutine is never started.
        StopCoroutine("WritingText"); ;
        storeDesc.text = null;
        
        descText = description;
        storeDesc.text = descText;
       
    }

    /// <summary>
    /// Appends descText one character every 0.02 seconds, so length must not exceed descText's
    /// length.
    /// </summary>
    IEnumerator WritingText(int length) {
        for (int i = 0; i < length; i++) {
            storeDesc.text += descText[i];
            yield return new WaitForSeconds(0.02f);
        }
    }
}
