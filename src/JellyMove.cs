/*
 * Moves the jelly toward Bob each frame while turning to face him, or toward a random SpawnerPos
 * once charMan.dead is set. While attack is true it instead charges in a straight line at a
 * position captured once per charge. Extra-life and last-resort events from CharacterManager set
 * the reverse and revenge flags. Coroutines step backward through lifePos and clear the reverse
 * state after 4 seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class JellyMove : MonoBehaviour 
{

    public GameObject Bob;

    public bool attack;

    public float speed;

    public CharacterManager charMan;

    public GameObject[] SpawnerPos;

    private GameObject deathPos;

    private int lifeTime;

    private bool inReverse;

    private bool Reversed;

    private bool isRevenge;

    private bool trigger;

    public bool tmpPos = true;

    private Vector2 tmpBobPos = Vector2.zero;

    private List<Vector2> lifePos = new List<Vector2>();

    private bool isAlive = true;


    void Start()
    {
        // The exit target is chosen once at start from the spawner positions.
        deathPos = SpawnerPos[Random.Range(0, SpawnerPos.Length)];
    }

    void Update()
    {
        if (!attack)
        {
            if (!charMan.dead)
            {
                transform.position = Vector2.MoveTowards(transform.position, Bob.transform.position, speed * Time.deltaTime);
                // A negative y scale when Bob is to the left keeps the sprite upright after the
                // rotation below turns it past 90°. Equal x keeps the previous scale.
                if (transform.position.x < Bob.transform.position.x)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                else if (transform.position.x > Bob.transform.position.x)
                {
                    transform.localScale = new Vector3(-1, -1, 1);
                }

                Vector3 pos = Bob.transform.position - transform.position;
                pos.Normalize();
                // Angle toward the target in degrees; for example, Bob straight left gives pos
                // (-1, 0) and Atan2 gives 180°.
                float newRot = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, newRot);
            }
            else if (charMan.dead)
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, deathPos.transform.position, speed * Time.deltaTime);
                if (gameObject.transform.position.x < deathPos.transform.position.x)
                {
                    gameObject.transform.localScale = new Vector3(-1, 1, 1);
                }
                else if (gameObject.transform.position.x > deathPos.transform.position.x)
                {
                    gameObject.transform.localScale = new Vector3(-1, -1, 1);
                }
                Vector3 pos = deathPos.transform.position - transform.position;
                pos.Normalize();
                float newRot = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0, 0, newRot);
            }
        }
        else if (attack)
        {
            // Stores the target once per charge, so the charge goes to where Bob was and does not
            // track him. StopAttack sets tmpPos back to true.
            if (tmpPos)
            {
                tmpBobPos = Bob.transform.position;
                tmpPos = false;
            }
            transform.position = Vector2.MoveTowards(transform.position, tmpBobPos, speed * Time.deltaTime);
        }
    }

    private IEnumerator StopReverse()
    {
        yield return new WaitForSeconds(4);
        Reversed = false;
        StopCoroutine("Reverse");
    }
    private IEnumerator RecorderCounter()
    {
        yield return new WaitForSeconds(.1f);

        isAlive = true;
    }

    private IEnumerator Reverse()
    {
        // Every 0.05 s it moves to lifePos[lifeTime] and decrements lifeTime, for lifePos.Count
        // steps, so lifeTime must start at Count - 1 or higher for every index to be valid.
        for (int i = 0; i < lifePos.Count; i++)
        {
            yield return new WaitForSeconds(.05f);
            gameObject.transform.position = lifePos[lifeTime];
            lifeTime--;
        }
    }

    private void OnEnable()
    {
        CharacterManager.extraLife += GoBack;
        CharacterManager.onLastResort += RevengeFX;
    }

    private void OnDisable()
    {
        CharacterManager.extraLife -= GoBack;
        CharacterManager.onLastResort -= RevengeFX;
    }
    private void GoBack()
    {
        // trigger lets GoBack act only once. It sets Reversed and starts StopReverse, which clears
        // Reversed after 4 s and stops a coroutine started under the name "Reverse".
        if (trigger)
        {
            return;
        }
        trigger = true;
        StartCoroutine(StopReverse());
        Reversed = true;
    }
    private void RevengeFX()
    {
        isRevenge = true;
    }


}
