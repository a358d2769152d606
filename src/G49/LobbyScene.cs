using UnityEngine;
namespace G49{
	public class LobbyScene : IState{
		//set the data when enter the state
		public void OnEnter (string prevState) {	//一開始就會會跑的 setting
			Control.inst.StateShow("LobbyScene");
			// Initialize LobbyUI
			Control.inst.LobbyAwake();
			Alert.inst.AlertOn(false); // 關掉彈跳視窗
		}
		//clear the data when exit the state
		public void OnExit (string nextState){ //跳下一個 scene 前會動作的
		}
		
		//check condition to transfer to next state
		public void OnUpdate(){ //每幅畫面進更新一次
			// LobbyUI's 會更新的項目
			Control.inst.LobbyUpdate();
		}
	}
}
