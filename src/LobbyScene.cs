/*
 * Lobby FSM state: entry runs Control's lobby setup and hides alerts; each update defers to
 * Control.LobbyUpdate.
 */
using UnityEngine;
public class LobbyScene : IState
{
	//進入時
	public void OnEnter(string prevState){
		Control.inst.StateShow("LobbyScene");
		Control.inst.LobbyAwake();
		Alert.inst.AlertOn(false);
	}
	//離開時
	public void OnExit(string nextState){
	}
	//Update會做的事
	public void OnUpdate(){
		Control.inst.LobbyUpdate();
	}
}
