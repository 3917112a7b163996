/*
 * Keeps a trigger collider on the Suckball's position and sets the ball's attack flag while Bob is
 * inside.
 */
using UnityEngine;

public class SuckRadar 
	: MonoBehaviour 
{
	public GameObject suckBalls;
	public Suckball suckBall;

	void Start () 
	{
		suckBall = suckBalls.GetComponent("Suckball") as Suckball;
		// Registers itself with the ball.
		suckBall.suckRadar = this.gameObject;

		this.transform.position = suckBalls.transform.position;
	}
	
	// Update is called once per frame
	void Update () 
	{
		this.transform.position = suckBalls.transform.position;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "Bob")
		{
			suckBall.attack = true;
		}
	}
	
	void OnTriggerStay2D(Collider2D other)
	{
		// Sets attack again each physics step while Bob remains inside.
		if(other.tag == "Bob")
		{
			suckBall.attack = true;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if(other.tag == "Bob")
		{
			suckBall.attack = false;
		}
	}
}
