/*
 * Runs a timed fade-in and fade-out of this object's CanvasGroup with iTween and reports the total
 * duration. resetWildBrust zeroes the alpha and, when asked, activates the first child and starts
 * a coroutine. The coroutine fades in, waits, fades out, waits again, then hides that child.
 */
using UnityEngine;
using System.Collections;

public class WildBrustTransition : MonoBehaviour {

	public float SuperSpinTimeTotal;
	public float FadeInTime = 2;
	public float FadeInEndWait = 2;
	public float FadeOutTime = 1;
	public float FadeOutEndWait = 1;
	public GameObject ImageT;

	void Start () {
		// With the defaults 2 + 2 + 1 + 1 the total is 6 seconds. It is computed once here, so
		// later changes to the fields are not reflected.
		SuperSpinTimeTotal = FadeInTime + FadeInEndWait + FadeOutTime + FadeOutEndWait;
	}

	public float resetWildBrust (bool setAct = true) {	//Wild爆發資訊檢查

		if(this.gameObject.GetComponent<CanvasGroup>().alpha != 0){
			this.gameObject.GetComponent<CanvasGroup>().alpha = 0;
		}

		if(setAct){
            this.gameObject.transform.GetChild(0).gameObject.SetActive(true);	//啟動
            
            StartCoroutine ("SuperSpinOpenControl");
		}
		return SuperSpinTimeTotal;
	}

	private IEnumerator SuperSpinOpenControl () {
        SuperSpinFadeIn ();

        // Waits for the fade plus the hold, e.g. 2 + 2 seconds, before fading out.
        yield return new WaitForSeconds (FadeInEndWait+FadeInTime);
        SuperSpinFadeOut ();

        yield return new WaitForSeconds(FadeOutEndWait+FadeOutTime);
		StopCoroutine ("SuperSpinOpenControl");
		this.gameObject.transform.GetChild (0).gameObject.SetActive (false);

	}

    private void SuperSpinFadeIn () {
		// iTween calls the method named by onupdate on this object with each value, so FadIn must
		// keep that name.
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 0f, 
			"to",   1f, 
			"loopType", "none", 
			"easeType", "easeInCirc", 
			"onupdate", "FadIn", 
			"time", FadeInTime)
		);
    }

	void FadIn (float FadeA){
		this.gameObject.GetComponent<CanvasGroup> ().alpha = FadeA;
	}

    public void SuperSpinFadeOut () {
		iTween.ValueTo(this.gameObject, iTween.Hash(
			"from", 1f, 
			"to",   0f, 
			"loopType", "none", 
			"easeType", "easeInCirc", 
			"onupdate", "FadOut", 
			"time", FadeOutTime)
		);
    }

	void FadOut (float FadeA){
		this.gameObject.GetComponent<CanvasGroup> ().alpha = FadeA;
	}
}
