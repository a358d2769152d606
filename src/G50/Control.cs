/*
 * Runs the G50 slot client as one controller: it routes button presses, keeps bet and auto-spin
 * state in the shared G50ServerModel, sends requests through G50Network and turns server replies
 * into model and view updates. Awake publishes the instance and registers the Intro, Lobby and
 * MainGame states, and Update ticks that state machine every frame. Button names are routed by the
 * current fake scene name to either the lobby or the main-game handlers, which check the model's
 * FSM state string before changing bets, auto counts or table choice. Server replies arrive
 * through the S2C_* methods, which parse delimited strings into the model and then trigger FSM
 * moves or redraws. Coroutines pace the jackpot count-up, rotate marquee and system messages, and
 * wait for the scene change before drawing the lobby tables.
 */
#region NameSpace
using System; 
using System.Collections.Generic;
using System.Collections;
using System.Xml;
using UnityEngine.UI;
using UnityEngine;
#endregion

namespace G50{
	public class Control : MonoBehaviour {

#region 主程式Event
		public static Control inst;	// 自我實體化 (給其他Script找用)
		public ClearInvoke _Clear;
		/// <summary>
		/// Same signature as DoClear, so DoClear can be bound to _Clear; the default WaitTime of 0
		/// lets callers omit the delay.
		/// </summary>
		public delegate void ClearInvoke (GameObject _clone , float WaitTime = 0);
		public CreateClone _Create;
		/// <summary>
		/// Same signature as DoCreate, so DoCreate can be bound to _Create.
		/// </summary>
		public delegate void CreateClone (GameObject _clone, Transform _parent, string _cloneName = "clone");  //生成clone
        // change Scene 轉場區
        public FiniteStateMachine FSM = new FiniteStateMachine(); // 狀態機物件宣告
		/// <summary>
		/// One flag per reel index, filled by ReelBonus_Check, so _ReelList must hold at most five
		/// reels or the write goes out of range.
		/// </summary>
		private bool[] isBonus = new bool[5];                         // 是否 有Bonus
		/// <summary>
		/// Stays 0 until the first link-bonus value arrives; that first value is shown at once, and
		/// later increases are animated.
		/// </summary>
		private int LinkBonusTime;
		private bool LinkPlayerInfoFirstTime = true;
		public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();
		private void Awake(){
			// Assigned before any state is registered, so code running during registration and
			// entry can already reach Control.inst.
			inst = this;
			DefaultSet();
			FSM_Register();
		}
		private void Start () {
		}

		public void Update(){ 
			FSM.Update();
		}
#endregion
#region BTN LISTENER
		/// <summary>
		/// The two scene checks are independent, so a scene name other than "Lobby" or "MainGame"
		/// drops the press. param1 is only passed on to main-game buttons, where it is the step for
		/// the auto-count buttons.
		/// </summary>
		public void BTNsListener(string BTN_Name, int param1 = 1){
			if(G50FakeSceneMgr.instance.sceneName == "Lobby"){
				BTN_ChooseMachine(BTN_Name);
			}
			if(G50FakeSceneMgr.instance.sceneName == "MainGame"){
				BTN_MainGame(BTN_Name, param1);
			}
		}
		//----------------------------------------------------------
		//----------------------------------------------------------
		private void InfoBtn(){
			Alert.inst.AlertEmbed(Alert.msgTyp.Info,true, Alert.msgTxet.Null);
			Audio.inst.BTN_Click();
		}
		#endregion
		public void DoClear(GameObject _clone,float WaitTime){
			StartCoroutine(CloneClear(_clone, WaitTime));
		}
		/// <summary>
		/// The first null check skips the wait for an object that is already gone. The second and
		/// third re-check after the delay because the object may have been destroyed meanwhile.
		/// Deactivating first hides it this frame, because Destroy takes effect only at the end of
		/// the frame.
		/// </summary>
		private IEnumerator CloneClear(GameObject _clone, float WaitTime){
			if(_clone!=null){
				yield return new WaitForSeconds(WaitTime);
			}
			if(_clone!=null){
				_clone.SetActive(false);
			}
			if(_clone!=null) 
				GameObject.Destroy(_clone);
		}
		public void DoOpenOriImage(GameObject OriOBJ, float WaitTime){
			StartCoroutine( OpenOriImage(OriOBJ, WaitTime));
		}
		/// <summary>
		/// Expects an Image on OriOBJ; without one GetComponent returns null and the enable line
		/// throws.
		/// </summary>
		private IEnumerator OpenOriImage(GameObject OriOBJ, float WaitTime){
			yield return new WaitForSeconds(WaitTime);
			Image MyImage = OriOBJ.GetComponent<Image>();
			MyImage.enabled = true;
		}
		public void DoCreate(GameObject _clone, Transform _parent, string _cloneName){
			GameObject NewClone = Instantiate(_clone) as GameObject;
			// Passing false keeps the prefab's local position, scale and rotation under the new
			// parent instead of its world placement, which suits UI children.
			NewClone.transform.SetParent (_parent, false);
			NewClone.transform.name = _cloneName;
			// UnityEngine.Object converts to true for a live object, so the clone ends up active
			// even if the prefab was saved inactive.
			NewClone.SetActive(NewClone);
		}

