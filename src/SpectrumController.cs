/*
 * Every frame sets ho's constant highlight to a color that cycles through hues, advancing counter
 * by speed per second over a 1530-step period.
 */
using UnityEngine;

public class SpectrumController : HighlightingController {
	
	private float counter;
	public float speed = 200f;
	private readonly int period = 255 * 6;
	
	protected override void AfterUpdate()
	{
		base.AfterUpdate();
		int x = (int)counter;
		Color color = new Color(GetColorValue(255 * 4, x), GetColorValue(0, x), GetColorValue(255 * 2, x), 1f);
		ho.ConstantOnImmediate(color);
		counter += Time.deltaTime * speed;
		counter %= period;
	}
	
	private float GetColorValue(int offset, int x)
	{
		int v = 0;
		x = (x - offset) % period;
		if (x < 0) x += period;
		// The value ramps up below 255, stays full up to 764, ramps down to 1019 and is zero after
		// that; x = 0 gives pure red.
		if (x < 255) v = x;
		if (x >= 255 && x < 255 * 3) v = 255;
		if (x >= 255 * 3 && x < 255 * 4) v = 255 * 4 - x;
		return (float)v / 255;
	}
	
}
