using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts the number in a Text from one figure to another over some seconds and ends exactly on
/// the last one. With thousands the figures are written as pipe.GetStringFromNumber writes
/// amounts ("1,234", 0 as "0"), else as plain digits. A new count on the same Text replaces the
/// running one. The games' SPTweenTxt and G50TweenTxt forward here.
/// </summary>
public class P_TweenTxt : MonoBehaviour
{
	Text target;
	long from, to;
	float seconds, elapsed;
	bool thousands;

	public static void valueTo(GameObject textObj, long from, long to, float seconds, bool thousands = false)
	{
		P_TweenTxt tween = textObj.GetComponent<P_TweenTxt>();
		if (tween == null)
		{
			tween = textObj.AddComponent<P_TweenTxt>();
		}
		tween.target = textObj.GetComponent<Text>();
		tween.from = from;
		tween.to = to;
		tween.seconds = seconds;
		tween.elapsed = 0;
		tween.thousands = thousands;
		tween.enabled = seconds > 0;
		tween.Show(tween.enabled ? from : to);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= seconds)
		{
			Show(to);
			enabled = false;
			return;
		}
		Show(from + (long)((to - from) * (double)(elapsed / seconds)));
	}

	void Show(long value)
	{
		target.text = thousands ? pipe.GetStringFromNumber(value) : value.ToString();
	}
}