		public void LoginBox(){
			Alert.inst.AlertEmbed(Alert.msgTyp.Login, true, Alert.msgTxet.Null);
		}
		public void LobbyAwake(){
			// The scene name is set first so BTNsListener routes later presses to the lobby
			// handlers. The home and info buttons of the shared player UI are then bound to lobby
			// actions.
			G50FakeSceneMgr.instance.changeScene("Lobby");
			Audio.inst.Lobby();
			P_GameCtrl.instance.playerUI.homeRegister(new P_PlayerUIBtn(LobbyExitBtn));
			P_GameCtrl.instance.playerUI.infoRegister(new P_PlayerUIBtn(InfoBtn));
		}
		//Lobby在更新的狀況
		public void LobbyUpdate(){
			//檢查狀態
			if(G50FakeSceneMgr.instance.sceneName == "Lobby"){
				//刷新bonus/userPoint
				LobbyLinkBonus();
				LobbyNowPoint();
			}
		}
		//Lobby LinkBonus更新
		private void LobbyLinkBonus (){
				View.inst.LobbyLinkBonus(pipe.GetStringFromNumber(G50ServerModel.inst._machineBonus.LinkBonus));
		}
		//LobbyNowPoint
		private void LobbyNowPoint (){
				View.inst.LobbyNowPoint(pipe.GetStringFromNumber(G50ServerModel.inst._machineBonus.NowPoint));
		}
		//跟一樓大廳分頁用的，二樓有換掉，這裡目前沒用
		private void LobbyKeyBlinding(){
			if(Input.GetKeyDown("left")){
				LobbyPageArrow("last");
			}
			if(Input.GetKeyDown("right")){
				LobbyPageArrow("next");
			}
		}
		//-- Lobby Function --------------------------------------------------------
		private void BTN_ChooseMachine(string BTN_Name){
			// Matches names such as "LobbyMachine3" to table index 3 for every index below
			// MachineLength. Machine names then fall through to the switch's default case.
			for(int i=0;i<Model.inst.MachineLength;i++)
			{
				if(BTN_Name=="LobbyMachine"+i.ToString())
				{
					Func_ChooseMachine(i);
					Audio.inst.BTN_Click();
				}
			}
			switch (BTN_Name) {
			case "LobbyPageNextBtn":
				LobbyPageArrow("next");
				Audio.inst.BTN_Click();
				break;
			case "LobbyPageLastBtn":
				LobbyPageArrow("last");
				Audio.inst.BTN_Click();
				break;
			case "LobbyInfoBtn":
				InfoBtn();
				break;
			case "LobbyAutopickBtn":
				G50Network.instance.AutoTable();
				Audio.inst.BTN_Click();
				break;
			case "LobbyExitBtn":
				Audio.inst.BTN_Click();
				Alert.inst.Exit();
				break;
			case "LobbyRaceBtn":
				G50Network.instance.C2S_SetWebCheck();
				Audio.inst.BTN_Click();
				break;
			case "LobbyRankBtn":
				MainGameUrl("rank");
				Audio.inst.BTN_Click();
				break;
			case "LobbyPayBtn":
				MainGameUrl("store");
				Audio.inst.BTN_Click();
				break;
			default :
				break;
			}
		}
		private void Func_ChooseMachine(int No){
			// The chosen index is stored before the into-table request is sent; the outcome comes
			// back through S2C_IntoTableRet_Inner.
			G50ServerModel.inst._TableList.GoTable = No;
			G50Network.instance.C2S_IntoTable();
		}
		// 點擊RETURN返回上一場景的大廳機台選擇
		private	void LobbyExitBtn() 
		{
			// Bound to the player UI home button by LobbyAwake.
			Audio.inst.BTN_Click();
			P_GameCtrl.instance.ChangeScene("Lobby");
		}
		//---MainGame-------------------------------------------------------------
		//MainGame在更新的狀況
		public void MainGameUpdate(){
			MainGameAlwaysUpdate();
		}
		//MainGame一直在更新的
		public void MainGameAlwaysUpdate(){
			if(G50FakeSceneMgr.instance.sceneName == "MainGame"){
				//刷新LinkBonus
				MainGameLinkBonus();
			}
		}
		//MainGame初始化
		public void MainGameStart(){
			// Order matters: the scene name is switched before anything else so button routing
			// moves to the main-game handlers. MainGameBet recomputes TotalBet from the current
			// bet index before play can start. The main-game handlers are registered last,
			// including ExitPanel for the home button that LobbyAwake bound to LobbyExitBtn.
			G50FakeSceneMgr.instance.changeScene("MainGame");
			View.inst.BetText(false);
			//玩家金額
			MainGameGold();
			//桌號
			MainGameTableNo();
			//設置每線下注額(總下注額，玩家金額) = 每線下注額*總線數 & 跑帳用red、green
			MainGameBet();
			//判斷auto數量
			MainGameAutoHud();
			Audio.inst.MainGame();
			mainGameBtnRegister();
		}
		//玩家退出視為掉線
		private void MainGameExit(){
			G50Network.instance.C2S_ExitTable();
		}
		//執行Bar
		public void DoAutoRunbar(){
			// Stopping by name before starting keeps a single waiting instance. Name-based stop
			// only affects coroutines started by name, which is how this one is started.
			StopCoroutine("CoroutineAutoRunbar");
			StartCoroutine("CoroutineAutoRunbar");
		}
		private IEnumerator CoroutineAutoRunbar(){
				// Polls once per frame until the model's carousel flag drops, then spins. RunBar
				// itself clears that flag.
				while(G50ServerModel.inst._States.isCarousel)
					yield return null;
				RunBar();	
		}
		//判斷auto數量
		public void MainGameAutoHud(){
			// Builds the auto label from the remaining auto-spin count, replaced by "auto" while
			// continuous auto is on.
			int AutoCount = G50ServerModel.inst._Auto.AutoSpinTimes;
			string TextAutoCount = pipe.GetStringFromNumber(AutoCount);		//先轉成string
			bool isAuto = G50ServerModel.inst._Auto.isAuto;                 //是否在autorun
			if(isAuto){
				TextAutoCount = "auto";
			}
		}
		//判斷Auto次數 (加，數量)
		private void MainGameAutoTimes(bool add, int count = 1){
			//取得auto次數
			int AutoCount = G50ServerModel.inst._Auto.AutoSpinTimes;
			if(add){
				// Adding caps at 999999, for example 999990 + 20 gives 999999. Subtracting floors
				// at 0, for example 3 - 5 gives 0.
				if((AutoCount + count)>=999999){
					AutoCount = 999999;
				}else{
					AutoCount+=count;
				}
			}else{
				AutoCount = AutoCount <= count ? 0:AutoCount-count;
			}
			//先檢查一下，警示可能發生的問題，如果是999999(scutAudit發生時機)
			if(AutoCount<1000000){
				G50ServerModel.inst._Auto.isAuto = false;
			}
			//重新賦予Model裡面的count值
			G50ServerModel.inst._Auto.AutoSpinTimes = AutoCount;
			//call出顯示
			MainGameAutoHud();
		}
		//切換WEBVIEW
		public void MainGameUrl(string type = null){
			// A null or unknown type opens the portal's default page. "race" appends the model's
			// UrlToken as a query value. Application.OpenURL hands the address to the system
			// browser rather than an in-game view.
			string url = "http://www.gameportal.example";
			if(type == "rank"){
				url = "http://www.gameportal.example/game_client/inGameTurnPage.php?type=rank&game=50";
			}
			if(type == "race"){
				url = "https://web.gameportal.example/game/ssc.php?token="+G50ServerModel.inst.UrlToken;
			}
			if(type == "store"){
				url = "http://www.gameportal.example/value/value_online.php";
			}
			Application.OpenURL(url);
		}
		//MainGame -> AUTO
		private void MainGameAuto(bool isStop = false){
			// With isStop false this flips the flag, so true becomes false and false becomes true.
			// With isStop true it forces auto off and zeroes the remaining count. The view always
			// receives isStop rather than the resulting flag.
			G50ServerModel.inst._Auto.isAuto = !G50ServerModel.inst._Auto.isAuto;
			if(isStop) G50ServerModel.inst._Auto.isAuto = false;
			View.inst.MainGameAutoBtnState(isStop);
			if(isStop){
				G50ServerModel.inst._Auto.AutoSpinTimes = 0;
			}
		}
		//全店寶箱更新
		private void MainGameLinkBonus (){
				View.inst.MainGameJackpot(pipe.GetStringFromNumber(G50ServerModel.inst._machineBonus.LinkBonus));
		}
		//MainGame玩家金額
		private void MainGameGold(){
				View.inst.MainGamePlayerMoney(pipe.GetStringFromNumber(G50ServerModel.inst._machineBonus.NowPoint));

		}
		//MainGame桌號
		private void MainGameTableNo (){
				// Converts the model's zero-based table index to the one-based label, for example
				// 0 is shown as "1".
				int MyTable = G50ServerModel.inst._machineBonus.TableNo + 1;
				View.inst.MainGameTableNo(MyTable.ToString());
		}
		//MainGame總下注
		private void MainGameTotalBet (){
				long BetTypes = G50ServerModel.inst._machineBonus.TotalBet;
				View.inst.MainGameTotalBet(pipe.GetStringFromNumber(BetTypes));
		}
		//MainGame玩家下注->設置LineBet值，TotalBet = BetTypes*Model.inst.MachineLine
		private void MainGameBet (){
				// The bet index must lie inside _BetTypes; PlayerBetSetup clamps it whenever it
				// rebuilds the table. TotalBet is the per-line bet times MachineLine, for example
				// 20 on 9 lines gives 180. LineBet is stored as int and TotalBet as long.
				long BetTypes = G50ServerModel.inst._BetTypes [G50ServerModel.inst._BetTypesPin]; // _BetTypesPin為選擇哪一個BETS 0 才會有最小下注/總線數的值
				G50ServerModel.inst._machineBonus.LineBet = (int)BetTypes; // MainGame玩家下注->設置LineBet值
				G50ServerModel.inst._machineBonus.TotalBet = BetTypes * Model.inst.MachineLine; // MainGame玩家下注->設置TotalBet值
				MainGameTotalBet();
		}
		private void MainGameMaxBet(){
			// Selects the last entry of _BetTypes, which PlayerBetSetup builds in bet-table order
			// up to the VIP limit.
			int _maxBetPin = G50ServerModel.inst._BetTypes.Length - 1;
			G50ServerModel.inst._BetTypesPin = _maxBetPin;
			MainGameBet();
		}

