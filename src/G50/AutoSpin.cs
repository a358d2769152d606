/*
 * Serializable auto-spin state; G50MainGame starts another spin when isAuto is set or
 * AutoSpinTimes is positive.
 */
using System;


namespace G50
{
	[Serializable]
	public class AutoSpin
	{
		public int AutoSpinTimes;
		public bool isAuto;
		public bool isAutoAndPlay;
	}
}
