/*
 * Moves the object in a sine wave around its Awake position, only on the flagged axes and with a
 * per-axis amplitude. At 1.2 radians per second, one cycle takes about 5.24 seconds.
 */
using UnityEngine;

public class WallMovementController : MonoBehaviour {

	private Transform tr;
	private float counter;
	public Vector3 amplitude = Vector3.one;
	private Vector3 initialOffsets;
	public bool moveX, moveY, moveZ;
	
	void Awake () 
	{
		tr = GetComponent<Transform>();
		initialOffsets = tr.position;
		counter = 0;
	}
	
	void Update () 
	{
		counter += Time.deltaTime * 1.2f;
		// Unflagged axes are reset to the start position every frame, so outside moves on those
		// axes are undone.
		Vector3 pos = new Vector3(moveX ? (initialOffsets.x + amplitude.x * Mathf.Sin(counter)) : initialOffsets.x,
			moveY ? (initialOffsets.y + amplitude.y * Mathf.Sin(counter)) : initialOffsets.y,
			moveZ ? (initialOffsets.z + amplitude.z * Mathf.Sin(counter)) : initialOffsets.z);
		tr.position = pos;
	}
	
}
