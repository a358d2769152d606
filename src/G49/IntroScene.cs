using UnityEngine;
namespace G49{
	public class IntroScene : IState{	//具有 IState 的屬性
		//set the data when enter the state
		public void OnEnter (string prevState) { //一開始就會會跑的 setting
			Control.inst.StateShow("IntroScene");
			Audio.inst.Intro();
			if(!SPNetwork.instance.isNoNetwork()) SPNetwork.instance.LoadingPa();
			else Control.inst.FSM.Enter("Lobby");
		}
		//clear the data when exit the state
		public void OnExit (string nextState){ //跳下一個 scene 前會動作的
		}
		//check condition to transfer to next state
		public void OnUpdate(){ //每幅畫面進更新一次
		}
	}
}
