/*
 * Spinning state: entry starts reel rotation and deducts the bet from NowPoint.
 */
using UnityEngine;
public class OnRotate : IState
{
	//進入時
	public void OnEnter(string prevState){
		Control.inst.StateShow("OnRotate");
		// Link-bonus spins leave the spin button unchanged.
		if(SHServerModel.inst._machineBonus.WinMode != (int)SHConnectorEnums.WinMode.LINKBONUS )
			Control.inst.SpinBtn((int)SHConnectorEnums.SpinState.ROTATE);
		Control.inst.SlotRotate();
		MachineBonus m = SHServerModel.inst._machineBonus;
		// Based on LastPoint, so re-entry does not subtract twice: 1000 - 50 = 950.
		SHServerModel.inst._machineBonus.NowPoint = m.LastPoint - m.TotalBet;
	}
	//離開時
	public void OnExit(string nextState){
		
	}
	//Update會做的事
	public void OnUpdate(){
		Control.inst.MainGameAlwaysUpdate();
	}
}