		//bet value add or subtract
		//Bets add or subtract 切換功能
		private void BetChanger(bool isAdd){
			// The index wraps both ways. With 4 entries, adding at index 3 goes to 0, and
			// subtracting at index 0 goes to 3.
			int maxBetPin = G50ServerModel.inst._BetTypes.Length - 1;
			if(isAdd){
				if(G50ServerModel.inst._BetTypesPin >= maxBetPin)
					G50ServerModel.inst._BetTypesPin = 0;
				else
					G50ServerModel.inst._BetTypesPin += 1;
			}else{
				if(G50ServerModel.inst._BetTypesPin == 0)
					G50ServerModel.inst._BetTypesPin = maxBetPin;
				else
					G50ServerModel.inst._BetTypesPin -= 1;
			}
			MainGameBet();
		}
		private void ExitPanel(){
			// The exit panel is offered only when the player is idle: buttons enabled, auto off
			// and no round running. Auto is stopped first, and keepTable or noKeepTable become the
			// panel's two choices. Otherwise an alert is shown instead.
			if(isBtnEnable() && !G50ServerModel.inst._Auto.isAuto && !G50MainGame.instance.isGamePlayine){
				MainGameAuto(true);
				P_GameCtrl.instance.ExitPanel(Alert.inst.Parent,  keepTable, noKeepTable);
				Audio.inst.BTN_Click();
				Audio.inst.BTN_Click();
			}else{
				Alert.inst.ExitMainGame();
			}
		}

		private void keepTable(){
			Audio.inst.BTN_Click();
			// Keep = 1 is sent as part of the exit. With no network the server reply never comes,
			// so the lobby state is entered directly. Online, the reply reaches
			// S2C_ExitTableRet_Inner.
			G50ServerModel.inst._TableList.Keep = 1;
			if(!G50Network.instance.isNoNetwork()){
				G50Network.instance.C2S_ExitTable();
			}else{
				inst.FSM.Enter("Lobby");
			}
		}
		private void noKeepTable(){
			Audio.inst.BTN_Click();
			G50ServerModel.inst._TableList.Keep = 0;
			if(!G50Network.instance.isNoNetwork()){
				G50Network.instance.C2S_ExitTable();
			}else{
				inst.FSM.Enter("Lobby");
			}
		}


		private bool isBtnEnable(){
			// Buttons are enabled only in the two state names written through StateShow; any other
			// name, including the empty default, disables them.
			string FSMStatus = G50ServerModel.inst._States.FSMState;
			bool o1 = FSMStatus == "OnSlotStop";
			bool o2 = FSMStatus == "MainGameScene";
			return o1 || o2;
		}

		public void BTN_MainGame_Enter(string BTN_Name){
			// Hover handlers: the bet label appears on enter only while buttons are enabled, but
			// exit hides it in every state.
			switch (BTN_Name) {
			case "MainGameBetsplusBtn":
				if(isBtnEnable())
					View.inst.BetText(true);
				break;
			default:
				break;
			}
		}

		public void BTN_MainGame_Exit(string BTN_Name){
			switch (BTN_Name) {
			case "MainGameBetsplusBtn":
				View.inst.BetText(false);
				break;
			default:
				break;
			}
		}
		//MainGame功能集中監聽
		private void BTN_MainGame (string BTN_Name, int param1 = 1){
			switch(BTN_Name){
			case "MainGameExitBtn":
				ExitPanel();
				Audio.inst.BTN_Click();
				break;
			case "MainGameDepositBtn":
				if(isBtnEnable() && !G50MainGame.instance.isGamePlayine){
					MainGameUrl("store");
					Audio.inst.BTN_Click();
				}else{
					Alert.inst.StoreHold();
				}
				break;
			case "MainGameRankBtn":
				MainGameUrl("rank");
				Audio.inst.BTN_Click();
				break;
			case "MainGameCompetitionBtn":
				G50Network.instance.C2S_SetWebCheck();
				Audio.inst.BTN_Click();
				break;
			case "Auto" :
				if(isBtnEnable() && !G50ServerModel.inst._Auto.isAuto){
					Audio.inst.BTN_Click();
					MainGameAuto(false);
					RunBar();
				}
				break;
			case "MainGameBetsplusBtn":
				if(isBtnEnable() && !G50ServerModel.inst._Auto.isAuto && !G50MainGame.instance.isGamePlayine){
					Audio.inst.BTN_Add();
					BetChanger(true);
				}
				break;
			case "MainGameBetsBetsMinusBtn":
				if(isBtnEnable() && !G50ServerModel.inst._Auto.isAuto && !G50MainGame.instance.isGamePlayine){
					Audio.inst.BTN_Add();
					BetChanger(false);
				}
				break;
			case "MainGameSpinBtn":
				if(isBtnEnable())
					RunBar();
				break;
			case "MainGameStopBtn":
				MainGameAuto(true);
				break;
			case "MainGameDescriptionBtn":
				Audio.inst.BTN_Click();
				InfoBtn();
				break;
			case "MainGameDepositPlusBtn":
				if(isBtnEnable() && !G50MainGame.instance.isGamePlayine){
					Audio.inst.BTN_Add();
					MainGameAutoTimes(true, param1);
				}
				break;
			case "MainGameDepositMinusBtn":
				if(isBtnEnable() && !G50MainGame.instance.isGamePlayine){
					Audio.inst.BTN_Add();
					MainGameAutoTimes(false, param1);
				}
				break;
			}
		}
		private void mainGameBtnRegister(){
			// The wrappers below repeat the guards of the matching BTN_MainGame cases, so the
			// shared player UI follows the same rules as named buttons.
			P_GameCtrl.instance.playerUI.homeRegister(new P_PlayerUIBtn(ExitPanel));
			P_GameCtrl.instance.playerUI.autoRegister(new P_PlayerUIBtn(Auto));
			P_GameCtrl.instance.playerUI.betUpRegister (new P_PlayerUIBtn(MainGameBetsplusBtn));
			P_GameCtrl.instance.playerUI.betDownRegister (new P_PlayerUIBtn(MainGameBetsBetsMinusBtn));
			P_GameCtrl.instance.playerUI.spinRegister(new P_PlayerUIBtn(MainGameSpinBtn));
			P_GameCtrl.instance.playerUI.spinStopRegister(new P_PlayerUIBtn(MainGameStopBtn));
		}

