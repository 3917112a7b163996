/*
 * Places, aims and then moves a spawned projectile. Once, in Start, it places and aims the bullet
 * from the bulletPos transform, based on the active gun and whether special mode is on. When a
 * TutBob is assigned, only its isSpecial flag decides the placement and charMan is never read.
 * Otherwise charMan's gunSelection and isSpecial pick one branch. Update then translates the
 * bullet along its own local right axis, so the rotation chosen in Start fixes the flight
 * direction. The Piercer special branch also starts a self-repeating coroutine that spawns trail
 * copies at the bullet's current position.
 */
using UnityEngine;
using System.Collections;

public class Bullets : MonoBehaviour
{
    /// <summary>
    /// World units per second along the bullet's local x axis; Update scales it by Time.deltaTime,
    /// so a speed of 10 over a 0.02 s frame moves the bullet 0.2 units.
    /// </summary>
    public float speed;
    /// <summary>
    /// Spawn reference whose position and Euler angles are copied in Start; every Start branch
    /// reads it except the Trigun case that leaves the bullet untouched.
    /// </summary>
    public Transform bulletPos;
    /// <summary>
    /// Only read when tutbob is null; it supplies the selected gun and the special flag.
    /// </summary>
    public CharacterManager charMan;

    /// <summary>
    /// Replaced in Awake, which Unity runs before Start, so any value set in the inspector is
    /// overwritten.
    /// </summary>
    public BulletProperties sprayBullet;

    /// <summary>
    /// When assigned, this takes priority over charMan, and its isSpecial flag alone chooses
    /// between exact and offset placement.
    /// </summary>
    public TutBob tutbob;

    /// <summary>
    /// Template cloned by PiercerTrail; each clone is activated explicitly, so the template itself
    /// may be inactive.
    /// </summary>
    public GameObject piercerTrail;

    /// <summary>
    /// Chooses the axis for the random spawn offset in special modes: x when true, y when false. In
    /// non-special modes both values give an exact copy of bulletPos.position.
    /// </summary>
    public bool vertical = true;

    void Awake() 
    {
        //Set up the bullets
        sprayBullet = new BulletProperties(1, 0f);
        
    }

	// Use this for initialization
	void Start () 
    {

        // Tutorial path: special mode adds a random position offset, and the rotation is copied
        // without jitter in both modes.
        if(tutbob != null)
        {
                if(tutbob.isSpecial == false)
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                }
                else if(tutbob.isSpecial)
                {
                    if(vertical)
                    {
                        // Random.Range with float arguments can return either end, so the offset
                        // lies in [-0.2, 0.2]; for example, bulletPos x of 3.0 with a roll of
                        // -0.15 places the bullet at x 2.85.
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x + Random.Range(-0.2f, 0.2f), bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y + Random.Range(-0.2f, 0.2f), bulletPos.position.z);
                    }
                }
             
