using UnityEngine;

namespace STRIPPER{
	public class BounsOverTrigger : StateMachineBehaviour {
	    
			// OnStateExit is called when a transition ends and the state machine finishes evaluating this state
			override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
				Control.inst.BounsStart();
			}
	}
}
