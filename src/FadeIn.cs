/*
 * Drives this object's CanvasGroup alpha from tween values, ending fully opaque.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {
	CanvasGroup cg;
	void Awake () {
		
		cg = this.transform.GetComponent<CanvasGroup> ();
	}

	public void fadeInUpdate(float newValue){
		cg.alpha=newValue;

	}

	public void fadeIncomplete (){
	    cg.alpha = 1;
	}
}
