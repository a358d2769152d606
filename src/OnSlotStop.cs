/*
 * Stopped state: resets the button and main-game audio, calls SaveLastPoint, then either continues
 * auto play or clears isAutoAndPlay.
 */
using UnityEngine;
public class OnSlotStop :IState
{
	//進入時
	public void OnEnter(string prevState){
		Control.inst.StateShow("OnSlotStop");
		Control.inst.SpinBtn((int)SHConnectorEnums.SpinState.STOP);

		Audio.inst.MainGame();
		Control.inst.SaveLastPoint();
		// Either remaining auto spins or the auto flag alone is enough.
		if(SHServerModel.inst._Auto.AutoSpinTimes > 0 || SHServerModel.inst._Auto.isAuto){
			Control.inst.DoAutoRunbar();
		}else{
			SHServerModel.inst._Auto.isAutoAndPlay = false;
		}
	}
	//離開時
	public void OnExit(string nextState){

	}
	//Update會做的事
	public void OnUpdate(){
		Control.inst.MainGameUpdate();
	}

}
