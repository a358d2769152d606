/*
 * Turns the object every frame by speedX, speedY and speedZ degrees per second, scaled by frame
 * time.
 */
using UnityEngine;

public class RotationController : MonoBehaviour {

	private Transform tr;
	public float speedX = 20;
	public float speedY = 30;
	public float speedZ = 40;
	
	void Awake () 
	{
		tr = GetComponent<Transform>();
	}
	
	void Update () 
	{
		tr.Rotate(speedX * Time.deltaTime, speedY * Time.deltaTime, speedZ * Time.deltaTime);
	}
	
}