                this.gameObject.transform.eulerAngles = bulletPos.eulerAngles;
        }

        else {
         
            // Most gun branches set the spawn position and then the rotation; the random rotation
            // jitter gives successive bullets different headings.
            if(charMan.gunSelection == CharacterManager.GunSelection.Spreadgun)
            {
                if(charMan.isSpecial == false)
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }

                    // Integer Random.Range excludes its upper bound, so this adds a whole-degree
                    // tilt from -4 to 3; with bulletPos at 90 degrees, a roll of -2 aims the
                    // bullet at 88.
                    this.gameObject.transform.eulerAngles = new Vector3(bulletPos.eulerAngles.x, bulletPos.eulerAngles.y,
                                                                        bulletPos.eulerAngles.z + Random.Range(-4,4));
                

                }
                else if(charMan.isSpecial)
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x + Random.Range(-0.2f, 0.2f), bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y + Random.Range(-0.2f, 0.2f), bulletPos.position.z);
                    }

                    // Special spread widens to whole degrees from -20 to 19, on top of the
                    // up-to-0.2-unit position offset.
                    this.gameObject.transform.eulerAngles = new Vector3(bulletPos.eulerAngles.x, bulletPos.eulerAngles.y,
                                                                       bulletPos.eulerAngles.z + Random.Range(-20,20));
                }
            
            }
            else if(charMan.gunSelection == CharacterManager.GunSelection.ShotGun)
            {
               // rand is rolled once before the special check, so both modes share the same float
               // spread of -17 to 17 degrees, which is applied after the branch.
               float rand;

                rand = Random.Range(-17f, 17f);

                if(charMan.isSpecial == false)
                {
                   
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }

                 
                }
                else if(charMan.isSpecial)
                {
               
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x + Random.Range(-0.2f, 0.2f), bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y + Random.Range(-0.2f, 0.2f), bulletPos.position.z);
                    }
             

                }

                // Example: bulletPos at 0 degrees around z and rand of 12.5 send the bullet along
                // a heading of 12.5 degrees.
                this.gameObject.transform.eulerAngles = new Vector3(bulletPos.eulerAngles.x, bulletPos.eulerAngles.y,
                                                                    bulletPos.eulerAngles.z + rand);
            
            }
            else if(charMan.gunSelection == CharacterManager.GunSelection.Trigun)
            {
                // A clone tagged Bullet and named tribull(Clone) keeps the transform it was
                // instantiated with; every other Trigun bullet copies only bulletPos's rotation,
                // not its position.
                if(this.gameObject.tag == "Bullet" && this.gameObject.name == "tribull(Clone)")
                {

                }

                else{

                        this.gameObject.transform.eulerAngles = bulletPos.eulerAngles;
                    }


                
            }
            else if(charMan.gunSelection == CharacterManager.GunSelection.Piercer)
            {
                // Piercer bullets copy position and rotation without jitter in both modes; special
                // mode differs only by starting the trail coroutine.
                if(charMan.isSpecial == false)
                {
                   
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }

                 
                }
                else if(charMan.isSpecial)
                {
               
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }

                    //Instantiate the trail from the bullet/
                    StartCoroutine("PiercerTrail", 0.02f);

                }
                this.gameObject.transform.eulerAngles = bulletPos.eulerAngles;
            
            }
            else if(charMan.gunSelection == CharacterManager.GunSelection.MakeItRain)
            {
                // The MakeItRain special mode uses a smaller 0.1-unit position offset and tilts by
                // whole degrees from -10 to 9.
                if(charMan.isSpecial == false)
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    this.gameObject.transform.eulerAngles = bulletPos.eulerAngles;
                }
                else if(charMan.isSpecial)
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x + Random.Range(-0.1f, 0.1f), bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y + Random.Range(-0.1f, 0.1f), bulletPos.position.z);
                    }

                    this.gameObject.transform.eulerAngles = new Vector3(bulletPos.eulerAngles.x, bulletPos.eulerAngles.y,
                                                                        bulletPos.eulerAngles.z + Random.Range(-10, 10));

                }
               

            }
            else if(charMan.gunSelection == CharacterManager.GunSelection.Rainbow)
            {
                // Rainbow jitters the rotation only when not special, by -4 to 3 whole degrees;
                // special mode copies the rotation exactly.
                if(charMan.isSpecial == false)
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }

                    this.gameObject.transform.eulerAngles = new Vector3(bulletPos.eulerAngles.x, bulletPos.eulerAngles.y,
                                                                        bulletPos.eulerAngles.z + Random.Range(-4, 4));
                }
                else
                {
                    if(vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }
                    else if(!vertical)
                    {
                        this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                    }


                    this.gameObject.transform.eulerAngles = bulletPos.eulerAngles;

                }



            }

            else
            {
            
                // Any other gun copies position and rotation from bulletPos unchanged.
                if(vertical)
                {
                    this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                }
                else if(!vertical)
                {
                    this.gameObject.transform.position = new Vector3(bulletPos.position.x, bulletPos.position.y, bulletPos.position.z);
                }
                this.gameObject.transform.eulerAngles = bulletPos.eulerAngles;
            
            }
         
        }
     
	}

    //Coroutine used for the trial effect of the piercer
    IEnumerator PiercerTrail(float time)
    {
        // Waits the given delay before each spawn, so with 0.02 seconds a new trail copy appears
        // roughly every 0.02 s, at most once per frame.
        yield return new WaitForSeconds(time);

        // The clone takes the bullet's current position and rotation, so the trail pieces mark the
        // path already travelled.
        GameObject tmpPiercer = Instantiate(piercerTrail,transform.position, Quaternion.Euler(transform.eulerAngles)) as GameObject;
        tmpPiercer.SetActive(true);

        // Restarts itself with the same delay instead of looping; the chain goes on until the
        // bullet's GameObject is destroyed or deactivated, which stops its coroutines.
        StartCoroutine("PiercerTrail", time);
    }
	
	// Update is called once per frame
	void Update () 
    {
        // Translate works in local space by default, so Vector3.right follows the rotation set in
        // Start; multiplying by deltaTime makes travel independent of frame rate.
        this.gameObject.transform.Translate(Vector3.right*speed* Time.deltaTime);
	}
}
