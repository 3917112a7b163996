/*
 * Wraps the Bob and Trex objects and several other tracked objects around the screen edges. Each
 * frame it converts their world positions to screen pixels through helpCam. When one has left the
 * screen by a small pixel margin, it is moved to the opposite edge of a world area. That area
 * comes once, in Start, from Camera.main's bottom-left and top-right corners, so later camera
 * moves or resolution changes do not update it. Bob also has bottom-corner zones that move him
 * before he leaves. Nothing runs while isFx is true, and each optional object is handled only when
 * assigned.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {

	public GameObject Bob;

    public GameObject Trex;

    public GameObject Fuel;

    public GameObject SpecialFuel;
    public GameObject Microwave;

    public GameObject Clooney;

    /// <summary>
    /// Fetched again with GetComponent every frame that Trex is assigned; the sign of its speed
    /// gates the horizontal wrap.
    /// </summary>
    public TRex trexClass;

    private float screenXleft;//the screen most left value           

    private float screenXright;//the screen most right value


    private float screenYup;//the screen most up value

    private float screenYdown;//the screen most down value

    public Vector3 trexPos;
    private Vector3 fuelPos;
    private Vector3 specialPos;
    private Vector3 microwavePos;
    private Vector3 clooneyPos;
    public Vector3 bobsPos;
    public Vector2 bobsRealPos;

	/// <summary>
	/// Holds true and is never read.
	/// </summary>
	private bool follow = true;//bool to follow with the camer
	/// <summary>
	/// World point of the top-right screen corner, set in Start; objects crossing out left or
	/// bottom arrive at its x or y.
	/// </summary>
	public Vector3 cameraEndZone;
	/// <summary>
	/// World point of the bottom-left screen corner; objects crossing out right or top arrive at
	/// its x or y.
	/// </summary>
	public Vector3 cameraBeginZone;

    /// <summary>
    /// Used for all screen-position checks, while the edge zones themselves come from Camera.main.
    /// </summary>
    public Camera helpCam;

    /// <summary>
    /// When true, Update does nothing and no object wraps.
    /// </summary>
    public bool isFx;

    public GameObject SideBoundry;
    public GameObject UpDownBoundry;


    void Start()
    {
        // Integer division in pixels: a 1920-wide screen gives -960 here and 960 on the right.
        screenXleft = Screen.width /2*-1;
        screenXright = screenXleft*-1;


        // For a 1080-high screen, up is 540 and down is -540.
        screenYup = Screen.height/2;
        screenYdown = Screen.height / 2 *-1;


        cameraEndZone = Camera.main.ScreenToWorldPoint(new Vector3( Screen.width, Screen.height,0));
        
        cameraBeginZone = Camera.main.ScreenToWorldPoint(Vector3.zero);
    }



    void Update()
    {
        if (isFx == false)
        {
            //Help cam, to convert world position into screenPosition
            bobsPos = helpCam.WorldToScreenPoint(Bob.transform.position);

            // Each optional object's screen position is refreshed only when it is assigned, and
            // the wrap checks below use the same guard.
            if (Trex != null)
            {
                trexPos = helpCam.WorldToScreenPoint(Trex.transform.position);
            }

            if (Fuel != null)
            {
                fuelPos = helpCam.WorldToScreenPoint(Fuel.transform.position);
            }
            
            if (SpecialFuel != null)
            {
                specialPos = helpCam.WorldToScreenPoint(SpecialFuel.transform.position);
            }

            if (Microwave != null)
            {
                microwavePos = helpCam.WorldToScreenPoint(Microwave.transform.position);
            }

            if (Clooney != null)
            {
                clooneyPos = helpCam.WorldToScreenPoint(Clooney.transform.position);
            }

            // A bottom corner sends Bob one unit in from the other side, or just past that side's
            // corner zone where the zone is wider, so that the zone does not send him back.
            float cornerInset = Mathf.Max(1, (cameraEndZone.x - cameraBeginZone.x) / 8 + 0.1f);

            //Bob is left
            if (bobsPos.x < -15)
            {
                // Bob's checks form one else-if chain, so only the first matching case moves him
                // in a frame. Leaving the left side by more than 15 pixels sends him to the right
                // edge x at the same height.
                Bob.transform.position = new Vector3(cameraEndZone.x, Bob.transform.position.y, 0);
            }
            else if (bobsPos.y < Screen.height / 5 && bobsPos.x >  Screen.width - (Screen.width / 8))
            {
                // Bottom-right zone: below a fifth of the height and inside the last eighth of the
                // width, for example y under 216 and x over 1680 at 1920x1080. A world width of 20
                // gives cornerInset 20/8+0.1 = 2.6; a width of 6 gives 0.85, which Max raises to
                // 1.
                Bob.transform.localPosition = new Vector3(cameraBeginZone.x + cornerInset, Bob.transform.position.y, 0);
            }
            else if (bobsPos.y < Screen.height / 5 && bobsPos.x < (Screen.width / 8))
            {
                // Mirror case for the bottom-left zone, where x is under a width of Screen.width /
                // 8.
                Bob.transform.localPosition = new Vector3(cameraEndZone.x - cornerInset, Bob.transform.position.y, 0);
            }

            //<----Bob is right
            else if (bobsPos.x > Screen.width + 10)
            {
                // More than 10 pixels past the right edge wraps Bob to the left edge x.
                Bob.transform.position = new Vector3(cameraBeginZone.x, Bob.transform.position.y, 0);
            }

            else if (((bobsPos.y < (Screen.height / 4)) && (bobsPos.x < (Screen.width / 8))) || ((bobsPos.y < (Screen.height / 4)) && (bobsPos.x > Screen.width - (Screen.width / 8))))
            {
                // Reached only between a fifth and a quarter of the height near either side, since
                // lower side positions matched above; Bob is moved to the top edge y.
                Bob.transform.position = new Vector3(Bob.transform.position.x, cameraEndZone.y, 0);
            }

            ///Bob is at bottom and NOT close to sides
            else if ((bobsPos.y < -15 && (bobsPos.x > (Screen.width / 8))) || (bobsPos.y < -15 && (bobsPos.x < Screen.width - (Screen.width / 8))))
            {
                // When Bob drops more than 15 pixels below the bottom and no earlier case matched,
                // he moves to the top edge y.
                Bob.transform.position = new Vector3(Bob.transform.position.x, cameraEndZone.y, 0);
            }

            ///Bob is at top 
            else if ((bobsPos.y > Screen.height + 10 && (bobsPos.x < (Screen.width / 8))) || (bobsPos.y > Screen.height + 10 && (bobsPos.x > Screen.width - (Screen.width / 8))))
            {
                // Leaving the top near a side lands one unit above the bottom edge; elsewhere the
                // next branch uses the bottom edge itself.
                Bob.transform.localPosition = new Vector3(Bob.transform.position.x, cameraBeginZone.y + 1, 0);
            }
            else if ((bobsPos.y > Screen.height + 10 && (bobsPos.x > (Screen.width / 8))) || (bobsPos.y > Screen.height + 10 && (bobsPos.x < Screen.width - (Screen.width / 8))))
            {
                Bob.transform.localPosition = new Vector3(Bob.transform.position.x, cameraBeginZone.y, 0);
            }   

            if (Trex != null)
            {
                trexClass = Trex.GetComponent<TRex>();


                //if T-rex is left
                if (trexPos.x < -15 && trexClass.tRex.speed < 0)
                {
                    // A T-rex past the left margin wraps only while its speed is negative; one
                    // that is off-screen but heading right falls through to the vertical checks.
                    Trex.transform.position = new Vector3(cameraEndZone.x, Trex.transform.position.y, 0);
                }
                //if t-rex is right
                else if (trexPos.x > Screen.width + 10 && trexClass.tRex.speed > 0)
                {
                    // Mirror case: it wraps from the right only with positive speed.
                    Trex.transform.position = new Vector3(cameraBeginZone.x, Trex.transform.position.y, 0);
                }

                else if (trexPos.y < -15)
                {
                    // The vertical wraps use the same pixel margins as the horizontal ones and
                    // ignore speed.
                    Trex.transform.position = new Vector3(Trex.transform.position.x, cameraEndZone.y, 0);
                }
                else if (trexPos.y > Screen.height + 10)
                {
                    Trex.transform.localPosition= new Vector3(Trex.transform.position.x, cameraBeginZone.y, 0);
                }

            }

            //Fuel canister; right/left boundry
            if (Fuel != null)
            {
                // The remaining objects use the same four-way wrap as the T-rex without a speed
                // check; horizontal cases are tested first, so an object off a corner only wraps
                // sideways in that frame.
                if (fuelPos.x < -15)
                {
                    Fuel.transform.position = new Vector3(cameraEndZone.x, Fuel.transform.position.y, 0);
                }
                else if (fuelPos.x > Screen.width + 10)
                {

                    Fuel.transform.position = new Vector3(cameraBeginZone.x, Fuel.transform.position.y, 0);
                }
                else if (fuelPos.y < -15)
                {
                    Fuel.transform.position = new Vector3(Fuel.transform.position.x, cameraEndZone.y, 0);
                }   
                else if (fuelPos.y > Screen.height + 10)
                {
                    Fuel.transform.localPosition = new Vector3(Fuel.transform.position.x, cameraBeginZone.y, 0);
                }
            }


            //Special Fuel
            if (SpecialFuel != null)
            {
                // Same margins and target edges as the fuel block.
                if (specialPos.x < -15)
                {
                    SpecialFuel.transform.position = new Vector3(cameraEndZone.x, SpecialFuel.transform.position.y, 0);
                }
                else if (specialPos.x > Screen.width + 10)
                {

                    SpecialFuel.transform.position = new Vector3(cameraBeginZone.x, SpecialFuel.transform.position.y, 0);
                }
                else if (specialPos.y < -15)
                {
                    SpecialFuel.transform.position = new Vector3(SpecialFuel.transform.position.x, cameraEndZone.y, 0);
                }
                else if (specialPos.y > Screen.height + 10)
                {
                    SpecialFuel.transform.localPosition = new Vector3(SpecialFuel.transform.position.x, cameraBeginZone.y, 0);
                }
            }

            //MicroWave
            if (Microwave != null)
            {
                // Same wrap rules, applied to the Microwave object.
                if (microwavePos.x < -15)
                {
                    Microwave.transform.position = new Vector3(cameraEndZone.x, Microwave.transform.position.y, 0);
                }
                else if (microwavePos.x > Screen.width + 10)
                {

                    Microwave.transform.position = new Vector3(cameraBeginZone.x, Microwave.transform.position.y, 0);
                }
                else if (microwavePos.y < -15)
                {
                    Microwave.transform.position = new Vector3(Microwave.transform.position.x, cameraEndZone.y, 0);
                }
                else if (microwavePos.y > Screen.height + 10)
                {
                    Microwave.transform.localPosition = new Vector3(Microwave.transform.position.x, cameraBeginZone.y, 0);
                }
            }

            //Mr.Clooney
            if (Clooney != null)
            {
                // Same wrap rules, applied to the last tracked object.
                if (clooneyPos.x < -15)
                {
                    Clooney.transform.position = new Vector3(cameraEndZone.x, Clooney.transform.position.y, 0);
                }
                else if (clooneyPos.x > Screen.width + 10)
                {

                    Clooney.transform.position = new Vector3(cameraBeginZone.x, Clooney.transform.position.y, 0);
                }
                else if (clooneyPos.y < -15)
                {
                    Clooney.transform.position = new Vector3(Clooney.transform.position.x, cameraEndZone.y, 0);
                }
                else if (clooneyPos.y > Screen.height + 10)
                {
                    Clooney.transform.localPosition = new Vector3(Clooney.transform.position.x, cameraBeginZone.y, 0);
                }
            }
           
        }
    }
}