		/// <summary>
		/// Unlike the "Auto" case in BTN_MainGame, this toggles auto without checking the button
		/// state and does not spin.
		/// </summary>
		private void Auto (){
			Audio.inst.BTN_Add();
			MainGameAuto(false);
		}

		private void MainGameBetsplusBtn(){
			if(isBtnEnable() && !G50ServerModel.inst._Auto.isAuto && !G50MainGame.instance.isGamePlayine){
				Audio.inst.BTN_Add();
				BetChanger(true);
			}
		}

		private void MainGameBetsBetsMinusBtn(){
			if(isBtnEnable() && !G50ServerModel.inst._Auto.isAuto && !G50MainGame.instance.isGamePlayine){
				Audio.inst.BTN_Add();
				BetChanger(false);
			}
		}

		private void MainGameSpinBtn(){
			if(isBtnEnable())
				RunBar();
		}

		private void MainGameStopBtn(){
			MainGameAuto(true);
		}

		private void DefaultSet(){
			
		}
#region FSM-控制StateMachine
		private void FSM_Register (){	// 呼叫繪製，將Intro與Lobby分別寫入註冊
			// The registered names are the strings later passed to FSM.Enter ("Lobby",
			// "MainGame"). Intro is set as the starting state.
			FSM.Register("Intro", new IntroScene());
			FSM.Register("Lobby", new LobbyScene());
			FSM.Register("MainGame", new G50MainGameScene());
			FSM.EntryPoint("Intro");
		}
#endregion

