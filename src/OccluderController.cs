/*
 * Draws a label and button 220 pixels left of the screen's right edge; the button calls
 * ho.OccluderSwitch.
 */
using UnityEngine;

public class OccluderController : HighlightingController {

	private int ox = -220;
	private int oy = 20; 
	
	void OnGUI() 
	{
		float _ox = Screen.width + ox;
		GUI.Label(new Rect(_ox, oy, 500, 100), "Occluder (moving wall) controls:");
		if (GUI.Button(new Rect(_ox, oy + 30, 200, 30), "Toggle Occluder")) ho.OccluderSwitch();
	}
	
}
