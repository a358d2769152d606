/*
 * Win-display state: entry sets the button to SHOWLINE and runs DoBigPic; exit clears
 * RunbarSendTime.
 */
using UnityEngine;
public class OnSlotShow : IState
{
	//進入時
	public void OnEnter(string prevState){
		Control.inst.StateShow("OnSlotShow");
		Control.inst.SpinBtn((int)SHConnectorEnums.SpinState.SHOWLINE);

		Control.inst.DoBigPic();
	}
	//離開時
	public void OnExit(string nextState){
		SHServerModel.inst._States.RunbarSendTime =0;
	}
	//Update會做的事
	public void OnUpdate(){
		Control.inst.MainGameAlwaysUpdate();
	}

}
