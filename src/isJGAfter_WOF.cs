/*
 * On leaving the attached sub-state machine, calls Storage.inst.CamaShake once.
 */
using UnityEngine;

public class isJGAfter_WOF : StateMachineBehaviour {

	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash){
		Storage.inst.CamaShake ();
	}

}
