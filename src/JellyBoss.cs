/*
 * Moves an enemy in three modes: a glide in to a fixed spot near the right screen edge, then a
 * chase toward Bob, or, while attack is true, a charge at the point where Bob stood when the
 * charge began. In both later modes it turns to face Bob every frame. The start flag is cleared
 * once here and never set again. The attack flag is never changed in this class, and tmpPos is
 * only cleared here.
 */
using System;
using UnityEngine;

public class JellyBoss : MonoBehaviour
{

    public GameObject Bob;
    public bool attack;
    public float speed, charge;
    public Vector3 cameraEndZone;
    public Vector3 cameraBeginZone;
    public bool tmpPos = true;
    private Vector2 tmpBobPos = Vector2.zero;
    public bool start = true;
    // Use this for initialization
    void Start()
    {
        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
    }

    // Update is called once per frame
    void Update()
    {
        if (start)
        {
            // The target is 1.7 inside the edge but the check uses 1.69, so once MoveTowards lands
            // exactly on the target the test fails and the entry ends. Example: with the right
            // edge at x=8, the boss heads for (6.3, 1) and stops when x ≤ 6.31.
            if (transform.position.x > cameraEndZone.x - 1.69f)
            {
                transform.position = Vector2.MoveTowards(transform.position, new Vector3(cameraEndZone.x - 1.7f, 1, 0), speed * Time.deltaTime);
            }
            else
            {
                start = false;
            }
        }


        else if (!start)
        {
            if (!attack)
            {
                transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, speed * Time.deltaTime);

                if (transform.position.x < Bob.transform.position.x)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else if (transform.position.x > Bob.transform.position.x)
                {
                    // When Bob is to the left, the angle is near 180°, and flipping y as well
                    // keeps the sprite from being drawn upside down.
                    transform.localScale = new Vector3(-1, -1, 1);
                }
                Vector3 dir = Bob.transform.position - transform.position;
                dir.Normalize();
                // Example: Bob directly left gives dir (-1, 0) and angle 180.
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, angle);
            }
            else if (attack)
            {

                if (transform.position.x < Bob.transform.position.x)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else if (transform.position.x > Bob.transform.position.x)
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }

                Vector3 dir = Bob.transform.position - transform.position;
                dir.Normalize();
                float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, angle);

                // Bob's position is captured once per charge, so the boss rushes at where Bob was
                // and does not track him until tmpPos is set true again.
                if (tmpPos)
                {
                    tmpBobPos = Bob.transform.position;
                    tmpPos = false;
                }
                transform.position = Vector2.MoveTowards(transform.position, tmpBobPos, charge * Time.deltaTime);

            }
        }
    }
}
