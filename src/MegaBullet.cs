/*
 * Drives a beam that follows the hand each frame and grows by scaling its Megabullet child along
 * x. While shooting in special mode, it tags itself MegaBullet and extends freely within ±30.
 * Otherwise it tags itself SmallMegaBullet and extends until a trigger touches an Enemy, after
 * which its length follows the distance to that enemy. When isShoot is off, the beam collapses to
 * zero width and the hit state resets. The sign of megaSpeed sets the direction of growth.
 */
using UnityEngine;

public class MegaBullet : MonoBehaviour
{

    public GameObject hand;
    public CharacterManager bob;
    public GameObject Megabullet;

    public Animator anim;
    public float megaSpeed;
    public bool isShoot;
    float clampValue;
    public Animator megaAnim;

    /// <summary>
    /// Set together with hitEnemy by OnTriggerEnter2D. Both are cleared when shooting stops, and
    /// contact is also cleared when the enemy is gone.
    /// </summary>
    bool contact;

    Vector3 dist;
    public float testclamp;

    GameObject hitEnemy;

    void Update()
    {
        
        // A destroyed GameObject compares equal to null in Unity, so the small beam resumes
        // growing once its target is destroyed.
        if (hitEnemy == null)
        {
            contact = false;
        }
        transform.position = new Vector2(hand.transform.position.x, hand.transform.position.y);
        transform.eulerAngles = hand.transform.eulerAngles;
        if (bob.isSpecial && isShoot)
        {
            gameObject.tag = "MegaBullet";
            megaAnim.SetBool("special", true);
            megaAnim.SetBool("replay", false);
            anim.SetBool("specialArmor", true);
            anim.SetBool("shoot", false);
            anim.SetBool("armorShoot", false);
            // Example: scale 10, megaSpeed 60 and a 0.05 s frame give 13. The clamp keeps the
            // result within -30 to 30.
            clampValue = Megabullet.transform.localScale.x + megaSpeed * Time.deltaTime;
            clampValue = Mathf.Clamp(clampValue, -30, 30);
            Megabullet.transform.localScale = new Vector3(clampValue, 1, 1);
            // These two checks stop the scale from sitting on the side opposite megaSpeed's sign
            // and pin it at 0 instead, so the beam only ever extends one way.
            if (Megabullet.transform.localScale.x > 0 && megaSpeed < 0)
            {
                Megabullet.transform.localScale = new Vector3(0, 1, 1);
            }
            if (Megabullet.transform.localScale.x < 0 && megaSpeed > 0)
            {
                Megabullet.transform.localScale = new Vector3(0, 1, 1);
            }
        }
        else if (!bob.isSpecial && isShoot)
        {
            gameObject.tag = "SmallMegaBullet";
            megaAnim.SetBool("special", false);
            megaAnim.SetBool("replay", false);
            anim.SetBool("specialArmor", true);
            anim.SetBool("shoot", false);
            anim.SetBool("armorShoot", false);
            // Before any enemy contact, the small beam grows exactly as the special one does, but
            // without the sign checks.
            if (!contact)
            {
                clampValue = Megabullet.transform.localScale.x + megaSpeed * Time.deltaTime;
                clampValue = Mathf.Clamp(clampValue, -30, 30);
                Megabullet.transform.localScale = new Vector3(clampValue, 1, 1);
            }
            else if (contact && hitEnemy != null)
            {
                testclamp = Vector3.Distance(transform.position, hitEnemy.transform.position);

                // Length is distance times 5, negated when the enemy is to the right, so the beam
                // points at it. For example, distance 2 gives -10 or 10. If the x values are
                // equal, the scale is left unchanged.
                if (hitEnemy.transform.position.x > transform.position.x)
                {
                    Megabullet.transform.localScale = new Vector3(testclamp * -5, 1, 1);
                }
                else if (hitEnemy.transform.position.x < transform.position.x)
                {
                    Megabullet.transform.localScale = new Vector3(testclamp * 5, 1, 1);
                }

            }
        }
        else if (!isShoot)
        {
            // Resetting the scale, target and contact here means the next shot always starts from
            // zero length.
            Megabullet.transform.localScale = new Vector3(0, 1, 1);
            megaAnim.SetBool("replay", true);
            hitEnemy = null;
            contact = false;
            megaAnim.StopPlayback();
        }
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Only objects tagged Enemy become the target, and a later enemy replaces an earlier one.
        if (other.tag == "Enemy")
        {
            hitEnemy = other.gameObject;
            contact = true;
        }
    }
}