		public void StateShow(string MyState = ""){
			// The stored name is what isBtnEnable compares against.
			G50ServerModel.inst._States.FSMState = MyState;
		}
#region BonusCheck
		private void isBonusSetDefault(){
			for(int i=0;i< isBonus.Length;i++){
					isBonus[i]=false;
			}
		}
		//每次轉完x1判斷Bonus
		public void ReelBonus_Check (){
			// A reel is flagged when its server symbols contain BonusID at least once. For
			// example, a column holding one BonusID gives s = 1, which counts as true.
			for(int i = 0;i<Model.inst._ReelList.Length;i++){
				ReelList Reels = Model.inst._ReelList[i];
				int s=0;                                                    
				for(int j = 0;j<Reels.ServerReel.Length;j++){
					int ss = Reels.ServerReel[j];
					s += (ss==Model.inst.BonusID) ?1:0;      // 0~4滾輪 中是否有Bonus，有則+1，最多3個Bonus
				}
				isBonus[i] = (s>=1)?true:false;
			}
			return;
		}
		//有出現Bonus那格亮燈
		public bool isReelBonusOut(bool isReelNo,int ReelNo=3){    //把isReelBonus判斷外移，並且呼叫各editor(G50MainGame)Bonus判斷，做Reel轉數延遲                                              
			ReelBonus_Check();
			bool Return = ((isBonus[ReelNo-2])&&(isBonus[ReelNo-1])&&isReelNo);                
			return Return;
		}
		//判斷是否出現JP盤
		public bool isReelJackPotOut(bool isReelNo,int ReelNo=0){
			// The increment makes the count include reel ReelNo itself. For example, ReelNo 1
			// scans reels 0 and 1. The result is true for 4 to 7 JPID symbols, so 5 passes and 8
			// does not.
			ReelNo++;
			int s=0;
			for(int i = 0;i<ReelNo;i++){
				int[] ns = Model.inst._ReelList[i].ServerReel;
				for(int j = 0;j<ns.Length;j++){
					s+= (ns[j]==Model.inst.JPID) ?1:0;
				}
			}
			bool o = (s >= 4) && (s < 8) && (isReelNo);
			return o;
		} 
#endregion
		public void SpinBtn(int type){
			G50ServerModel.inst._States.SpinState = type;
		}
		private void onSpaceKey(){
			
		}
		private void NotEnoughPoint(){	
			Alert.inst.NoMoney();
		}
		//RunBar -> Send
		public void RunBar () {
			//預設關閉AutoGame
			G50ServerModel.inst._Auto.isAutoAndPlay = false;
			//關閉Carousel跑帳迴圈
			G50ServerModel.inst._States.isCarousel = false;
			long NowPoint = G50ServerModel.inst._machineBonus.NowPoint;
			long TotalBet = G50ServerModel.inst._machineBonus.TotalBet;
			//如果玩家點擊時玩家可用點數(NowPoint+FPoint)無法支付下注額(TotalBet)	
			if((NowPoint+G50ServerModel.inst._machineBonus.FPoint)<TotalBet){
				NotEnoughPoint();
				MainGameAuto(true);
				G50MainGame.instance.isGamePlayine = false;
				return;
			}
			if((G50ServerModel.inst._Auto.AutoSpinTimes>0) || (G50ServerModel.inst._Auto.isAuto)){
				G50ServerModel.inst._Auto.isAutoAndPlay = true;
			}
			if(G50ServerModel.inst._States.RunbarSendTime == 0){
				G50ServerModel.inst._machineBonus.LastWinPoint = G50ServerModel.inst._machineBonus.WinPoint;//目前對局勝利金額給LsatWinPoint
				G50ServerModel.inst._machineBonus.WinPoint = 0;//目前贏分歸零
				G50ServerModel.inst._machineBonus.LastPoint = G50ServerModel.inst._machineBonus.NowPoint;
				G50ServerModel.inst._machineBonus.LastFPoint = G50ServerModel.inst._machineBonus.FPoint;
				G50ServerModel.inst._States.RunbarSendTime++;
				SpinBtn(1);
				if(G50ServerModel.inst._Auto.AutoSpinTimes>0){
					G50ServerModel.inst._Auto.AutoSpinTimes--;
					MainGameAutoHud();
				}
				G50Network.instance.C2S_RunBar();//與伺服器要數值
				Audio.inst.BTN_Play();
			}
		}
		public void SlotStop(){
			MainGameAuto(true);
			Debuger.Log("SlotStop");
		}
		//read maquee Message from XML
		public void ReadMarqueeXml(){
			//先clean Coroutine
			StopCoroutine("DoSysMessage");
			StopCoroutine("ReadMarqueeXml");
			StopCoroutine("DoReadMarqueeXml");
			StopCoroutine("LoadMarqueeXml");
			// Stopping by name first leaves only one load-and-rotate chain running before a fresh
			// load starts.
			StartCoroutine("LoadMarqueeXml");
		}
		private IEnumerator LoadMarqueeXml(){
			//定義Xml位址
			string sUrl = global::ServerModel.inst.marqueeURL;    
		    //開啟讀取
			XmlDocument Xmldoc = new XmlDocument(); 
			// With no resolver, the parser does not fetch external DTDs or entities referenced by
			// the downloaded XML.
			Xmldoc.XmlResolver = null;
			WWW www = new WWW(sUrl);
			yield return www;
			// On a download error, messages from an earlier load are kept and rotation restarts;
			// if none were loaded, nothing is shown.
			if(!string.IsNullOrEmpty(www.error)){
				if(G50ServerModel.inst._ServerMessage.XmlMessages != null)
					StartCoroutine("DoReadMarqueeXml");
				yield break;
			}
		    Xmldoc.LoadXml(www.text); 
			// Expects a ROOT element whose children are all elements, since each child is cast to
			// XmlElement; its text becomes one marquee message.
			XmlNodeList strText = Xmldoc.SelectSingleNode("ROOT").ChildNodes;
			Debuger.Log (strText);
			//建立size一致的arrary
			string[] XmlMessageArray = new string[strText.Count];
			int i=0;
			foreach (XmlElement Element in strText){                     
				XmlMessageArray[i] = Element.InnerText;
				i++;
			} 
			//實裝到Model
			G50ServerModel.inst._ServerMessage.XmlMessages = XmlMessageArray;
			StartCoroutine("DoReadMarqueeXml");
		}
		private IEnumerator DoReadMarqueeXml(){//clean Coroutine
			StopCoroutine("DoSysMessage");
			//在mainGame場景，XML檢查
			while(G50FakeSceneMgr.instance.sceneName != "MainGame"){
					yield return null;
			}
			while(G50ServerModel.inst._ServerMessage.XmlMessages.Length < 2){
					yield return null;
			}
			string[] vOut = G50ServerModel.inst._ServerMessage.XmlMessages;                          
			View.inst.MainGameLedMessage(vOut);
			yield return new WaitForSeconds(120f);
			StartCoroutine("DoReadMarqueeXml"); // 循環
		}
		private IEnumerator DoSysMessage(){//clean Coroutine
			// Stops the marquee chain so the system message is not overwritten. It is shown for 30
			// seconds, and then ReadMarqueeXml reloads and resumes the marquee.
			StopCoroutine("ReadMarqueeXml");
			StopCoroutine("LoadMarqueeXml");
			StopCoroutine("DoReadMarqueeXml");
			while(G50FakeSceneMgr.instance.sceneName != "MainGame"){
					yield return null;
			}
			string vOut = G50ServerModel.inst._ServerMessage.SysMessage;
			View.inst.MainGameAwardMessage(vOut);
			yield return new WaitForSeconds(30f);
			ReadMarqueeXml();
		}
#region 伺服器來源控制區
		///////////////////////////////////Server命令區
		public void G50_S2C_LastBonusHistory_Inner(int lastBonus , int[] history){
			G50ServerModel.inst._machineBonus.lastBonus = lastBonus;
			G50ServerModel.inst._machineBonus.historyList = history;
			G50ServerModel.inst._machineBonus.isGetHistory = true;
		}
		public void S2C_ConfirmTable (int NewType, int NewTable, int OldType, int OldTable){
			// The new table becomes GoTable and the old one KeepTable; the two type arguments are
			// not used here.
			G50ServerModel.inst._TableList.GoTable = NewTable;
			G50ServerModel.inst._TableList.KeepTable = OldTable;
			DoConfirmTable();
		}
		private void DoConfirmTable(){
			Alert.inst.AlertEmbed(Alert.msgTyp.IntoTable, true, Alert.msgTxet.Null);
		}
		public void S2C_ExitTableRet_Inner (int Type, int TableNo, int Ret){
			Debuger.Log("Type = "+Type+" ,TableNo = "+TableNo+" ,Ret = "+Ret);
			// Ret 1 sets SetTokenTime to 4 and asks for the table list; when that list arrives,
			// SceneGoLobby reads 4 as a request to enter the lobby state.
			if(Ret==1){
				G50ServerModel.inst._States.SetTokenTime = 4;
				G50Network.instance.C2S_getBARList();
			}
		}	
		//轉鍵後結果控制
		public void S2C_RunBAR_Inner (double WinPoint = 0, double NowPoint = 0, int IntoSubGame = 0, int LastBonus = 0, string NewSymbol = "", string WinSymbol = ""){
			//將兩個值換正確
			Dictionary<int, Dictionary<string,object>> MyWinSymbol = new Dictionary<int, Dictionary<string, object>>();
			Dictionary<int, string> MyNewSymbol = new Dictionary<int,string>();
			G50ServerModel.inst._machineBonus.NextBonusRound = IntoSubGame;                
			//string換类型(WinSymbol)
			if(WinSymbol!=String.Empty && WinSymbol != null){
				string[] WinSymboltepy = WinSymbol.Split('#');                              
				foreach(string tepy in WinSymboltepy){
					Dictionary<string,object> NumberItemPoint = new Dictionary<string,object>();
					List<string> ItemList = new List<string>();
					string[] temp = tepy.Split('=');
					int LineNum = int.Parse(temp[0]);
					int Point = int.Parse(temp[1]);
					string item = temp[2];
					string[] ItemListTepy = item.Split(';');
					foreach(string k in ItemListTepy){
						ItemList.Add(k);
					}
					NumberItemPoint["Item"] = ItemList;
					NumberItemPoint["Point"] = Point;
					MyWinSymbol[LineNum] = NumberItemPoint;
				}
			}
			//string换类型(NewSymbol)
			if(NewSymbol!=String.Empty && NewSymbol != null){
				string[] NewTepy = NewSymbol.Split('#');                                                
				foreach(string k in NewTepy){
					string[] Num_convt_Item = k.Split('=');
					int LineNum = int.Parse(Num_convt_Item[0]);
					MyNewSymbol[LineNum] = Num_convt_Item[1];
					}
			}
			// StartCoroutine runs getBet up to its first yield before returning, so that first
			// part sees the NowPoint and WinPoint values from before the updates below.
			StartCoroutine(G50MainGame.instance.getBet(MyNewSymbol, MyWinSymbol, WinPoint, NowPoint, IntoSubGame, LastBonus));
			//玩家儲存點數    
			long MyNowPoint = (long)NowPoint;
			// The new balance goes into the player-info field matching the active point type, as
			// text, and into the model's NowPoint. WinPoint accumulates instead of being replaced.
			if(G50ServerModel.inst._PointType == PointType.GPoint){
				G50ServerModel.inst._playerInfo.GPOINT = (NowPoint).ToString();
			}else if(G50ServerModel.inst._PointType == PointType.PPoint){
				G50ServerModel.inst._playerInfo.PPOINT = (NowPoint).ToString();
			}else if(G50ServerModel.inst._PointType == PointType.TPoint){
				G50ServerModel.inst._playerInfo.TPOINT = (NowPoint).ToString();
			}
			G50ServerModel.inst._machineBonus.NowPoint = (long)NowPoint;
			G50ServerModel.inst._machineBonus.WinPoint += (long)WinPoint;
		}
		//子遊戲結果控制
		public void S2C_SubGameRunBAR_Inner (double WinPoint = 0, double NowPoint = 0 , int IntoJP = 0, string NewSymbol = "", string WinSymbol = ""){
			G50ServerModel.inst._machineBonus.JackPotRound = IntoJP;
			//將兩個值換正確
			Dictionary<int, Dictionary<string,object>> MyWinSymbol = new Dictionary<int, Dictionary<string, object>>();
			Dictionary<int, string> MyNewSymbol = new Dictionary<int,string>();
			//string換类型(WinSymbol)
			if(WinSymbol!=String.Empty){
				string[] WinSymboltepy = WinSymbol.Split('#');                              
				foreach(string tepy in WinSymboltepy){
					Dictionary<string,object> NumberItemPoint = new Dictionary<string,object>();
					List<string> ItemList = new List<string>();
					string[] temp = tepy.Split('=');
					int LineNum = int.Parse(temp[0]);
					int Point = int.Parse(temp[1]);
					string item = temp[2];
					string[] ItemListTepy = item.Split(';');
					foreach(string k in ItemListTepy){
						ItemList.Add(k);
					}
					NumberItemPoint["Item"] = ItemList;
					NumberItemPoint["Point"] = Point;
					MyWinSymbol[LineNum] = NumberItemPoint;
				}
			}
			//string换类型(NewSymbol)
			if(NewSymbol!=String.Empty){
				string[] NewTepy = NewSymbol.Split('#');                                                
				foreach(string k in NewTepy){
					string[] Num_convt_Item = k.Split('=');
					int LineNum = int.Parse(Num_convt_Item[0]);
					MyNewSymbol[LineNum] = Num_convt_Item[1];
				}
			}	
			// Bonus-round results are handed over synchronously. Their win is added to the running
			// WinPoint as well as being stored separately as BonusGame_WinPoint.
			G50MainGame.instance.setBonusGameInfo(MyNewSymbol, MyWinSymbol, WinPoint, 0, 0);
			//實裝到Model
			G50ServerModel.inst._machineBonus.NowPoint = (long)NowPoint;
			G50ServerModel.inst._machineBonus.BonusGame_WinPoint = (long)WinPoint;
			G50ServerModel.inst._machineBonus.BonusGame_NowPoint = (long)NowPoint;
			G50ServerModel.inst._machineBonus.WinPoint += (long)WinPoint;	
		}
		
		
		//路線判斷
		private void CheckWinLine (int[] BarNo,int[] LineSymbols,int[] LineCount,int[] LineWin){
			
		}
		//Client來源控制區
		public void S2C_InitGame_Inner (int SID, string ID, string Option){
			G50ServerModel.inst._InitGame.SID = SID;
			G50ServerModel.inst._InitGame.ID = ID;
			G50ServerModel.inst._InitGame.Option = Option;
		}
		public void S2C_IntoTableRet_Inner (int Type, int TableNo, int Ret){
			Debuger.Log("TableNo = "+TableNo+", Ret = "+Ret+", Type = "+Type);
			G50ServerModel.inst._machineBonus.TableNo = TableNo;
			// Ret 1 sets SetTokenTime to 5 and enters the main game. -1, 0 and -2 show the
			// password, playing and full alerts. Any other code does nothing beyond storing
			// TableNo.
			if(Ret==1){
				G50ServerModel.inst._States.SetTokenTime = 5;
				FSM.Enter("MainGame");
			}
			else if(Ret==-1){
				Debuger.Log("tablePW");
				Alert.inst.TablePW();
			}
			else if(Ret==0){
				Alert.inst.TablePlaying();
			}
			else if(Ret==-2){
				Alert.inst.TableFull();
			}
		}
		public void S2C_LinkBonus_Inner (double Bonus){
			long lBonus = (long)Bonus;
			long Temp_RealLinkBonus = G50ServerModel.inst._machineBonus.RealLinkBonus;
			G50ServerModel.inst._machineBonus.LastLinkBonus = Temp_RealLinkBonus;
			G50ServerModel.inst._machineBonus.RealLinkBonus = lBonus;
			// The display starts from the previous real value. For example, when the value goes
			// from 1000 to 1600, the count-up runs from 1000. On the first update the value is
			// shown at once; later increases animate and decreases snap straight to the new value.
			G50ServerModel.inst._machineBonus.LinkBonus = Temp_RealLinkBonus;
			if(LinkBonusTime<1){
				G50ServerModel.inst._machineBonus.LinkBonus = lBonus;
				LinkBonusTime = 1;
			}else{
				if(lBonus>Temp_RealLinkBonus){
					StopCoroutine("Coroutine_LinkBonusUpdate");
					StartCoroutine("Coroutine_LinkBonusUpdate");
				}else if(lBonus<Temp_RealLinkBonus){
					StopCoroutine("Coroutine_LinkBonusUpdate");
						G50ServerModel.inst._machineBonus.LinkBonus = lBonus;
				}
			}
		}
		/// <summary>
		/// Step count is CountUpTimes, cut to half the difference when that difference is smaller,
		/// and never below 1. Each step is 95% of the even share, so the display stays short of the
		/// target until the last line snaps to it. For example, a difference of 600 with 100 steps
		/// gives 600/100*95/100 = 5 per step, reaching 1500 before the snap to 1600.
		/// </summary>
		private IEnumerator Coroutine_LinkBonusUpdate(){
			long RealLinkBonus = G50ServerModel.inst._machineBonus.RealLinkBonus;
			long LastLinkBonus = G50ServerModel.inst._machineBonus.LastLinkBonus;
			long ShowLinkBonus = G50ServerModel.inst._machineBonus.LinkBonus;
			long LinkBonusDifference = RealLinkBonus - LastLinkBonus;
			long SpriteCount = Model.inst.CountUpTimes;
			if(SpriteCount>Math.Abs(LinkBonusDifference)){
				SpriteCount = Math.Abs(LinkBonusDifference)/2;
			}
			if(SpriteCount<1){
				SpriteCount = 1;
			}
			long MySprite = (LinkBonusDifference / SpriteCount)*95/100;
			for(int i = 0 ; i < SpriteCount ; i++){
				ShowLinkBonus += MySprite;
				G50ServerModel.inst._machineBonus.LinkBonus = ShowLinkBonus;
				//更新LinkBonus
				yield return new WaitForSeconds((LinkBonusTime<1)?0:Model.inst.CountUpInterval);
			}
			G50ServerModel.inst._machineBonus.LinkBonus = RealLinkBonus;
			LinkBonusTime = 1;
		}
		//拆解playerInfo指令
		public static string String_InitPlayerInfoPipe(string data){
			// Returns only the text between the first and second '=', so "A=B=C" gives "B". Input
			// without '=' throws IndexOutOfRangeException.
			string[] temp = data.Split('=');
			return temp[1];
		}
		//拆解playerInfo指令以Dictionary抓值
		public static Dictionary<string, string> ParsePlayerInfoPipe(string[] data){
			// Each item is "key=value". A repeated key makes Dictionary.Add throw, and a value
			// containing '=' is cut at that sign.
			Dictionary<string, string> tepyDictionary =new Dictionary<string, string> ();
			foreach (string item in data){
				string[] ss = item.Split('=');
				string Key = ss[0];
				string Value = ss[1];
				tepyDictionary.Add(Key, Value);
			}
			return tepyDictionary;
		}
		public void S2C_LinkPlayerInfo_Inner (int Pos, int SID, string Option){
			G50ServerModel.inst._playerInfo.SID = SID;
			G50ServerModel.inst._playerInfo.Option = Option;
			
			string[] MyOption = Option.Trim().Split('\t');
			G50ServerModel.inst._playerInfo.LengthTest = MyOption.Length;
			// Split returns at least one element, so this flag becomes true for any non-null
			// Option.
			G50ServerModel.inst._playerInfo.GetPlayerInfo = (MyOption.Length >= 1)? true: false;
			G50ServerModel.inst._playerInfo.updateData(Option);
			//更改BetTypes 用 vipLv
			if(G50ServerModel.inst._playerInfo.LEVEL.Length > 0)
				PlayerBetSetup(pipe.StringToInt(G50ServerModel.inst._playerInfo.VIPLV));

			//轉換點數
			long RealPoint = 0;
			// The balance is read from the field for the active point type. An empty field leaves
			// it at 0.
			if(G50ServerModel.inst._PointType == PointType.GPoint){
					if(G50ServerModel.inst._playerInfo.GPOINT.Length>0)
						RealPoint = pipe.GetLongFromString(G50ServerModel.inst._playerInfo.GPOINT);
			}else if(G50ServerModel.inst._PointType == PointType.PPoint){
					if(G50ServerModel.inst._playerInfo.PPOINT.Length>0)
						RealPoint = pipe.GetLongFromString(G50ServerModel.inst._playerInfo.PPOINT);
			}else if(G50ServerModel.inst._PointType == PointType.TPoint){
					if(G50ServerModel.inst._playerInfo.TPOINT.Length > 0)
						RealPoint = pipe.GetLongFromString(G50ServerModel.inst._playerInfo.TPOINT);
			}

			G50ServerModel.inst._machineBonus.NowPoint = RealPoint;
			// long.Parse throws if FPOINT is empty or not numeric.
			G50ServerModel.inst._machineBonus.FPoint =  long.Parse(G50ServerModel.inst._playerInfo.FPOINT);
			LinkPlayerInfoFirstTime =false;
		}

