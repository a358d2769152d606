/*
 * Adds a HighlightableObject in Awake and turns its occluder mode on once.
 */
using UnityEngine;

public class StaticOccluderController : MonoBehaviour {

	void Awake () 
	{
		HighlightableObject ho = gameObject.AddComponent<HighlightableObject>();
		ho.OccluderOn();
	}
	
}
