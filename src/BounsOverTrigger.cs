/*
 * When the animator leaves the attached state, calls Control.inst.BounsStart once.
 */
using UnityEngine;

public class BounsOverTrigger : StateMachineBehaviour {

	public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo,int layerIndex){
		Control.inst.BounsStart ();
	}

}
