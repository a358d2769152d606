/*
 * Adds a HighlightableObject in Awake, maps Tab, Q and Z to it each frame, then calls AfterUpdate
 * so subclasses add their own per-frame work.
 */
using UnityEngine;

public class HighlightingController : MonoBehaviour {

	protected HighlightableObject ho;
	
	void Awake () 
	{
		ho = gameObject.AddComponent<HighlightableObject>();
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Tab)) ho.ConstantSwitch();
		else if (Input.GetKeyDown(KeyCode.Q)) ho.ConstantSwitchImmediate();
		if (Input.GetKeyDown(KeyCode.Z)) ho.Off();
		AfterUpdate();
	}
	
	protected virtual void AfterUpdate(){}
	
}