        private void PlayerBetSetup (int vipLv) {
            //全域玩家VIP設置
			int betLimit = PlatformData.instance.vipBetLimit.getBetLimit (vipLv);
			List<int> betList = new List<int> ();
			// Entries are taken in table order until one whose total for all lines exceeds the VIP
			// limit. For example, with bets [1,5,10,50], 9 lines and a limit of 100, totals 9, 45
			// and 90 pass, and 450 stops the loop, leaving [1,5,10].
			for(int i=0;i<PlatformData.instance.betTable.G50.Count;i++){
				if(PlatformData.instance.betTable.G50[i] * Model.inst.MachineLine > betLimit){
					break;
				}
				betList.Add(PlatformData.instance.betTable.G50[i]);
			}
			int[] mBetTable = betList.ToArray();
			//檢測IndexOutOfRange
			if (G50ServerModel.inst._BetTypesPin > mBetTable.Length - 1) {
				G50ServerModel.inst._BetTypesPin = mBetTable.Length - 1;
			}
			G50ServerModel.inst._BetTypes = mBetTable;
		}
		
		public static string String_InitPlayerItemPipe(string data, int _pin = 1){
			// Items are "code#count"; the default _pin of 1 returns the count.
			string[] temp = data.Split('#');
			return temp[_pin];
		}
		
