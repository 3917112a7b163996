/*
 * A trigger that snaps to its T-Rex's position every frame and holds that T-Rex's attack flag true
 * while the player (tag Bob) is inside, false once it leaves; Start links back by storing its own
 * object in TRex.TrexRadar.
 */
using UnityEngine;

public class TRexRadar : MonoBehaviour
{
	public GameObject TRexs;

	public TRex tRex;

	private void Start()
	{
		tRex = TRexs.GetComponent<TRex>();
		base.transform.position = TRexs.transform.position;
		tRex.TrexRadar = base.gameObject;
	}

	private void Update()
	{
		base.transform.position = TRexs.transform.position;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "Bob")
		{
			tRex.attack = true;
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (other.tag == "Bob")
		{
			tRex.attack = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "Bob")
		{
			tRex.attack = false;
		}
	}
}
