/*
 * Main-game FSM state: entry starts the game, hides alerts, aligns the point values and reads the
 * marquee XML; updates defer to Control.
 */
using UnityEngine;
public class MainGameScene : IState
{
	//進入時
	public void OnEnter(string prevState){
		
		Control.inst.StateShow("MainGameScene");
		Control.inst.MainGameStart();
		Alert.inst.AlertOn(false);
		SetDefault();
		Control.inst.ReadMarqueeXml();
	}
	//離開時
	public void OnExit(string nextState){
	}
	//Update會做的事
	public void OnUpdate(){
		Control.inst.MainGameUpdate();
	}
	/// <summary>
	/// Sets RealNowPoint and LastPoint to NowPoint before SaveLastPoint, so OnRotate later deducts
	/// from this baseline, e.g. 500 becomes 500 minus TotalBet.
	/// </summary>
	private void SetDefault(){
	    long NowPoint = SHServerModel.inst._machineBonus.NowPoint;
		SHServerModel.inst._machineBonus.RealNowPoint = NowPoint;
		SHServerModel.inst._machineBonus.LastPoint = NowPoint;
		Control.inst.SaveLastPoint();
	}
}
