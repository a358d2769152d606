using UnityEngine;
namespace G49{
	public class OnSlotShow : IState{	//具有 IState 的屬性
		public void OnEnter (string prevState) { //一開始就會會跑的 setting
			Control.inst.StateShow("OnSlotShow");
			Control.inst.SpinBtn(3);
		}
		//clear the data when exit the state
		public void OnExit (string nextState){ //跳下一個 scene 前會動作的
			SPServerModel.inst._States.RunbarSendTime = 0; // 會中大獎重新計算告訴server現在會了幾分鐘
		}
		
		//check condition to transfer to next state
		public void OnUpdate(){ //每幅畫面進更新一次
			// OnSlot's 會更新的項目
			Control.inst.MainGameAlwaysUpdate();
		}
	}
}
