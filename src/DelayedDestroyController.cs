/*
 * Destroys its own GameObject destroyDelay seconds after Start via a coroutine; later changes to
 * destroyDelay are ignored.
 */
using UnityEngine;
using System.Collections;

public class DelayedDestroyController : MonoBehaviour {

	public float destroyDelay = 2.5f;
	
	void Start () 
	{
		StartCoroutine(DelayedDestroy());
	}
	
	protected IEnumerator DelayedDestroy()
	{
		yield return new WaitForSeconds(destroyDelay);
		Destroy(gameObject);
	}
	
}
