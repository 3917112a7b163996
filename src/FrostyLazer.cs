/*
 * Keeps a laser beam attached 0.15 units below a hand, matching the hand's rotation every frame.
 * While isShoot is set, the beam's x scale grows by megaSpeed per second, clamped to between -30
 * and 30, with y scale held at 0.7.
 */
using UnityEngine;

public class FrostyLazer : MonoBehaviour {

    public GameObject hand;
    public GameObject Lazer;
    public Animator anim;
    public float megaSpeed;
    public bool isShoot = false;
    private float clampValue;

	// Update is called once per frame
	void Update () {

        this.transform.position = new Vector2(hand.transform.position.x, hand.transform.position.y - 0.15f);
        this.transform.eulerAngles = hand.transform.eulerAngles;

        if (isShoot)
        {
            anim.SetBool("shoot", true);
            clampValue = Lazer.transform.localScale.x + megaSpeed *  Time.deltaTime;
            clampValue = Mathf.Clamp(clampValue, -30, 30);
            Lazer.transform.localScale = new Vector3(clampValue, 0.7f, 1f);
        }
        else if (!isShoot)
        {
            anim.SetBool("shoot", false);
        }
	}

    void Reset()
    {
        // Returns the beam to zero length; Unity also calls a method with this name in the editor
        // when the component is added or reset.
        Lazer.transform.localScale = new Vector3(0, 0.7f, 1f);
    }
}