		public void S2C_PlayerItem_Inner (int SID, string ItemPackage){
			string[] MyItemPackage = ItemPackage.Trim().Split(',');
			G50ServerModel.inst._playerItem.LengthTest = MyItemPackage.Length;
			G50ServerModel.inst._playerItem.items = ItemPackage;
			// A count resets to 0 when its code is absent from the whole package, and is then set
			// from the matching entry. The match is a substring test, so any code containing the
			// text also counts.
			if(!ItemPackage.Contains("3124")){
				G50ServerModel.inst._playerItem.KeepCount = 0;
			}
			if(!ItemPackage.Contains("6044")){
				G50ServerModel.inst._playerItem.SuperKeepCount = 0;
			} 
			for(int i=0;i<MyItemPackage.Length;i++){
				int _count = pipe.StringToInt( String_InitPlayerItemPipe(MyItemPackage[i],1));
				if(String_InitPlayerItemPipe(MyItemPackage[i],0).Contains("3124")){
					G50ServerModel.inst._playerItem.KeepCount = _count;
				}
				if(String_InitPlayerItemPipe(MyItemPackage[i],0).Contains("6044")){
					G50ServerModel.inst._playerItem.SuperKeepCount = _count;
				}
			}
		}
		
		public void S2C_SomeoneGetLinkBonus_Inner(int TableType, int TableNo, string ID, string Name, int BonusType, double Point){
			string MyID = G50ServerModel.inst._playerInfo.ID;
			// Only a win by the player's own ID is recorded.
			if(ID == MyID){
				G50ServerModel.inst._machineBonus.MyJP_WinPoint = (long) Point;
			}
		}
		public void S2C_SysMessage(string msg){
			// Keeps the previous message, then restarts the display so the newest message is shown
			// for a full 30 seconds.
			G50ServerModel.inst._ServerMessage.LastSysMessage = G50ServerModel.inst._ServerMessage.SysMessage;
			G50ServerModel.inst._ServerMessage.SysMessage = msg;
			StopCoroutine("DoSysMessage");
			StartCoroutine("DoSysMessage");
		}
		        
