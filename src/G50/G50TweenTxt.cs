using UnityEngine;

namespace G50
{
	/// <summary>G50's name for the number count of P_TweenTxt.</summary>
	public static class G50TweenTxt
	{
		public static void valueTo(GameObject textObj, long from, long to, float seconds, bool thousands = false)
		{
			P_TweenTxt.valueTo(textObj, from, to, seconds, thousands);
		}
	}
}
