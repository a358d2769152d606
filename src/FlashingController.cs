/*
 * After flashingDelay seconds, hands both colors and flashingFrequency to ho.FlashingOn; ho is
 * added in HighlightingController.Awake, which runs before Start.
 */
using UnityEngine;
using System.Collections;

public class FlashingController : HighlightingController {
	
	public Color flashingStartColor = Color.blue;
	public Color flashingEndColor = Color.cyan;
	public float flashingDelay = 2.5f;
	public float flashingFrequency = 2f;
	
	void Start () 
	{
		StartCoroutine(DelayFlashing());
	}

	protected IEnumerator DelayFlashing()
	{
		yield return new WaitForSeconds(flashingDelay);
		ho.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
	}
	
}