		public void S2C_setTableList_Inner (int Type, string data){         
			G50ServerModel.inst._TableList.MyType = Type;
			G50ServerModel.inst._TableList.MyData = data;
			int TotalTable = 30;
			int RowCount = 8;
			int Temp=0;
			int Temp1=0;
			int RowAdd = 11;
			// Spaces are removed and CRLF is turned into LF before splitting into lines.
			data = data.Replace(" ", String.Empty);
			data = data.Replace("\r\n", "\n");
			string[] temp = data.Split('\n');
			for(int i=0;i<TotalTable;i++){
				string V1 = temp[2+RowAdd*i].Replace("V1=",String.Empty);
				string V2 = temp[3+RowAdd*i].Replace("V2=",String.Empty);
				string V3 = temp[4+RowAdd*i].Replace("V3=",String.Empty);
				string V4 = temp[5+RowAdd*i].Replace("V4=",String.Empty);
				string V5 = temp[6+RowAdd*i].Replace("V5=",String.Empty);
				string V6 = temp[7+RowAdd*i].Replace("V6=",String.Empty);
				string V7 = temp[8+RowAdd*i].Replace("V7=",String.Empty);
				string V8 = temp[9+RowAdd*i].Replace("V8=",String.Empty);
				int TableNo = pipe.StringToInt(V1);
				G50ServerModel.inst._TableList._data[TableNo].TableNo = pipe.StringToInt(V1);
				G50ServerModel.inst._TableList._data[TableNo].ID = V2;
				G50ServerModel.inst._TableList._data[TableNo].Nickname = V3;
				G50ServerModel.inst._TableList._data[TableNo].TablePW = V4;
				//SetTableKeep-----
				string _KeepTime = KeepTimePipe(V5);
				G50ServerModel.inst._TableList._data[TableNo].KeepTime = _KeepTime;
				G50ServerModel.inst._TableList._data[TableNo].MyHour = pipe.GetTimeFromMS(_KeepTime,1);
				G50ServerModel.inst._TableList._data[TableNo].MyMin = pipe.GetTimeFromMS(_KeepTime,2);
				G50ServerModel.inst._TableList._data[TableNo].MySec = pipe.GetTimeFromMS(_KeepTime,3);
			}
			SetBarList();
		}
		public string KeepTimePipe(string KeepTime){
			string ReturnValue;
			// Milliseconds to whole seconds: "125000" becomes 125, formatted with "0".
			float Temp = pipe.StringToFloat(KeepTime) / 1000;
			ReturnValue = pipe.GetStringFromFloat(Temp,"0");
			return ReturnValue;
		}
#endregion
		//切換進入Scence並生成畫面
		private void SetBarList (){                   
			StopCoroutine("SceneGoLobby");
			StartCoroutine("SceneGoLobby");
		}
		private IEnumerator SceneGoLobby(){
			// SetTokenTime 4, set after leaving a table, enters the lobby state and waits for it.
			// 5, set after entering a table, skips the wait, so the list is drawn only if the
			// lobby is already showing. Any other value is set to 3 and waits for the lobby. Both
			// waits poll once per frame.
			int TableCount = Model.inst.MachinePerPage;
			int ShowPage = G50ServerModel.inst._TableList.ShowPage;
			int TotalPage = G50ServerModel.inst._TableList.TotalPage;

			if(G50FakeSceneMgr.instance.sceneName != "Lobby"){
				if(G50ServerModel.inst._States.SetTokenTime == 4){
					G50ServerModel.inst._States.SetTokenTime = 3;
					FSM.Enter("Lobby");	//判斷場景作切換
					while(G50FakeSceneMgr.instance.sceneName!="Lobby"){
						yield return null;
					}
				}else
				if(G50ServerModel.inst._States.SetTokenTime != 5){
					G50ServerModel.inst._States.SetTokenTime = 3;
					while(G50FakeSceneMgr.instance.sceneName!="Lobby"){
						yield return null;
					}
				}
			}

			if(G50FakeSceneMgr.instance.sceneName == "Lobby"){
				SetBarlist2View();
				LobbyPageShow(ShowPage,TotalPage);
			}
		}
		private void SetBarlist2View(){
			int TableCount = Model.inst.MachinePerPage;
			int ShowPage = G50ServerModel.inst._TableList.ShowPage;
			int TotalPage = G50ServerModel.inst._TableList.TotalPage;
			for(int i=0;i< TableCount ;i++){
				// Entries are read page by page. For example, page 1 with 10 tables per page reads
				// entries 10 to 19. Nickname must be non-null for the Length check below.
				TableListData TableData = G50ServerModel.inst._TableList._data[i+ShowPage*TableCount];
				int TableNO = TableData.TableNo+1;
				string ID = TableData.Nickname;	//ID判斷有人占用(ID != null)
				
				int RemainHour = TableData.MyHour;
				int RemainMin = TableData.MyMin;
				int RemainSec = TableData.MySec;
				int SetOption = 0;
				// Status 2 means time remaining. With no time left, a non-empty nickname gives 1
				// and an empty one gives 0.
				if(RemainHour == 0 && RemainMin == 0 && RemainSec == 0 ){
					if(ID.Length >= 1){
						SetOption = 1;          //有人撐住了但沒在轉(Wait)
					}else{
						SetOption = 0;          //無人
					}
				}else{
					SetOption = 2;              //有人而且轉中(Playing)
				}
				View.inst.LobbyTable((i+0), SetOption, TableNO.ToString(), ID, RemainHour, RemainMin, RemainSec);
			}
		}
		private void LobbyPage(int ShowPage){
			// Changing page only fetches a new list; the redraw follows when
			// S2C_setTableList_Inner reaches SetBarList.
			G50ServerModel.inst._TableList.ShowPage = ShowPage;
			G50Network.instance.C2S_getBARList();
		}

		//MainGame下一頁/上一頁切換
		private void LobbyPageArrow(string MyArrow = "last"){
			int ShowPage = G50ServerModel.inst._TableList.ShowPage;
			int TotalPage = G50ServerModel.inst._TableList.TotalPage;
			int NowPage = ShowPage;
			// Pages wrap. With 3 pages, going back from page 0 gives 2, and going forward from
			// page 2 gives 0.
			NowPage =(MyArrow == "last") ? NowPage-1 : NowPage+1;
			if(NowPage<0) NowPage = TotalPage-1;
			if(NowPage>=TotalPage) NowPage = 0;
			LobbyPage(NowPage);
		}
		private void LobbyPageShow(int ShowPage, int TotalPage ){
			// The stored page is zero-based, so page 0 is shown as "1".
			string Show =(ShowPage+1).ToString();
			string total=TotalPage.ToString();
            View.inst.LobbyPage(Show, total);
			
		}
	}
}
