/*
 * On leaving the attached sub-state machine, finds the MainGame object by name and calls
 * EnterBouns on its MainGameInterface.
 */
using UnityEngine;

public class BounsGameOPenOver : StateMachineBehaviour {

	public override void OnStateMachineExit(Animator animator, int stateMachinePathHash){
		GameObject.Find ("MainGame").GetComponent<MainGameInterface> ().EnterBouns ();
	}

}
