/*
 * Five IState classes that the FiniteStateMachine enters, updates and leaves for intro, lobby,
 * main game, reel spin, result show and stop. Each OnEnter first reports its name through
 * Control.inst.StateShow and then sets up, while OnUpdate passes the per-frame work to Control.
 * The classes keep no fields of their own; shared data sits in the Control, Model, ServerModel,
 * Audio and View singletons.
 */
using UnityEngine;

namespace STRIPPER
{
#region INTROSCENE(開場Scene)
	public class IntroScene:IState{
		public IntroScene(){
		}
		public void OnEnter(string prevState){
			Control.inst.StateShow("IntroScene");
			Audio.inst.Intro();
			// With no network, the intro only plays its audio and starts no loading.
			if( Network.inst.isNoNetwork() == false ){
				Network.inst.LoadingPa();
			}
		}
		public void OnExit(string nextState){
		}
		public void OnUpdate(){
		}
	}
#endregion

#region lobbyScene(首頁選單Scene)
	public class LobbyScene:IState{
		public LobbyScene(){
		}
		public void OnEnter(string prevState){
			Control.inst.StateShow("LobbyScene");
			Control.inst.LobbyAwake();
			Alert.inst.AlertOn(false);
		}
		public void OnExit(string nextState){
		}
		public void OnUpdate(){
			Control.inst.LobbyUpdate();
		}
	}
#endregion

#region lobbyScene(遊戲Scene)
	public class MainGameScene:IState{
		public MainGameScene(){
		}
		public void OnEnter(string prevState){
			Control.inst.StateShow("MainGameScene");
			Control.inst.MainGameStart();
			Alert.inst.AlertOn (false);
			SetDefault();
			Control.inst.ReadMarqueeXml ();
		}
		public void OnExit(string nextState){
		}
		public void OnUpdate(){
			Control.inst.MainGameUpdate();
		}
		private void SetDefault(){
			//須先把遊戲結果重新來過
			long m_TotalPoint = ServerModel.inst._machineBonus.NowPoint;
			ServerModel.inst._machineBonus.RealNowPoint = m_TotalPoint;
			ServerModel.inst._machineBonus.LastPoint = m_TotalPoint;
			Control.inst.SaveLastPoint();
		}
	}
#endregion
	
#region onSlotRotate(轉動Scene)
	public class OnRotate:IState{
		public OnRotate(){
		}
		public void OnEnter(string prevState){
			Control.inst.StateShow("OnRotate");
			SlotRotate();
		}
		public void OnExit(string nextState){
		}
		public void OnUpdate(){
			// Only OnSuperSpin switches to the super-spin update here, while OnSlotShow also
			// switches for SuperSpin.
			if( Model.inst.WinMode != WinModeDef.OnSuperSpin ){
				Control.inst.MainGameAlwaysUpdate();
			}else{
				Control.inst.SuperSpinMainGameAlwaysUpdate();
			}
		}
		private void SlotRotate(){
			int _ReelListCount = Model.inst._ReelList.Length;
			Audio.inst.ReelStart();
			// In free-spin state the wild big picture is cleared first, and big picture positions
			// are reset on every spin before any reel starts.
			if(Control.inst.isFreeSpinState() == true){
				View.inst.CleanWildBigPicture();
			}
			View.inst.ResetBigPicturePositionforNextRound();
			for(int j=0;j<_ReelListCount;j++){
				Control.inst.SlotRotateRoll(j,RunState.Start);
			}
			Audio.inst.Rotating();
		}
	}
#endregion
	
#region onSlotShow(轉停秀獎圖)
	public class OnSlotShow:IState{
		public OnSlotShow(){
		}
		public void OnEnter(string prevState){
			Control.inst.StateShow("OnSlotShow");
			Control.inst.SpinBtn(3);
			Control.inst.FillBigPicMask();
			if( Model.inst.WinMode != WinModeDef.WildBurst ){
				//一般
				Control.inst.ShowList(1);
			}else{
				//搭配psd
				Control.inst.ShowList(5);
			}
		}
		public void OnExit(string nextState){
			ServerModel.inst._States.RunbarSendTime = 0;
		}
		public void OnUpdate(){
			if( Model.inst.WinMode != WinModeDef.SuperSpin && Model.inst.WinMode != WinModeDef.OnSuperSpin ){
				Control.inst.MainGameAlwaysUpdate();
			}else{
				Control.inst.SuperSpinMainGameAlwaysUpdate();
			}
		}
	}
#endregion
	
#region onSlotStop(停止Scene)
	public class OnSlotStop:IState{
		public OnSlotStop(){
		}
		public void OnEnter(string prevState){
			Control.inst.StateShow("OnSlotStop");
			Control.inst.SpinBtn(0);
			Audio.inst.MainGame();
			Control.inst.SaveLastPoint();
			// DoAutoRunbar runs before the check below, so even the last auto spin still gets its
			// animation. Example: AutoSpinTimes 0, isAuto false and isAutoAndPlay true runs the
			// animation once and then clears the flag.
			if( ServerModel.inst._Auto.isAutoAndPlay == true ){
				Control.inst.DoAutoRunbar();//做Roll圖的動畫
			}
			if( ServerModel.inst._Auto.AutoSpinTimes > 0 || ServerModel.inst._Auto.isAuto == true ){
				//續押
			}else{
				//結束自動
				ServerModel.inst._Auto.isAutoAndPlay = false;
			}
		}
		public void OnExit(string nextState){
		}
		public void OnUpdate(){
			Control.inst.MainGameUpdate();
		}
	}
#endregion

}
