/*
 * Intro state: entry plays intro audio and calls SHNetWork.LoadingPa; its update is empty.
 */
using UnityEngine;

public class SHIntroScene : IState
{
	//進入時
	public void OnEnter(string prevState){
		Control.inst.StateShow("IntroScene");
		Audio.inst.Intro();
		SHNetWork.inst.LoadingPa();
	}
	//離開時
	public void OnExit(string nextState){
	}
	//Update會做的事
	public void OnUpdate(){

	}

}
