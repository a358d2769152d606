/*
 * Plays the SuperSpin entrance: fades this object's CanvasGroup in and out with iTween, slides the
 * objects tagged "LinkBouns" up, then shows the SuperSpin banner. resetSuperSpin(true) starts the
 * sequence. resetSuperSpin(false) slides the tagged objects back and hides the banner, which
 * SuperSpinOpenControl must have looked up first.
 */
using UnityEngine;
using System.Collections;

public class SuperSpinTransition : MonoBehaviour {

	public float FadeInTime = 2;
	public float FadeInEndWait = 2;
	public float SuperSpinTimeTotal;
	public float FadeOutTime = 1;
	public float FadeOutEndWait = 1;

	GameObject[]	TopTemp;
	GameObject 		SuperSpinBanner;
	public GameObject ImageT;

	void Awake () 
	{
		// Inspector values are applied before Awake, so with the defaults 2+2+1+1 the total is 6
		// seconds.
		SuperSpinTimeTotal = FadeInTime + FadeInEndWait + FadeOutTime + FadeOutEndWait;
		// Captured once here, so objects tagged later, or inactive at this point, are not moved.
		TopTemp = GameObject.FindGameObjectsWithTag("LinkBouns");
	}

	public void resetSuperSpin(bool setAct)
	{
		if(gameObject.GetComponent<CanvasGroup>().alpha != 0) {
			gameObject.GetComponent<CanvasGroup>().alpha = 0;
		}

		if(setAct) {
			gameObject.transform.GetChild(0).gameObject.SetActive(true);
			StartCoroutine("SuperSpinOpenControl");
		} else {
			TopBannerLinkBonus("Enter");
			SuperSpinBanner.SetActive(setAct);
		}
	}

	/// <summary>
	/// The first child stays shown for the whole run and is hidden after the fade out, 2 s after
	/// the banner appears with the defaults.
	/// </summary>
	IEnumerator SuperSpinOpenControl()
	{
		SuperSpinBanner = GameObject.Find("InFocus").transform.FindChild("SuperSpin").gameObject;

		SuperSpinFadeIn();
		TopBannerLinkBonus("Exit");
		yield return new WaitForSeconds(FadeInEndWait + FadeInTime);
		SuperSpinBanner.SetActive(true);

		SuperSpinFadeOut();
		yield return new WaitForSeconds(FadeOutEndWait + FadeOutTime);
		StopCoroutine("SuperSpinOpenControl");
		gameObject.transform.GetChild(0).gameObject.SetActive(false);
	}

	//Banner Control Stop
	void TopBannerLinkBonus(string showAct = "Exit")
	{
		// iTween calls the named onupdate method with each value from 280 to 480, or back, over
		// 1.5 s; only the y of each tagged rect changes.
		switch(showAct) {
			case "Exit" :
				iTween.ValueTo(gameObject, iTween.Hash("from",280f,"to",480f, "easeType","linear", "onupdate", "RectMoveTo","time",1.5f));
			break;
			case "Enter" :
				iTween.ValueTo(gameObject, iTween.Hash("from",480f,"to",280f, "easeType","linear", "onupdate", "RectMoveBack","time",1.5f));
			break;
			default :
				Debug.LogError("UCCU!You Error...SuperSpinTransitiion.cs :: 63");
			break;
		}
	}

	void RectMoveTo(float TopV3Y)
	{
		for(int i = 0; i < TopTemp.Length; i ++) {
			var RectTransform = TopTemp[i].GetComponent<RectTransform>();
			RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, TopV3Y);
		}
	}

	void RectMoveBack(float TopV3Y)
	{
		for(int i = 0; i < TopTemp.Length; i ++) {
			var RectTransform = TopTemp[i].GetComponent<RectTransform>();
			RectTransform.anchoredPosition = new Vector2(RectTransform.anchoredPosition.x, TopV3Y);
		}
	}
	//Banner Control End


	//Fade Control
	void SuperSpinFadeIn()
	{
		// Alpha goes from 0 to 1 over FadeInTime through FadIn.
		iTween.ValueTo(gameObject, iTween.Hash("from",0f,"to",1f, "loopType","none","easeType","easeInCirc", "onupdate","FadIn","time",FadeInTime ));
	}

	void FadIn(float FadeA)
	{
		gameObject.GetComponent<CanvasGroup>().alpha = FadeA;
	}

	public void SuperSpinFadeOut()
	{
		iTween.ValueTo(gameObject, iTween.Hash("from",1f,"to",0f,"loopType","none","easeType","easeInCirc", "onupdate","FadOut","time", FadeOutTime ));
	}

	void FadOut(float FadeA)
	{
		gameObject.GetComponent<CanvasGroup>().alpha = FadeA;
	}
}
