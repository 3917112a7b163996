/*
 * Moves a trail segment with a cat object and shrinks its x scale by trailSpeed per second. Once
 * the scale crosses zero, it raises the static onTrailCheck event and destroys itself. It also
 * destroys itself as soon as the cat reference is gone.
 */
using UnityEngine;

public class NyanTrail : MonoBehaviour {

    public GameObject cat;
    public float trailSpeed;
    public bool leaveTrail;

    public delegate void TrailCheck();
    public static event TrailCheck onTrailCheck;

	// Use this for initialization
    void Start() {
        transform.position = cat.transform.position;
    }
	// Update is called once per frame
	void Update () {
        if (cat != null) {
            // With leaveTrail set, the segment stays where it was placed and only shrinks.
            if (!leaveTrail) {
                transform.position = cat.transform.position;
            }
            transform.localScale = new Vector3(transform.localScale.x - (trailSpeed * Time.deltaTime), 1f, 1f);
            // The sign of trailSpeed picks the end condition: a positive speed ends when x drops
            // below zero, and a negative one when x rises above zero. For example, an x of 1 at
            // speed 2 ends after about half a second.
            if (trailSpeed > 0) {
                if (transform.localScale.x < 0) {
                    onTrailCheck();
                    Destroy(gameObject);
                }
            }
            if (trailSpeed < 0) {
                if (transform.localScale.x > 0) {
                    onTrailCheck();
                    Destroy(gameObject);
                }
            }
        }
        else {
            
            Destroy(gameObject);
        }
	}
}
