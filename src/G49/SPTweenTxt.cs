using UnityEngine;

namespace G49
{
	/// <summary>G49's name for the number count of P_TweenTxt.</summary>
	public static class SPTweenTxt
	{
		public static void valueTo(GameObject textObj, long from, long to, float seconds, bool thousands)
		{
			P_TweenTxt.valueTo(textObj, from, to, seconds, thousands);
		}
	}
}
