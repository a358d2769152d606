/*
 * Runs a slot-machine client as one Unity MonoBehaviour, reached through the static inst. It
 * switches between lobby and main-game views, and turns buttons and keys into bet, auto-spin and
 * spin actions. Its S2C_ callbacks write server results into the SHServerModel and SHModel
 * singletons, which nearly every method here reads and writes. A spin result goes through
 * CheckWinLine and BarNoPipe to the "OnRotate" state; after SlotRotate, DoSlotRotateOutro enters
 * "OnSlotShow". DoBigPic then leads to WinLine, DoWinLine, DoCheckNormalCountBoard, DoJP and
 * DoCheckFreeGame, which ends in a free-game chain or in "OnSlotStop". Many coroutines are stopped
 * and started by name, so each named one restarts rather than stacking.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Awake puts this instance in the static inst, so a second Control in the scene would replace the
/// first one there when its own Awake runs.
/// </summary>
public class Control : MonoBehaviour {
	/// <summary>
	/// Holds the states registered by string in FSM_Register; every Enter call in this class must
	/// use one of those names exactly.
	/// </summary>
	public FiniteStateMachine FSM;

	#region Global

	public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher ();
	public static Control inst;

	/// <summary>
	/// Only ChangeSceneLobby and ChangeSceneMainGame set this. BTNsListener, the per-frame update
	/// helpers, SceneGoLobby and the marquee coroutines read it to decide whether to act or keep
	/// waiting.
	/// </summary>
	public GameState state;
	/// <summary>
	/// A new component starts in loading, the enum's zero value, and stays there until one of the
	/// ChangeScene methods runs. In loading, BTNsListener ignores every button.
	/// </summary>
	public enum GameState{
		loading,	//Loading 狀態
		Lobby,		//Lobby 狀態
		MainGame,	//剛進遊戲場景
	}

	// 子場景值出
	public GameObject LobbyObj;
	public GameObject MainGameObj;

	public GameObject LobbyMachine;
	/// <summary>
	/// GetAlerts maps six panel names to indices 0 through 5, so the array must hold at least six
	/// panels in that order.
	/// </summary>
	public GameObject[] Alerts;
	public GameObject WinLineCount;
	/// <summary>
	/// Same shape as DoClear; the default WaitTime lets a caller of _Clear leave out the delay.
	/// </summary>
	public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
	public ClearInvoke _Clear;
	/// <summary>
	/// Same shape as DoCreate, with "clone" as the default object name.
	/// </summary>
	public delegate void CreateClone(GameObject _clone, Transform _parent, string _cloneName = "clone");
	public CreateClone _Create;

	/// <summary>
	/// Each free-game coroutine sets this while its intro panel shows and waits until something
	/// sets it false again; BounsStart is where this class clears it.
	/// </summary>
	private bool FreeGamePin;
	/// <summary>
	/// DoFreeGame2_Couroutine sets this to false before adding the lucky-spin wheel and waits for
	/// FreeGameOver to set it back to true.
	/// </summary>
	private bool isFreeGameOver;
	/// <summary>
	/// Counts the free-spin results received for the third free game. DoFreeGame3Pin raises it once
	/// per S3C_SubGame3RunBAR_Inner, and SpinDefault sets it back to zero.
	/// </summary>
	private int MyFreeGame3Pin;		//免費遊戲3，第幾次 spin

	/// <summary>
	/// The free-spin loop sets this to true before each free spin, and DoWinLine sets it to false
	/// when that spin's lines are done. The loop waits on it to step to the next spin.
	/// </summary>
	public bool isFreeSpinNow;		//普通遊戲, 把免費遊戲3的 winline 資訊刪去

	/// <summary>
	/// Adds up WinPoint over all spins of the third free game. It is reset at the start of
	/// DoFreeGame3_Couroutine and shown in a count box at the end if positive.
	/// </summary>
	private long FreeSpinTotalPoint;
	/// <summary>
	/// Five lists, one per reel, each holding the row indices (0 top, 1 center, 2 bottom of
	/// faceData) that QuestionCheck kept. CheckQuest turns these into question-mark flags.
	/// </summary>
	public ArrayList outArrayList;

	#endregion

	#region NormalDefine

	/// <summary>
	/// One flag per reel, filled by ReelBonus_Check. The fixed size of five caps how many reels
	/// that method can handle.
	/// </summary>
	private bool[] isBonus;			//是否有出 bonus 圖面
	/// <summary>
	/// Four false entries passed to every View.DoRotate call in this class. Only the constructor
	/// assigns it.
	/// </summary>
	private bool[] falseGroup;		//是否從第 0 ~ falseTimes_Length 次 繼續呈現旋轉中，沒到停輪的速度
	/// <summary>
	/// SlotRotate clears this at the start of each spin.
	/// </summary>
	public bool isChooseStop;		//此刻是否用押注選轉，中斷轉輪

	#endregion

	#region Lobby Define

	/// <summary>
	/// WinLine rebuilds this with one entry per machine line, copying each line's isWinLine.
	/// </summary>
	private bool[] WinLineSend;		//是否有收到 server 端發送 winline
	private bool isWinlineLoop;		//此回合是否正在做 WinLineLoop
	/// <summary>
	/// Stays 0 until the first S2C_LinkBonus_Inner and is 1 after that. While it is 0 a new bonus
	/// is shown at once, with no count-up animation.
	/// </summary>
	private int LinkBonusTime;		//要初始化 LinkBonus 數字
	/// <summary>
	/// Only the first S2C_LinkPlayerInfo_Inner, while this is true, copies the player's point
	/// balance into NowPoint; later calls leave NowPoint alone.
	/// </summary>
	private bool LinkPlayerInfoFirstTime;	//是否要初始化點數
	private int[] BarNoSave;

	/// <summary>
	/// S2C_RunBAR_Inner sets this to false and CheckWinLine sets it to true at its end. DoBarNoPipe
	/// waits for it and for isGetReelTimes before entering "OnRotate".
	/// </summary>
	private bool isCheckWinLine;	//是否有收到 server 端發送 runbar
	private bool isGetReelTimes;	//是否有取得轉輪次數
	/// <summary>
	/// Collects one FreeSpin per S3C_SubGame3RunBAR_Inner. DoFreeSpinArray turns it into
	/// SHModel._FreeSpin, and SpinDefault empties it before each new spin.
	/// </summary>
	public ArrayList FreeSpinArray;

	#endregion


	#region Global

	/// <summary>
	/// Creates the arrays and the state machine when the object is constructed, so they already
	/// exist when Awake registers the states.
	/// </summary>
	public Control() {
		isBonus = new bool[5];
		falseGroup = new bool[4];
		LinkPlayerInfoFirstTime = true;
		FreeSpinArray = new ArrayList ();
		FSM = new FiniteStateMachine ();
	}

	/** 
 * On Awake()  */
	void Awake () {
		// inst is set before FSM_Register, which ends by naming the entry state, so anything
		// reached from there can already use Control.inst.
		inst = this;
		DefaultSet ();

		FSM_Register ();
	}

	/** 
 * On Start()  */
	void Start () {
	}

	/** 
 * On Button Event  */
	public void Update () { 
		// Checks the debug key before FSM.Update every frame, whatever the current GameState.
		KeyBlinding ();

		FSM.Update ();
	}

	/// <summary>
	/// Shows the lobby root and hides the game root, binds the player UI under "Offset/panel/UI"
	/// with the game flag false, and registers the home and info callbacks.
	/// </summary>
	public void ChangeSceneLobby() {
		LobbyObj.SetActive(true);
		MainGameObj.SetActive(false);

		// 建立大廳選單
		P_GameCtrl.instance.setPlayerUI(LobbyObj.transform.FindChild("Offset/panel/UI"),false);
		P_GameCtrl.instance.playerUI.homeRegister(LobbyExitBtn);
		P_GameCtrl.instance.playerUI.infoRegister(this.InfoBtn);

		// state is set last, so code that polls for Lobby (SceneGoLobby) only goes on once the UI
		// has been bound.
		state = GameState.Lobby;
	}

	/// <summary>
	/// Mirror of ChangeSceneLobby for the game root. It binds the UI under "Offset" with the game
	/// flag true and wires the spin, bet and auto callbacks through mainGameBtnRegister before
	/// setting state.
	/// </summary>
	public void ChangeSceneMainGame() {
		LobbyObj.SetActive(false);
		MainGameObj.SetActive(true);

		// 建立大廳選單
		P_GameCtrl.instance.setPlayerUI(MainGameObj.transform.FindChild("Offset"), true);
		mainGameBtnRegister();

		state = GameState.MainGame;
	}


	/// <summary>
	/// Returns null for any name not listed, so callers must handle a missing panel.
	/// </summary>
	public GameObject GetAlerts(string _value){
		GameObject Alert = null;
		switch (_value){
		case "Panel_ConfirmBox":
			Alert = Alerts [0];
			break;
		case "Panel_IDLogin":
			Alert = Alerts [1];
			break;
		case "Panel_Info":
			Alert = Alerts [2];
			break;
		case "Panel_KeepTable":
			Alert = Alerts [3];
			break;
		case "Panel_LoginBox":
			Alert = Alerts [4];
			break;
		case "Panel_TablePW":
			Alert = Alerts [5];
			break;
		}
		return Alert;
	}

	/// <summary>
	/// Sends a clicked button name to the lobby or main-game handler by current state; in loading
	/// neither handler runs.
	/// </summary>
	public void BTNsListener(string BTN_Name) {
		if (state == GameState.Lobby) {
			BTN_ChooseMachine (BTN_Name);
		}
		if (state == GameState.MainGame) {
			BTN_MainGame (BTN_Name);
		}
	}

	/// <summary>
	/// Opens Panel_Info and plays the click sound. It serves as the lobby info callback, the
	/// LobbyInfoBtn case and the description button.
	/// </summary>
	void InfoBtn() {
		Alert.inst.AlertEmbed ("Panel_Info");
		Audio.inst.BTN_Click ();
	}

	/// <summary>
	/// Runs the removal as a coroutine on this component, so the delay depends on Control staying
	/// active, not on the clone.
	/// </summary>
	public void DoClear(GameObject _clone, float WaitTime){
		StartCoroutine (CloneClear (_clone, WaitTime));
	}

	/// <summary>
	/// With a null clone it neither waits nor does anything. The later checks repeat because
	/// Unity's == reports a destroyed object as null, so a clone destroyed elsewhere during the
	/// wait is skipped.
	/// </summary>
	IEnumerator CloneClear(GameObject _clone, float WaitTime){
		// The object is hidden before Destroy so it disappears in the same frame, since Destroy
		// only takes effect at the end of the frame.
		if (_clone != null) yield return new WaitForSeconds (WaitTime);
		if (_clone != null) _clone.SetActive (false);
		if (_clone != null) Destroy (_clone);
	}

	public void DoOpenOriImage(GameObject OriOBJ, float WaitTime){
		StartCoroutine(OpenOriImage(OriOBJ, WaitTime));
	}

	/// <summary>
	/// After the delay it turns on the Image component; OriOBJ must carry an Image, or GetComponent
	/// returns null and the assignment throws.
	/// </summary>
	IEnumerator OpenOriImage(GameObject OriOBJ, float WaitTime){
		yield return new WaitForSeconds (WaitTime);
		Image MyImage = OriOBJ.GetComponent<Image> ();
		MyImage.enabled = true;
	}

	/// <summary>
	/// Instantiates a copy of the prefab, attaches it under _parent and names it _cloneName.
	/// </summary>
	public void DoCreate(GameObject _clone, Transform _parent, string _cloneName){
		GameObject _c = Instantiate (_clone) as GameObject;
		// worldPositionStays false keeps the prefab's local position, rotation and scale relative
		// to the new parent, which UI layouts depend on.
		_c.transform.SetParent (_parent, false);
		_c.transform.name = _cloneName;
		_c.SetActive (_c);
	}

	public void LoginBox(){
		Alert.inst.AlertEmbed ("Panel_LoginBox");
	}

	/// <summary>
	/// The "]" key jumps straight to the MainGame state, but only when SHNetWork reports no
	/// network; with a network the key does nothing.
	/// </summary>
	void KeyBlinding() {
		if (Input.GetKeyDown("]")) {
			if (SHNetWork.inst.isNoNetwork ()) {
				FSM.Enter ("MainGame");
			}
		}
	}
	#endregion

	#region Lobby

	public void LobbyAwake() {
		DoLobbyAwake ();
	}

	/// <summary>
	/// Switches to the lobby view through inst, then starts the lobby audio.
	/// </summary>
	void DoLobbyAwake(){
		inst.ChangeSceneLobby ();

		Audio.inst.Lobby ();
	}

	/// <summary>
	/// Runs only in Lobby. Each frame it handles the arrow keys and refreshes the link bonus and
	/// point displays from SHServerModel.
	/// </summary>
	public void LobbyUpdate() {
		if (state == GameState.Lobby) {
			LobbyKeyBlinding ();
			LobbyLinkBonus ();
			LobbyNowPoint ();
		}
	}

	void LobbyLinkBonus() {
		View.inst.LobbyLinkBonus (pipe.GetStringFromNumber (SHServerModel.inst._machineBonus.LinkBonus));
	}

	void LobbyNowPoint() {
		View.inst.LobbyNowPoint (pipe.GetStringFromNumber (SHServerModel.inst._machineBonus.NowPoint));
	}

	void LobbyKeyBlinding() {
		if (Input.GetKeyDown("left")) {
			LobbyPageArrow ("last");
		}
		if (Input.GetKeyDown("right")) {
			LobbyPageArrow ("next");
		}
	}

	/// <summary>
	/// A machine button is any name containing "LobbyMachine". Its child "NO" shows a 1-based
	/// number, so text "12" selects table index 11. int.Parse throws if that text is not a whole
	/// number.
	/// </summary>
	void BTN_ChooseMachine(string BTN_Name) {
		if (BTN_Name.IndexOf ("LobbyMachine") != -1) {
			GameObject Click = GameObject.Find (BTN_Name);
			if (Click) {
				// The looked-up object may be gone, so Click is tested first; GameObject.Find only
				// returns active objects.
				int SelectMachineNo = int.Parse (Click.transform.FindChild ("NO").GetComponent<Text> ().text) -1;
				Func_ChooseMachine (SelectMachineNo);
				Audio.inst.BTN_Click ();
			}
		}
		// Runs after the machine check as well. Machine button names fall through it because none
		// of them equals a case label.
		switch (BTN_Name) {
		case "LobbyPageNextBtn":
			LobbyPageArrow ("next");
			Audio.inst.BTN_Click ();
			break;
		case "LobbyPageLastBtn":
			LobbyPageArrow ("last");
			Audio.inst.BTN_Click ();
			break;
		case "LobbyInfoBtn":
			InfoBtn ();
			break;
		case "LobbyAutopickBtn":
			SHNetWork.inst.AutoTable ();
			Audio.inst.BTN_Click ();
			break;
		case "LobbyExitBtn":
			Audio.inst.BTN_Click ();

			P_GameCtrl.instance.ChangeScene("Lobby");

			break;
		}
	}

	/// <summary>
	/// Saves the chosen table index, then asks the server to enter it. The answer comes back in
	/// S2C_IntoTableRet_Inner.
	/// </summary>
	void Func_ChooseMachine(int No) {
		SHServerModel.inst._TableList.GoTable = No;
		SHNetWork.inst.C2S_IntoBAR ();
	}

	/// <summary>
	/// Same action as the LobbyExitBtn case, used as the registered home callback in the lobby
	/// view.
	/// </summary>
	void LobbyExitBtn(){
		Audio.inst.BTN_Click ();

		P_GameCtrl.instance.ChangeScene("Lobby");
	}
	#endregion

	#region MainGame

	/// <summary>
	/// Key handling runs only in MainGame. MainGameAlwaysUpdate is called every time but does its
	/// own state check.
	/// </summary>
	public void MainGameUpdate() {
		if (state == GameState.MainGame) {
			MainGameKeyBlinding ();
		}
		MainGameAlwaysUpdate ();
	}

	/// <summary>
	/// Refreshes the link bonus, player money and win displays every frame, and passes the space
	/// key to onSpaceKey.
	/// </summary>
	public void MainGameAlwaysUpdate() {
		if (state == GameState.MainGame) {
			MainGameLinkBonus ();
			MainGameGold ();
			MainGameWinPoint ();
			WholeGameKeyBlinding ();
		}
	}

	public void MainGameStart() {
		Coroutine_MainGameStart ();
	}

	/// <summary>
	/// Sets up a table when entered: switches view, hides the bet panel, shows the 1-based table
	/// number, bet and auto count, starts game music and fills the reels with random symbols.
	/// </summary>
	void Coroutine_MainGameStart() {
		inst.ChangeSceneMainGame ();

		// 一開始要將押注值與輪帶停止狀態設置到最小設定
		View.inst.BetText (false);

		MainGameTableNo ();
		MainGameBet ();
		MainGameAutoHud ();

		Audio.inst.MainGame ();

		// Gives every reel random symbols before any server result, so the machine has a face to
		// show.
		ReelSetDefault ();
	}

	void MainGameExit () {
		SHNetWork.inst.C2S_ExitTable ();
	}

	/// <summary>
	/// Restarting by name means only one waiting copy exists. It waits while isCarousel is true,
	/// then starts a spin through RunBar.
	/// </summary>
	public void DoAutoRunbar(){
		StopCoroutine ("CoroutineAutoRunbar");
		StartCoroutine ("CoroutineAutoRunbar");
	}

	IEnumerator CoroutineAutoRunbar() {
		while (SHServerModel.inst._States.isCarousel) {
			yield return null;
		}
		RunBar ();
	}

	/// <summary>
	/// Shows the remaining counted auto spins, or "@" instead when isAuto is set.
	/// </summary>
	void MainGameAutoHud() {
		int MyAutoTimes = SHServerModel.inst._Auto.AutoSpinTimes;
		string ShowTimes = pipe.GetStringFromNumber (MyAutoTimes);
		bool isAuto = SHServerModel.inst._Auto.isAuto;

		if (isAuto) {
			ShowTimes = "@";
		}

		View.inst.MainGameDeposit (ShowTimes);
	}

	/// <summary>
	/// Moves the auto-spin count in steps of 10 between 0 and 100. For example 85 plus gives 95, 95
	/// plus gives 100, 5 minus gives 0, and pressing plus at 100 turns on isAuto.
	/// </summary>
	void MainGameAutoTimes(bool add) {
		int MyAutoTimes = SHServerModel.inst._Auto.AutoSpinTimes;

		if (add) {
			if (MyAutoTimes >= 100) {
				SHServerModel.inst._Auto.isAuto = true;
				MyAutoTimes = 100;
			} else {
				// Reaching 100 from below does not set isAuto; that takes one more plus press at
				// 100.
				MyAutoTimes = (MyAutoTimes >= 90) ? 100 : MyAutoTimes + 10;
			}
		} else {
			// Any minus press leaves the count below 100, so the check after this also clears
			// isAuto.
			MyAutoTimes = (MyAutoTimes <= 10) ? 0 : MyAutoTimes - 10;
		}

		// A count of exactly 100 leaves isAuto unchanged, so it keeps whatever value it had
		// before.
		if (MyAutoTimes < 100) {
			SHServerModel.inst._Auto.isAuto = false;
		}

		SHServerModel.inst._Auto.AutoSpinTimes = MyAutoTimes;

		MainGameAutoHud ();
	}

	/// <summary>
	/// Picks a portal page for "rank", "race" or "store". Any other type, including null, opens the
	/// base page, and the page opens through Application.OpenURL.
	/// </summary>
	void MainGameUrl(string type = null) {
		string MyUrl = "http://portal.example";
		if (type == "rank") {
			MyUrl = "http://portal.example/rank/rank_race.php";
		}
		if (type == "race") {
			MyUrl = "http://portal.example/event/event_hot.php";
		}
		if (type == "store") {
			MyUrl = "http://portal.example/value/value_online.php";
		}

		Application.OpenURL(MyUrl);
	}

	/// <summary>
	/// Flips isAuto. Passing true forces it off whatever it was, so it works as a hard stop.
	/// </summary>
	void MainGameAuto(bool isStop = false) {
		SHServerModel.inst._Auto.isAuto = !SHServerModel.inst._Auto.isAuto;

		// With isStop, the toggle above is undone: isAuto true becomes false, and false is flipped
		// to true and then forced back to false.
		if (isStop) {
			SHServerModel.inst._Auto.isAuto = false;
		}

		if (!SHServerModel.inst._Auto.isAuto) {
			SHServerModel.inst._Auto.AutoSpinTimes = 0;
		}

		MainGameAutoHud ();
	}

	void MainGameLinkBonus() {
		View.inst.MainGameJackpot (pipe.GetStringFromNumber (SHServerModel.inst._machineBonus.LinkBonus));
	}

	void MainGameGold() {
		View.inst.MainGamePlayerMoney (pipe.GetStringFromNumber (SHServerModel.inst._machineBonus.NowPoint));
	}

	/// <summary>
	/// Table numbers are stored 0-based and shown 1-based.
	/// </summary>
	void MainGameTableNo() {
		int ShowTableNo = SHServerModel.inst._machineBonus.TableNo + 1;
		View.inst.MainGameTableNo (ShowTableNo.ToString());
	}

	void MainGameWinPoint() {
		long WinPoint = SHServerModel.inst._machineBonus.WinPoint;
		View.inst.MainGameWinMoney( pipe.GetStringFromNumber (WinPoint));
	}

	void MainGameTotalBet() {
		long TotalBet = SHServerModel.inst._machineBonus.TotalBet;
		View.inst.MainGameTotalBet (pipe.GetStringFromNumber (TotalBet));
	}

	/// <summary>
	/// Reads the bet at _BetTypesPin, stores it as LineBet, and sets TotalBet to that bet times
	/// MachineLine. For example a bet of 5 on 25 lines gives 125. The view then shows both values.
	/// </summary>
	void MainGameBet() {
		long Bet = SHServerModel.inst._BetTypes [SHServerModel.inst._BetTypesPin];
		View.inst.MainGameBets (pipe.GetStringFromNumber (Bet));
		SHServerModel.inst._machineBonus.LineBet = (int)Bet;
		// LineBet keeps an int copy (the cast narrows it), while TotalBet stays a long.
		SHServerModel.inst._machineBonus.TotalBet = Bet * SHModel.inst.MachineLine;
		MainGameTotalBet ();
	}

	/// <summary>
	/// Jumps to the last, highest-index bet in _BetTypes.
	/// </summary>
	void MainGameMaxBet() {
		int Max = SHServerModel.inst._BetTypes.Length - 1;
		SHServerModel.inst._BetTypesPin = Max;
		MainGameBet ();
	}

	/// <summary>
	/// Moves the bet index and wraps at both ends. With four bets, plus from index 3 goes to 0 and
	/// minus from 0 goes to 3. The displays and totals are then recomputed.
	/// </summary>
	void BetChanger(bool isAdd) {
		int Max = SHServerModel.inst._BetTypes.Length - 1;

		if (isAdd) {
			if (SHServerModel.inst._BetTypesPin >= Max) {
				SHServerModel.inst._BetTypesPin = 0;
			} else {
				SHServerModel.inst._BetTypesPin ++;
			}
		} else {
			if (SHServerModel.inst._BetTypesPin == 0) {
				SHServerModel.inst._BetTypesPin = Max;
			} else {
				SHServerModel.inst._BetTypesPin --;
			}
		}

		MainGameBet ();
	}

	/// <summary>
	/// Space works in every main-game phase; onSpaceKey decides from SpinState whether it spins or
	/// stops.
	/// </summary>
	void WholeGameKeyBlinding() {
		if (Input.GetKeyDown("space")) {
			onSpaceKey ();
		}
	}

	/// <summary>
	/// Up and down change the bet, m and n change the auto count by 10, and b toggles auto. Each
	/// key is ignored unless buttons are enabled and no auto run is playing.
	/// </summary>
	void MainGameKeyBlinding() {
		if (Input.GetKeyDown("up")) {
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				BetChanger (true);
			}
		}
		if (Input.GetKeyDown("down")) {
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				BetChanger (false);
			}
		}
		if (Input.GetKeyDown("m")) {
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				MainGameAutoTimes (true);
			}
		}
		if (Input.GetKeyDown("n")) {
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				MainGameAutoTimes (false);
			}
		}
		if (Input.GetKeyDown("b")) {
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				MainGameAuto (false);
			}
		}
	}

	/// <summary>
	/// Only reacts when buttons are enabled and no auto run is going. It stops the win-line loop,
	/// forces auto off and saves points, then opens the exit panel with keepTable and noKeepTable
	/// as its two answers.
	/// </summary>
	void ExitPanel() {
		if (isBtnEnable() && !isAutoAndRunning()) {
			StopCoroutine ("WinLineLoop");
			MainGameAuto (true);
			SaveLastPoint ();
			P_GameCtrl.instance.ExitPanel(Alert.inst.Parent, this.keepTable,this.noKeepTable);

			Audio.inst.BTN_Click ();
		}
	}

	/// <summary>
	/// Keeps the table: it copies the player's keep-item counts into the table list before leaving.
	/// </summary>
	void keepTable(){
		Audio.inst.BTN_Click ();
		SHServerModel.inst._TableList.Keep = 1;
		SHServerModel.inst._TableList.KeepCount = SHServerModel.inst._playerItem.KeepCount;
		SHServerModel.inst._TableList.SuperKeepCount = SHServerModel.inst._playerItem.SuperKeepCount;

		// With a network the server's exit reply leads back to the lobby; offline it enters the
		// Lobby state straight away.
		if (!SHNetWork.inst.isNoNetwork ()) {
			SHNetWork.inst.C2S_ExitTable ();
		} else {
			inst.FSM.Enter ("Lobby");
		}
	}

	/// <summary>
	/// Leaves without keeping the table: the keep flag and both counts go to zero, then it leaves
	/// the same way as keepTable.
	/// </summary>
	void noKeepTable(){
		Audio.inst.BTN_Click ();
		SHServerModel.inst._TableList.Keep = 0;
		SHServerModel.inst._TableList.KeepCount = 0;
		SHServerModel.inst._TableList.SuperKeepCount = 0;
		if (!SHNetWork.inst.isNoNetwork ()) {
			SHNetWork.inst.C2S_ExitTable ();
		} else {
			inst.FSM.Enter ("Lobby");
		}
	}

	/// <summary>
	/// Buttons are enabled only when the name written by StateShow is "OnSlotStop" or
	/// "MainGameScene"; during rotation and win display they are locked.
	/// </summary>
	bool isBtnEnable() {
		string FSMState = SHServerModel.inst._States.FSMState;
		bool isCanClick = FSMState == "OnSlotStop" || FSMState == "MainGameScene";
		return isCanClick;
	}

	// 進入按鈕事件
	public void BTN_MainGame_Enter(string BTN_Name) {
		// Shows the bet text panel for the bet-plus button only while buttons are enabled;
		// BTN_MainGame_Exit hides it with no check.
		switch (BTN_Name) {
		case "MainGameBetsplusBtn":
			// 判斷是否可以點擊
			if (isBtnEnable ()) {
				// 設置點數面板
				View.inst.BetText (true);	
			}
			break;
		}
	}

	// 撤離按鈕事件
	public void BTN_MainGame_Exit(string BTN_Name) {
		// Hides the bet panel whatever the button state, so a panel opened earlier always closes.
		switch (BTN_Name) {
		case "MainGameBetsplusBtn":
			View.inst.BetText (false);
			break;
		}
	}

	// 按鈕點擊事件
	void BTN_MainGame(string BTN_Name) {
		// Most cases need isBtnEnable, and the bet and auto cases also need no auto run playing.
		// Unknown names do nothing.
		switch (BTN_Name) {
		case "MainGameExitBtn":
			ExitPanel ();
			break;
		case "MainGameDepositBtn":
			if (isBtnEnable ()) {
				MainGameUrl ("store");
				Audio.inst.BTN_Click ();
			}
			break;
		case "MainGameRankBtn":
			if (isBtnEnable ()) {
				MainGameUrl ("rank");
				Audio.inst.BTN_Click ();
			}
			break;
		case "MainGameCompetitionBtn":
			if (isBtnEnable ()) {
				MainGameUrl ("race");
				Audio.inst.BTN_Click ();
			}
			break;
		case "Auto":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				Audio.inst.BTN_Add ();
				MainGameAuto (false);
			}
			break;
		case "MainGameDepositPlusBtn":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				Audio.inst.BTN_Add ();
				MainGameAutoTimes (true);
			}
			break;
		case "MainGameDepositMinusBtn":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				Audio.inst.BTN_Remove ();
				MainGameAutoTimes (false);
			}
			break;
		case "MaxBets":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				Audio.inst.BTN_Add ();
				MainGameMaxBet ();
			}
			break;
		case "MainGameBetsplusBtn":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				Audio.inst.BTN_Add ();
				BetChanger (true);
			}
			break;
		case "MainGameBetsBetsMinusBtn":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				Audio.inst.BTN_Remove ();
				BetChanger (false);
			}
			break;
		// Spin only needs isBtnEnable, so it can start while auto is playing; RunBar then runs its
		// own point and send checks.
		case "MainGameSpinBtn":
			if (isBtnEnable ()) {
				RunBar ();
			}
			break;
		// Stop has no check, so it works during rotation, which is when it matters.
		case "MainGameStopBtn":
			StopRunBar ();
			break;
		// Forces auto off before opening the info panel, so no auto spin starts behind it.
		case "MainGameDescriptionBtn":
			if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
				MainGameAuto (true);
				InfoBtn ();
			}
			break;

		}
	}

	/// <summary>
	/// Binds the shared player-UI buttons to the same handlers and checks as the named cases in
	/// BTN_MainGame.
	/// </summary>
	void mainGameBtnRegister(){
		P_GameCtrl.instance.playerUI.homeRegister(ExitPanel);
		P_GameCtrl.instance.playerUI.autoRegister(Auto);
		P_GameCtrl.instance.playerUI.betUpRegister(MainGameBetsplusBtn);
		P_GameCtrl.instance.playerUI.betDownRegister(MainGameBetsBetsMinusBtn);
		P_GameCtrl.instance.playerUI.spinRegister(MainGameSpinBtn);
		P_GameCtrl.instance.playerUI.spinStopRegister(MainGameStopBtn);
	}

	/// <summary>
	/// Same action and checks as the "Auto" case, as a callback with no arguments.
	/// </summary>
	void Auto(){
		if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
			Audio.inst.BTN_Add ();
			MainGameAuto (false);
		}
	}

	void MainGameBetsplusBtn(){
		if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
			Audio.inst.BTN_Add ();
			BetChanger (true);
		}
	}

	void MainGameBetsBetsMinusBtn(){
		if (isBtnEnable () && !SHServerModel.inst._Auto.isAutoAndPlay) {
			Audio.inst.BTN_Remove ();
			BetChanger (false);
		}
	}

	void MainGameSpinBtn(){
		if (isBtnEnable ()) {
			RunBar ();
		}
	}

	void MainGameStopBtn (){
		StopRunBar ();
	}
	#endregion

	#region FSM Function

	void DefaultSet(){

	}

	/// <summary>
	/// Registers three scene states and three spin-phase states by name. Enter calls such as
	/// "OnRotate" and "OnSlotShow" must match these strings.
	/// </summary>
	void FSM_Register(){
		FSM.Register("Intro", new SHIntroScene());
		FSM.Register("Lobby", new LobbyScene());
		FSM.Register ("MainGame", new MainGameScene ());

		FSM.Register("OnRotate", new OnRotate());
		FSM.Register("OnSlotShow",  new OnSlotShow());
		FSM.Register("OnSlotStop",  new OnSlotStop());

		// Intro is the first state the machine runs.
		FSM.EntryPoint("Intro");
	}

	/// <summary>
	/// Stores the current state name that isBtnEnable and isBigPicNow compare against; any other
	/// name locks the buttons.
	/// </summary>
	public void StateShow(string MyState = ""){
		SHServerModel.inst._States.FSMState = MyState;
	}
	#endregion

	#region BigPic Function
	/// <summary>
	/// Builds a map from a starting reel index to {symbol id: width in reels} for large combined
	/// pictures. Outside free spins it looks for runs of fully stacked high-pay reels and single
	/// fully stacked wild reels. In free spins it only uses the first win line.
	/// </summary>
	private Dictionary<int, Dictionary<int, int>> GetBigPicLocale() {
		var reelList = SHModel.inst._ReelList;
		var isFreeSpinState = inst.isFreeSpinNow;
		var highPayId = SHModel.inst.HighPayID;
		var wildId = SHModel.inst.WildID;
		var bigPicWinStackingNumber = 6;
		var stackedIdDict = new Dictionary<int, int>();
		var outBigPicDict = new Dictionary<int, Dictionary<int, int>>();
		var winLines = SHModel.inst._WinLine;
		var winLineTypes = SHModel.inst._WinLineType;
		// Counts each symbol over every reel's ServerReel. A high-pay symbol is only looked at
		// further when it shows up at least bigPicWinStackingNumber (6) times in all.
		if (isFreeSpinState == false) {
			for (int i = 0; i < reelList.Length; i++) {
				foreach (int serverReelId in reelList[i].ServerReel) {
					if (stackedIdDict.ContainsKey(serverReelId) == false) {
						stackedIdDict.Add(serverReelId,0);
					}
					stackedIdDict[serverReelId] += 1;
				}
			}
			// For each such symbol, it scans the reels from left to right. A run of two or more
			// adjacent fully stacked reels is recorded at its start reel, but only if a winning
			// line reaches that start reel.
			for (int i = 0; i < highPayId.Length; i++) {
				if (stackedIdDict.ContainsKey(highPayId[i]) && stackedIdDict[highPayId[i]] >= bigPicWinStackingNumber) {
					var reelFullStackResult = CheckReelFullStack(reelList, highPayId[i]);
					var stackCount = 0;
					// For example, with symbol 7 stacked on reels 1, 2 and 3 of five: the count
					// reaches 3 at j = 3, then at j = 4 the run closes with start 4 - 3 = 1, and
					// {1: {7: 3}} is added.
					for (int j = 0; j < reelFullStackResult.Length; j++) {
						if (reelFullStackResult[j] == true) {
							stackCount += 1;
							// Handles a run that reaches the last reel. For stacks on reels 3 and
							// 4, at j = 4 the count is 2 and the start is 4 - 2 + 1 = 3.
							if(j == reelFullStackResult.Length - 1 && stackCount > 1 && checkWinLineCross(j-stackCount+1,winLines))
							{
								outBigPicDict.Add(j-stackCount+1,new Dictionary<int, int>());
								outBigPicDict[j-stackCount+1].Add(highPayId[i],stackCount);
							}
						}
						else {
							// A non-stacked reel j closes the run, which started at j -
							// stackCount. Single stacked reels (count 1) are dropped and the count
							// resets.
							if (stackCount > 1 && checkWinLineCross(j-stackCount,winLines)) {
								outBigPicDict.Add(j-stackCount,new Dictionary<int, int>());
								outBigPicDict[j-stackCount].Add(highPayId[i],stackCount);
							}
							stackCount = 0;
						}
					}
				}
			}
			// A wild stacked over all rows of a reel is recorded alone, with width 1, at that
			// reel.
			var reelFulStackWildResult = CheckReelFullStack(reelList, wildId);
			for (int j = 0; j < reelFulStackWildResult.Length; j++) {
				if (reelFulStackWildResult[j] == true) {
					outBigPicDict.Add(j, new Dictionary<int, int>());
					outBigPicDict[j].Add(wildId,1);
				}
			}
		}
		else {
			// In free spins, a first line that wins gives reel 0 its symbol with LineCount as the
			// width.
			if (winLines.Length > 0) {
				if (winLines[0].isWinLine) {
					var winSymold = winLines[0].LineSymbols;
					outBigPicDict.Add(0,new Dictionary<int, int>());
					outBigPicDict[0].Add(winSymold,winLines[0].LineCount);
				}
			}
		}
		return outBigPicDict;
		
	}

	/// <summary>
	/// True if any winning line has LineCount of at least checkReelIdx + 1, counting from reel 0.
	/// For example, start reel 2 needs some winning line of 3 or more.
	/// </summary>
	bool checkWinLineCross(int checkReelIdx,WinLine[] winLines) {
		for (int i = 0; i < winLines.Length; i++) {
			if (winLines[i].isWinLine == true && winLines[i].LineCount >= checkReelIdx + 1) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A reel counts as stacked when its first three ServerReel entries all equal symbolId; each
	/// reel needs at least three entries.
	/// </summary>
	private bool[] CheckReelFullStack(ReelList[] reelList,int symbolId) {
		var stackedArray = new bool[reelList.Length];
		for (int i = 0; i < reelList.Length; i++) {
			var symbolInReelArray = reelList[i].ServerReel;
			if(symbolId == symbolInReelArray[0] && symbolInReelArray[0] == symbolInReelArray [1] && symbolInReelArray [2] == symbolInReelArray [1])
			{
				stackedArray[i] = true;
			}
		}
		return stackedArray;
	}

	/// <summary>
	/// Marks a reel as pinned when all its ServerReel entries are equal and the symbol is in the
	/// high-pay range. vOut[0] is 15 only if reel 0 is pinned and every reel pins the same symbol;
	/// vOut[1] stays 0.
	/// </summary>
	private int[] CheckBigPic() {
		int[] vOut = new int[2];
		vOut [0] = 0;
		vOut [1] = 0;
		ReelList[] reelList = SHModel.inst._ReelList;

		int[] MyReelPin = new int[reelList.Length];
		for (int i = 0; i < reelList.Length; i++) {
			int[] MyReel = reelList [i].ServerReel;
			int MyReelSum = 0;
			for (int j = 0; j < MyReel.Length - 1; j++) {
				MyReelSum += (MyReel [j] == MyReel [j + 1]) ? 0 : 1;
			}
			bool isMyPin = (MyReelSum == 0);
			// Unpinned reels get -1, so a -1 anywhere breaks the all-equal check when reel 0 is
			// pinned.
			MyReelPin [i] = (isMyPin && isHighPay(MyReel [0])) ? MyReel [0] : -1;
		}

		string MyPinString = "MyReelPin : ";
		for (int i = 0; i < MyReelPin.Length; i++) {
			MyPinString += MyReelPin [i].ToString ();
			MyPinString += " ,";
		}
		Debuger.Log (MyPinString);


		// Reel 0 being pinned plus every pair of neighbors being equal means every reel holds the
		// same high-pay symbol.
		if (MyReelPin [0] != -1) {
			int MyPin15Sum = 0;
			for (int i = 0; i < MyReelPin.Length - 1; i++) {
				bool isMyPin15 = (MyReelPin [i] == MyReelPin [i + 1]);
				Debuger.Log ("isMyPin15 = "+ isMyPin15+ "  :"+ i);
				MyPin15Sum += (MyReelPin [i] == MyReelPin [i + 1]) ? 0 : 1;
			}
			Debuger.Log ("MyPin15 = " + MyPin15Sum);
			vOut [0] = (MyPin15Sum == 0) ? 15 : 0;
		}

		Debuger.Log ("vOut[0] = "+ vOut [0]);
		return vOut;
	}

	/// <summary>
	/// Treats HighPayID as an ascending range from its first to its last entry. Any id between
	/// those ends counts, even one not in the array.
	/// </summary>
	bool isHighPay(int MyPrize = 0){
		int[] HighPayID = SHModel.inst.HighPayID;
		int HighPayMin = HighPayID [0];
		int HighPayMax = HighPayID [HighPayID.Length - 1];
		return (MyPrize >= HighPayMin) && (MyPrize <= HighPayMax);
	}
	#endregion
	#region WinLine For Bonus
	/// <summary>
	/// Restarts the big-picture sequence, so any running copy is stopped first.
	/// </summary>
	public void DoBigPic(){
		StopCoroutine ("DoBigPicCoroutine");
		StartCoroutine ("DoBigPicCoroutine");
	}

	/// <summary>
	/// Shows each big picture from GetBigPicLocale in turn, then hands off to WinLine. Outside free
	/// spins it first replaces the PointAdd counter with a new one.
	/// </summary>
	IEnumerator DoBigPicCoroutine(){
		if (isFreeSpinNow == false) {
			NewWinGold ();
		}
		// When any question mark is set, it waits for the question animation plus 0.2 s, then
		// clears every question flag so the reels show real symbols.
		if (hasQuest ()){
			yield return new WaitForSeconds (GetQuestTIme () + 0.2f);
			EndReel ();
		}
		// Pictures are only shown when this spin has a winning line; otherwise it goes straight on
		// to WinLine.
		var bigPicDict = GetBigPicLocale();
		if (bigPicDict.Count > 0 && SHModel.inst.isWinLine) {
			foreach (var locale in bigPicDict.Keys) {
				var bigPicIdSize = bigPicDict[locale];
				foreach (var symbolId in bigPicIdSize.Keys) {
					int imageIdx;
					if (symbolId == SHModel.inst.WildID) {
						// A wild always has width 1, so it uses BigPic[4] and its first image.
						imageIdx = 5 - bigPicIdSize[symbolId];
						MainGameInterface.inst.DoBigPicture (MainGameInterface.inst.BigPic [imageIdx].ItemImage [0], locale);
					} else {
						// Width picks the picture set: width 3 gives BigPic[2]. The symbol id
						// offset by 4 picks the image, so symbol 6 uses ItemImage[2]. A wild under
						// the covered reels is removed first.
						imageIdx = 5 - bigPicIdSize[symbolId];
						MainGameInterface.inst.checkCoveredWildAndDestory(locale,bigPicIdSize[symbolId]);
						MainGameInterface.inst.DoBigPicture (MainGameInterface.inst.BigPic [imageIdx].ItemImage [symbolId-4], locale);
					}

					// Waits half a second per reel covered, so a width-3 picture holds for 1.5 s
					// before the next one.
					yield return new WaitForSeconds (bigPicIdSize[symbolId] * 0.5f);
				}
			}	
		}
		// Win lines always follow, whether or not any picture was shown.
		WinLine ();
	}
	#endregion

	#region DoSlotBonus

	/// <summary>
	/// Setting the flag to false releases whichever free-game coroutine is waiting on its intro
	/// panel.
	/// </summary>
	public void BounsStart() {
		FreeGamePin = false;
	}

	/// <summary>
	/// Changes the music only for feature modes: bonus music when starting, game music otherwise.
	/// </summary>
	void CheckFreeGame(bool isStart = true) {
		if (isFeatureGame()) {
			if (isStart) {
				Audio.inst.BonusGame ();
			} else {
				Audio.inst.MainGame ();
			}
		}
	}

	/// <summary>
	/// WinMode 10, 11 and 12 are the three free-game modes handled in DoFreeGame.
	/// </summary>
	private bool isFeatureGame(){
		int MyMachineMode = SHServerModel.inst._machineBonus.WinMode;
		bool isFeatureGame = (MyMachineMode == 10) || (MyMachineMode == 11) || (MyMachineMode == 12);
		return isFeatureGame;
	}

	/// <summary>
	/// For a feature mode it highlights every bonus symbol for 2 s and then clears the highlights.
	/// In every case it goes on to DoFreeGame, which ends in "OnSlotStop" for other modes.
	/// </summary>
	IEnumerator DoCheckFreeGame() {
		if (isFeatureGame ()) {
			DoBonusPrize ();
			yield return new WaitForSeconds (2);
			View.inst.DoWinPrizeAnimate_Clean ();
			View.inst.DoWinPrizeDefault ();
		}
		DoFreeGame ();
	}

	/// <summary>
	/// Plays the bonus symbol sound once, then marks every reel cell whose ServerReel entry is
	/// BonusID.
	/// </summary>
	void DoBonusPrize() {
		Audio.inst.WinLineSymbo (SHModel.inst.BonusID);
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			ReelList MyReelList = SHModel.inst._ReelList [i];
			for (int j = 0; j < MyReelList.ServerReel.Length; j++) {
				int prizeNo = MyReelList.ServerReel [j];
				if (prizeNo == SHModel.inst.BonusID) {
					View.inst.DoWinPrize (i, j, SHModel.inst.BonusID);
				}
			}	
		}
	}

	/// <summary>
	/// The free games are chained: 10 runs game 1, which then calls DoFreeGame2. That only runs for
	/// 11, else DoFreeGame3, which only runs for 12, else enters "OnSlotStop". So mode 10 plays
	/// game 1 alone.
	/// </summary>
	void DoFreeGame() {
		CheckFreeGame ();
		if (SHServerModel.inst._machineBonus.WinMode == 10) {
			StartCoroutine ("DoFreeGame1_Couroutine");
		} else if (SHServerModel.inst._machineBonus.WinMode == 11) {
			DoFreeGame2 ();
		} else if (SHServerModel.inst._machineBonus.WinMode == 12) {
			DoFreeGame3 ();
		} else {
			inst.FSM.Enter ("OnSlotStop");
		}
	}

	/// <summary>
	/// Shows panel 0 until FreeGamePin is cleared, waits 3 s and removes it, then shows the game-1
	/// win in the count box and waits for the box to close before chaining on.
	/// </summary>
	IEnumerator DoFreeGame1_Couroutine() {
		FreeGamePin = true;
		View.inst.BounsGame (0);

		while (FreeGamePin) {
			yield return null;
		}

		yield return new WaitForSeconds (3);
		View.inst.DeleBounsGame ();

		long MyFreeGame1Point = SHServerModel.inst._machineBonus.MyFreeGame1_WinPoint;
		// CheckWinBox sets isCountBoard to true before its first yield. StartCoroutine runs it up
		// to that point, so the wait loop right after sees true.
		StartCoroutine (CheckWinBox(MyFreeGame1Point));
		while(SHServerModel.inst._States.isCountBoard){
			yield return null;
		}

		DoFreeGame2 ();
	}

	/// <summary>
	/// Ends the wait in DoFreeGame2_Couroutine; the lucky-spin wheel is expected to call this when
	/// it finishes.
	/// </summary>
	public void FreeGameOver(){
		isFreeGameOver = true;
	}

	/// <summary>
	/// Restarts game 2 for mode 11; any other mode passes on to DoFreeGame3.
	/// </summary>
	void DoFreeGame2() {
		if (SHServerModel.inst._machineBonus.WinMode == 11) {
			StopCoroutine ("DoFreeGame2_Couroutine");
			StartCoroutine ("DoFreeGame2_Couroutine");
		} else {
			DoFreeGame3 ();
		}
	}

	/// <summary>
	/// Shows panel 2 and waits for FreeGamePin to clear. It then starts the wheel with the parsed
	/// LuckySpinResult and TotalBet, waits for FreeGameOver, and shows the game-2 win before moving
	/// on.
	/// </summary>
	IEnumerator DoFreeGame2_Couroutine() {
		FreeGamePin = true;
		View.inst.BounsGame (2);

		while (FreeGamePin) {
			yield return null;
		}

		yield return new WaitForSeconds (3);
		View.inst.DeleBounsGame ();

		isFreeGameOver = false;
		// Unboxes the ArrayList filled by S2C_SubGame2RunBAR_Inner into the int array the wheel
		// takes; a non-int entry would throw here.
		int[] luckySpinData = new int[SHServerModel.inst._machineBonus.LuckySpinResult.Count];
		for (int i = 0; i < luckySpinData.Length; i++) {
			luckySpinData [i] = (int)SHServerModel.inst._machineBonus.LuckySpinResult [i];
		}
		MainGameInterface.inst.addWOF (luckySpinData, SHServerModel.inst._machineBonus.TotalBet);
		while (isFreeGameOver == false) {
			yield return null;
		}
		MainGameInterface.inst.DeleWOF ();

		long MyFreeGame2_WinPoint = SHServerModel.inst._machineBonus.MyFreeGame2_WinPoint;
		StartCoroutine (CheckWinBox(MyFreeGame2_WinPoint));
		while(SHServerModel.inst._States.isCountBoard){
			yield return null;
		}
		DoFreeGame3 ();
	}

	public int GetDoFreeGame3Pin() {
		return MyFreeGame3Pin;
	}

	public void DoFreeGame3Pin() {
		MyFreeGame3Pin ++;
		Debuger.Log ("MyFreeGame3Pin = "+ MyFreeGame3Pin);
	}

	void DoFreeGame3Pin_Default() {
		MyFreeGame3Pin = 0;
	}

	/// <summary>
	/// For mode 12, stops any running game-3 coroutine and prepares the stored free-spin results;
	/// DoFreeSpinWinPointSlice then starts the coroutine again.
	/// </summary>
	void DoFreeGame3() {
		if (SHServerModel.inst._machineBonus.WinMode == 12) {
			StopCoroutine ("DoFreeGame3_Couroutine");
			DoFreeSpinArray();
		} else {
			inst.FSM.Enter ("OnSlotStop");
		}
	}


	/// <summary>
	/// Shows panel 1 and waits for FreeGamePin to clear. It then replays each stored free spin
	/// through the normal rotate and win-line path, and finally restores the game and enters
	/// "OnSlotStop".
	/// </summary>
	IEnumerator DoFreeGame3_Couroutine() {
		FreeGamePin = true;

		View.inst.BounsGame (1);

		while (FreeGamePin) {
			yield return null;
		}

		yield return new WaitForSeconds (3);
		View.inst.DeleBounsGame ();

		MainGameInterface.inst.DoFreeSpin(true);

		FreeSpinTotalPoint = 0;
		// The counter shows spins left after the current one. With 5 results it shows 4, then
		// after each start 4, 3, 2, 1, 0.
		int MyPin = MyFreeGame3Pin;
		MainGameInterface.inst.FreeSpinTimeNum ((MyPin-1).ToString());

		NewWinGold();

		// Each pass sets FreeSpinTime and isFreeSpinNow and runs DoFreeSpin, which leads through
		// BarNoPipe to "OnRotate". It waits until DoWinLine clears isFreeSpinNow.
		for (int MyTimes = 0; MyTimes < MyFreeGame3Pin; MyTimes++) {
			DeleteAllFire ();
			SHServerModel.inst._States.FreeSpinTime = MyTimes;
			SHServerModel.inst._States.WinLineShowTimes = 0;
			isFreeSpinNow = true;
			DoFreeSpin (MyTimes);
			MyPin--;
			MainGameInterface.inst.FreeSpinTimeNum (MyPin.ToString());

			// Without DoWinLine reaching its free-spin branch, this loop would never move on.
			while (isFreeSpinNow) {
				yield return null;
			}
		}

		// Ends the running PointAdd counter if one is attached.
		if (gameObject.GetComponent ("PointAdd") != null) {
			gameObject.GetComponent<PointAdd>().DoExit ();
		}

		MainGameInterface.inst.DoFreeSpin(false);
		// Setting WinMode to 0 and FreeSpinTime to -1 makes isFreeSpinState false again for later
		// spins.
		SHServerModel.inst._machineBonus.WinMode = 0;
		SHServerModel.inst._States.FreeSpinTime = -1;

		if (FreeSpinTotalPoint > 0) {
			StartCoroutine (CheckWinBox(FreeSpinTotalPoint));
			// Two seconds into the total-win box, ReLastReel puts back the reel face saved before
			// the free spins.
			Invoke ("ReLastReel", 2f);
			while(SHServerModel.inst._States.isCountBoard){
				yield return null;
			}
		}
			
		inst.FSM.Enter ("OnSlotStop");
	}

	/// <summary>
	/// Turns off the free-spin fire effect on reels 0 to 4.
	/// </summary>
	void DeleteAllFire() {
		for (int i = 0; i < 5; i++) {
			MainGameInterface.inst.FreeSpinFire (false, i);
		}
	}

	/// <summary>
	/// Loads stored spin MyPin into the models as if it were a live result. It copies points, adds
	/// the win to FreeSpinTotalPoint, then runs CheckWinLine and BarNoPipe, which lead to
	/// "OnRotate".
	/// </summary>
	void DoFreeSpin(int MyPin) {
		int[] MyBarNo = SHModel.inst._FreeSpin[MyPin].BarNo;
		int[] MyLineSymbols = SHModel.inst._FreeSpin[MyPin].LineSymbols;
		int[] MyLineCount = SHModel.inst._FreeSpin[MyPin].LineCount;
		int[] MyLineWin = SHModel.inst._FreeSpin[MyPin].LineWin;

		SHServerModel.inst._machineBonus.RealNowPoint = SHModel.inst._FreeSpin [MyPin].NowPoint;
		SHServerModel.inst._machineBonus.RealWinPoint = SHModel.inst._FreeSpin [MyPin].WinPoint;

		FreeSpinTotalPoint += SHModel.inst._FreeSpin [MyPin].WinPoint;

		// Mode 999 in both models makes isFreeSpinState true, which changes reel timing, symbol
		// strips and win display.
		SHServerModel.inst._machineBonus.WinMode = 999;
		SHModel.inst.WinMode = 999;

		CheckWinLine (MyBarNo, MyLineSymbols, MyLineCount, MyLineWin);
		BarNoPipe (MyBarNo);
	}

	/// <summary>
	/// Copies the collected results into SHModel._FreeSpin; every entry must be a FreeSpin or the
	/// cast throws.
	/// </summary>
	void DoFreeSpinArray(){
		Debuger.Log ("FreeSpinArray = "+ FreeSpinArray.Count);

		FreeSpin [] FSM2FreeSpin = new FreeSpin[FreeSpinArray.Count];
		for (int i = 0; i < FSM2FreeSpin.Length; i++) {
			FSM2FreeSpin [i] = (FreeSpin)FreeSpinArray [i];
		}
		SHModel.inst._FreeSpin = FSM2FreeSpin;

		DoFreeSpinWinPointSlice ();
	}

	/// <summary>
	/// Keeps only the positive spin wins, in order. For example wins 0, 120, 0, 40 give [120, 40],
	/// stored as WinPointSlice.
	/// </summary>
	void DoFreeSpinWinPointSlice() {
		ArrayList WinPointSliceArray = new ArrayList ();
		for (int i = 0; i < SHModel.inst._FreeSpin.Length; i++) {
			long MyFreeSpinWinPoint = SHModel.inst._FreeSpin[i].WinPoint;
			if (MyFreeSpinWinPoint > 0) {
				WinPointSliceArray.Add (MyFreeSpinWinPoint);
			}
		}

		long[] WinPointSlice = new long[WinPointSliceArray.Count];
		for (int i = 0; i < WinPointSliceArray.Count; i++) {
			WinPointSlice [i] = (long)WinPointSliceArray [i];
		}

		SHServerModel.inst._machineBonus.WinPointSlice = WinPointSlice;
		// Starting game 3 here means it only runs once the free-spin array and slices are ready.
		StartCoroutine ("DoFreeGame3_Couroutine");
	}

	#endregion

	#region JP

	/// <summary>
	/// Modes 6 to 8 run the JPID sequence first, and every other mode goes straight to
	/// DoCheckFreeGame; both paths end in DoCheckFreeGame.
	/// </summary>
	void DoJP(){
		int MyWinMode = SHServerModel.inst._machineBonus.WinMode;

		if (MyWinMode >= 6 && MyWinMode <= 8) {
			StopCoroutine ("DoJP_Couroutine");
			StartCoroutine ("DoJP_Couroutine");
		} else {
			StopCoroutine ("DoCheckFreeGame");
			StartCoroutine ("DoCheckFreeGame");
		}
	}

	/// <summary>
	/// Highlights the JPID cells for 2 s, plays a 3 s intro, then shows MyJP_WinPoint in its count
	/// board for 6 s before going on to the free-game check.
	/// </summary>
	IEnumerator DoJP_Couroutine() {
		DoJPPrize ();
		yield return new WaitForSeconds (2);
		View.inst.DoWinPrizeAnimate_Clean ();
		View.inst.DoWinPrizeDefault ();
		Audio.inst.CountBoard ();
		MainGameInterface.inst.DoJP (true);

		yield return new WaitForSeconds (3);
		MainGameInterface.inst.DoJP (false);

		long MyJP_Point = SHServerModel.inst._machineBonus.MyJP_WinPoint;
		string JP_String = pipe.GetStringFromNumber (MyJP_Point);
		MainGameInterface.inst.DoJP_CountBoard (true, MyJP_Point);
		Audio.inst.CountBoard (); Audio.inst.Gold (); Audio.inst.CountBoard_Laugh ();
		yield return new WaitForSeconds (6);
		MainGameInterface.inst.DoJP_CountBoard (false, 0);
		Audio.inst.StopGold ();
		StopCoroutine ("DoCheckFreeGame");
		StartCoroutine ("DoCheckFreeGame");
	}

	/// <summary>
	/// Plays the JPID sound, then marks every reel cell whose ServerReel entry is JPID.
	/// </summary>
	void DoJPPrize() {
		Audio.inst.WinLineSymbo (SHModel.inst.JPID);
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			ReelList MyReelList = SHModel.inst._ReelList [i];
			for (int j = 0; j < MyReelList.ServerReel.Length; j++) {
				int prizeNo = MyReelList.ServerReel [j];
				if (prizeNo == SHModel.inst.JPID) {
					View.inst.DoWinPrize (i, j, SHModel.inst.JPID);
				}
			}	
		}
	}

	#endregion

	#region Quest

	/// <summary>
	/// Clears the old question flags, then runs the question-mark rules on the raw result. Each
	/// kept row r becomes ServerReelQuestion[2 - r], which matches the reversed order BarNoPipe
	/// uses for ServerReel.
	/// </summary>
	void CheckQuest(int[] BarNo, bool isWinLine) {
		CheckQuestDefault ();

		bool isQuest = GetQuestLocale(BarNo, SHModel.inst.WildID, isWinLine, ref outArrayList);
		if (isQuest) {
			for (int i = 0; i < outArrayList.Count; i++) {
				var groupListLength = ((ArrayList)outArrayList [i]).Count;
				if( groupListLength > 0) {
					int Max = ((ArrayList)outArrayList [i]).Count;
					for( int j = 0; j < Max; j++) {
						// For example, row 0 (top in faceData) sets index 2 and row 2 sets index
						// 0.
						int reverseIndex = 2 - (int)((ArrayList)outArrayList [i])[j];
						SHModel.inst._ReelList [i].ServerReelQuestion [reverseIndex] = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// faceData holds 15 symbols in rows of five, with reel x and row y at x + y * 5.
	/// </summary>
	bool GetQuestLocale(int[] faceData, int wildID, bool hasWin, ref ArrayList outArrayList) {
		var symbolCountInCenterRowDict = new Dictionary<int,int> ();
		var wildSymbolHasInEachReel = new bool[5];

		// Counts symbols in reels 0 to 2 over all three rows, skipping JPID.
		for (int j = 0; j < 3; j++) {
			for (int i = 0; i < 3; i++) {
				if (faceData [j + i * 5] == SHModel.inst.JPID) {
					// JP 不列入計算
					continue;
				} 
				if (symbolCountInCenterRowDict.ContainsKey (faceData [j + i * 5]) == false) {
					symbolCountInCenterRowDict.Add (faceData [j + i * 5], 0);
				}
				symbolCountInCenterRowDict [faceData [j + i * 5]] += 1;
			}
		}

		// Records, for each of the five reels, whether a wild shows in any of its three rows.
		for (int x = 0; x < 5; x++) {
			wildSymbolHasInEachReel [x] = false;
			for (int y = 0; y < 3; y++) {
				if (faceData [x + y * 5] == wildID) {
					wildSymbolHasInEachReel [x] = true;
				}
			}
		}

		// Tries each symbol seen at least 3 times in that 3 by 3 block and returns true on the
		// first one that QuestionCheck accepts.
		foreach (var symbolKey in symbolCountInCenterRowDict.Keys) {
			if (symbolCountInCenterRowDict [symbolKey] >= 3) {
				//There is three same symbol in the center row. 
				if (QuestionCheck (faceData, symbolKey, hasWin, wildSymbolHasInEachReel, ref outArrayList)) {
					//There is three same symbol in the center row that should trigger question mark. 
					return true;
				}
			}
		}
		return false;
	}

	/**
		outArrayList means is (row list in reel) 
	*/
	bool QuestionCheck(int[] faceData, int stackedSymbol, bool hasWin, bool[] hasWildSymbolReel, ref ArrayList outArrayList) {
		// Rebuilds outArrayList with one list per reel. A reel keeps the rows of a vertical run of
		// stackedSymbol that includes the center row: all three rows, top and center, or center
		// and bottom. Top and bottom alone give nothing. The wild rules below then decide whether
		// the marks stay.
		if (outArrayList == null) {
			outArrayList = new ArrayList();
		}
		outArrayList.Clear ();
		for (int i = 0; i < 5; i++) {
			outArrayList.Add (new ArrayList ());
		}

		for (int i = 0; i < 5; i++) {
			((ArrayList)outArrayList [i]).Clear ();
			var topRowSymbolInReel = faceData [i];
			var centerRowSymbolInReel = faceData [i + 5];
			var bottomRowSymbolInReel = faceData [i + 10];
			if (topRowSymbolInReel == stackedSymbol && centerRowSymbolInReel == stackedSymbol && bottomRowSymbolInReel == stackedSymbol) {
				((ArrayList)outArrayList [i]).Add (0);
				((ArrayList)outArrayList [i]).Add (1);
				((ArrayList)outArrayList [i]).Add (2);
			}
			else if (topRowSymbolInReel == stackedSymbol && centerRowSymbolInReel == stackedSymbol) {
				((ArrayList)outArrayList [i]).Add (0);
				((ArrayList)outArrayList [i]).Add (1);
			}
			else if (centerRowSymbolInReel == stackedSymbol && bottomRowSymbolInReel == stackedSymbol) {
				((ArrayList)outArrayList [i]).Add (1);
				((ArrayList)outArrayList [i]).Add (2);
			}
		}
			
		//1. If there is only 1 wild, this wild must in reel 2 or 3. 
		//2. If there is 3 or more stacked symbol, wild symbol no need to be considered.
		var result = false;
		// Threshold for rows added up over reels 0 to 2; for example a full reel 0 (3) plus top
		// and center on reel 1 (2) gives 5, which passes.
		int minAcceptedSymbolACountPerReel = 4;
		// No wild on reels 1 and 2, a win, and enough rows: the marks stay. Reel 4 is dropped when
		// reel 3 has no marks and no wild.
		if (hasWildSymbolReel[1] == false && hasWildSymbolReel[2] == false && hasWin == true && 
			((ArrayList)outArrayList [0]).Count + ((ArrayList)outArrayList [1]).Count + ((ArrayList)outArrayList [2]).Count >= minAcceptedSymbolACountPerReel) {
			if (((ArrayList)outArrayList [3]).Count == 0 && hasWildSymbolReel [3] == false) {
				((ArrayList)outArrayList [4]).Clear ();
			}
			result = true;
		}
		else if ( hasWildSymbolReel[1] == false && hasWildSymbolReel[2] == false &&
			((ArrayList)outArrayList [0]).Count + ((ArrayList)outArrayList [1]).Count + ((ArrayList)outArrayList [2]).Count >= minAcceptedSymbolACountPerReel) {
			((ArrayList)outArrayList [3]).Clear ();
			((ArrayList)outArrayList [4]).Clear ();
			result = true;
		}
		else if ( hasWildSymbolReel[1] == true && hasWildSymbolReel[2] == true &&
			((ArrayList)outArrayList [0]).Count == 3) {
			if (((ArrayList)outArrayList [3]).Count == 0 && hasWildSymbolReel [3] == false) {
				((ArrayList)outArrayList [4]).Clear ();
			}
			result = true;
		}
		else if (hasWildSymbolReel[1] == true && 
			((ArrayList)outArrayList [0]).Count + ((ArrayList)outArrayList [2]).Count >= minAcceptedSymbolACountPerReel) {
			if (((ArrayList)outArrayList [3]).Count == 0 && hasWildSymbolReel [3] == false) {
				((ArrayList)outArrayList [4]).Clear ();
			}
			result = true;
		}
		else if (hasWildSymbolReel[2] == true && 
			((ArrayList)outArrayList [0]).Count + ((ArrayList)outArrayList [1]).Count >= minAcceptedSymbolACountPerReel) {
			if (((ArrayList)outArrayList [3]).Count == 0 && hasWildSymbolReel [3] == false) {
				((ArrayList)outArrayList [4]).Clear ();
			}
			result = true;
		}
		else if (hasWildSymbolReel [0] == true || hasWildSymbolReel [1] == true || hasWildSymbolReel [2] == true){
			if (((ArrayList)outArrayList [0]).Count == 3 || ((ArrayList)outArrayList [1]).Count == 3 || ((ArrayList)outArrayList [2]).Count == 3)
			{
				if (((ArrayList)outArrayList [3]).Count == 0 && hasWildSymbolReel [3] == false) {
					((ArrayList)outArrayList [4]).Clear ();
				}
				result = true;
			} else {
				result = false;
			}
		}

		// On rejection every list is emptied, so the next symbol tried starts clean.
		if (result == false) {
			for (int i = 0; i < 5; i++) {
				((ArrayList)outArrayList [i]).Clear ();
			}
		}
		return result;
	}

	/// <summary>
	/// A win is not normal once it reaches 8 times the last total bet; with LastTotalBet 100, a win
	/// of 800 or more.
	/// </summary>
	bool isNotNormalWin(long MyWinPoint) {
		long MyTotalBet = SHServerModel.inst._machineBonus.LastTotalBet;
		long BigWin = MyTotalBet * 8;
		long MegaWin = MyTotalBet * 20;

		// With LastTotalBet 0 the threshold is 0, so any win at or above zero counts as not
		// normal.
		return (MyWinPoint >= BigWin);
	}

	#endregion

	#region BoardShow

	/// <summary>
	/// Shows a win in one of three count boxes for 8 s, picked from the last total bet, then clears
	/// isCountBoard so waiting coroutines go on.
	/// </summary>
	IEnumerator CheckWinBox(long MyWinPoint) {

		// Set before the first yield so a caller polling right after StartCoroutine already sees
		// true.
		SHServerModel.inst._States.isCountBoard = true;
		long MyTotalBet = SHServerModel.inst._machineBonus.LastTotalBet;
		long BigWin = MyTotalBet * 8;
		long MegaWin = MyTotalBet * 20;

		float CountBoardWait = 8f;

		Audio.inst.CountBoard ();
		Audio.inst.Gold_DeLay ();
		Audio.inst.CountBoard_Laugh ();

		// With a total bet of 50, a win of 1000 or more shows the mega box, 400 to 999 the big
		// box, and anything lower the bonus box.
		if (MyWinPoint >= MegaWin) {
			MainGameInterface.inst.DoMegaWin_Count (true, MyWinPoint);
			yield return new WaitForSeconds (CountBoardWait);
			MainGameInterface.inst.DoMegaWin_Count (false, 0);
		} else if (MyWinPoint >= BigWin && MyWinPoint < MegaWin) {
			MainGameInterface.inst.DOBigWin_Count (true, MyWinPoint);
			yield return new WaitForSeconds (CountBoardWait);
			MainGameInterface.inst.DOBigWin_Count (false, 0);
		} else {
			MainGameInterface.inst.DOBnusWin_Count (true, MyWinPoint);
			yield return new WaitForSeconds (CountBoardWait);
			MainGameInterface.inst.DOBnusWin_Count (false, 0);
		}
		SHServerModel.inst._States.isCountBoard = false;
		Audio.inst.StopGold ();
	}

	#endregion
	#region CheckBoard
	/// <summary>
	/// Restarts DoCheckNormalCountBoard by name, so only one copy runs.
	/// </summary>
	void CheckNormalCountBoard() {
		StopCoroutine ("DoCheckNormalCountBoard");
		StartCoroutine ("DoCheckNormalCountBoard");
	}
	#endregion

	#region isBonus

	void isBonusSetDefault() {
		for (int i = 0; i < isBonus.Length; i++) {
			isBonus [i] = false;
		}
	}

	/// <summary>
	/// Sets each reel's isBonus flag when any of its ServerReel entries is BonusID.
	/// </summary>
	public void ReelBonus_Check(){
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			ReelList MyReelList = SHModel.inst._ReelList [i];
			int MyBonus = 0;
			for (int j = 0; j < MyReelList.ServerReel.Length; j++) {
				int prizeNo = MyReelList.ServerReel [j];
				MyBonus += (prizeNo == SHModel.inst.BonusID) ? 1 : 0;
			}
			isBonus [i] = (MyBonus >= 1);
		}
	}

	/// <summary>
	/// Recomputes the flags and checks the two reels before ReelNo; the default 3 checks reels 1
	/// and 2. isReelNo must also be true.
	/// </summary>
	public bool isReelBonusOut(bool isReelNo, int ReelNo = 3){
		ReelBonus_Check ();
		bool vOut = (isBonus[ReelNo - 2 ]) && (isBonus[ReelNo - 1 ]) && isReelNo;
		return vOut;
	}

	/// <summary>
	/// Counts JPID over reels 0 to ReelNo inclusive and accepts a total of 4 to 7. A negative
	/// ReelNo counts no reels and gives false.
	/// </summary>
	public bool isReelJackPotOut(bool isReelNo, int ReelNo = 0) {
		ReelNo += 1;
		int MyJPCount = 0;
		for (int j = 0; j < ReelNo; j++) {
			int[] MyReel = SHModel.inst._ReelList [j].ServerReel;
			for(int i = 0; i < MyReel.Length; i++) {
				MyJPCount += (MyReel [i] == SHModel.inst.JPID ) ? 1 : 0;
			}
		}

		// With ReelNo 2, for example, two JPID symbols on each of reels 0 and 1 give 4, which
		// passes.
		bool isOut = (MyJPCount >= 4 && MyJPCount <8 && isReelNo);
		return isOut;
	}

	/// <summary>
	/// Starts all reels: clears wild pictures in free spins, gives each reel a new ReelRotate,
	/// starts the spin sound and restarts the outro watcher.
	/// </summary>
	public void SlotRotate() {
		isChooseStop = false;
		int MyRotateTimes = SHModel.inst._ReelList.Length;

		if (isFreeSpinState ()) {
			MainGameInterface.inst.CleanWildBigPicture ();
		}
	
		for (int i = 0; i < MyRotateTimes; i++) {
			SlotRotateRoll (i);
		}

		Audio.inst.Rotating ();
		StopCoroutine ("DoSlotRotateOutro");
		StartCoroutine ("DoSlotRotateOutro");
	}

	/// <summary>
	/// Waits until every reel's remaining rotate count adds up to zero, stops sounds and box
	/// effects, and waits SlotStopDelay. Outside free spins it then saves the reel face, and it
	/// enters "OnSlotShow".
	/// </summary>
	IEnumerator DoSlotRotateOutro() {
		while (isRotatingNow ()) {
			yield return null;
		}

		Audio.inst.StopRotating ();
		Audio.inst.DeleteBoxAudio ();
		View.inst.DoBoxWrap_Clean ();

		// The saved face is not overwritten in free spins, so ReLastReel can later put back the
		// board from before the feature.
		yield return new WaitForSeconds (SHModel.inst.SlotStopDelay);
		if (!isFreeSpinState ()) {
			DoSaveLastReel ();
		}
		FSM.Enter ("OnSlotShow");
	}

	/// <summary>
	/// Ends any ReelRotate still on the reel before adding a new one, so a reel never runs two at
	/// once.
	/// </summary>
	void SlotRotateRoll(int ReelNo) {
		if (Game_Item.inst.targetObject [ReelNo].GetComponent<ReelRotate> () != null) {
			Game_Item.inst.targetObject [ReelNo].GetComponent<ReelRotate> ().Exit ();
		}
		ReelRotate MyReelRotate = Game_Item.inst.targetObject[ReelNo].AddComponent<ReelRotate>();
		MyReelRotate.ReelNo = ReelNo;
	}

	/// <summary>
	/// Copies each reel's Reel into LastReel element by element; LastReel must be at least as long
	/// as Reel.
	/// </summary>
	void DoSaveLastReel() {
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			int[] tempSlotFace = SHModel.inst._ReelList[i].Reel;
			for (int j = 0; j < tempSlotFace.Length; j++) {
				SHModel.inst._ReelList[i].LastReel[j] = tempSlotFace[j];
			}
		}
	}

	/// <summary>
	/// Clears wild and big pictures, redraws each reel from LastReel and copies LastReel back into
	/// Reel, so the model matches the screen.
	/// </summary>
	void ReLastReel() {
		MainGameInterface.inst.CleanWildBigPicture ();
		MainGameInterface.inst.DeleBigPicture ();
		for (int ReelNo = 0; ReelNo < SHModel.inst._ReelList.Length; ReelNo++) {
			View.inst.DoRotate (ReelNo, SHModel.inst._ReelList[ReelNo].LastReel, falseGroup, 2);
			for (int i = 0; i < SHModel.inst._ReelList[ReelNo].Reel.Length; i++) {
				SHModel.inst._ReelList [ReelNo].Reel [i] = SHModel.inst._ReelList [ReelNo].LastReel [i];
			}
		}
	}

	/// <summary>
	/// Always false outside "MainGameScene". Otherwise it reports whether the reel's picture slot
	/// has a child with the given name.
	/// </summary>
	public bool isBigPicNow(int ReelNo, string BigPicName) {
		if (SHServerModel.inst._States.FSMState != "MainGameScene") {
			return false;
		}
		int BigPicCount = 0;
		Transform MyBigPic = MainGameInterface.inst.BigPicTarget.transform.GetChild (ReelNo);
		for (int i = 0; i < MyBigPic.childCount; i++) {
			BigPicCount += (MyBigPic.GetChild (i).name == BigPicName) ? 1 : 0;
		}

		return (BigPicCount >= 1);
	}

	/// <summary>
	/// Auto is on when counted spins remain or unlimited auto is set.
	/// </summary>
	bool isAuto() {
		return SHServerModel.inst._Auto.AutoSpinTimes >= 1 || SHServerModel.inst._Auto.isAuto;
	}

	/// <summary>
	/// True only while auto is on and the buttons are locked, meaning a spin or win display is in
	/// progress.
	/// </summary>
	bool isAutoAndRunning() {
		bool isNowAutoAndRunning = !isBtnEnable () && isAuto ();
		return isNowAutoAndRunning;
	}

	/// <summary>
	/// True during a replayed free spin (WinMode 999) or while FreeSpinTime holds a spin index
	/// instead of -1.
	/// </summary>
	public bool isFreeSpinState() {
		return SHServerModel.inst._machineBonus.WinMode == 999 || SHServerModel.inst._States.FreeSpinTime != -1;
	}

	/// <summary>
	/// The reels count as moving while any rotate count is positive.
	/// </summary>
	public bool isRotatingNow() {
		int vOut = 0;
		int[] SlotRotateTime = SHServerModel.inst._States.SlotRotateTime;
		for( int i = 0; i < SlotRotateTime.Length; i++ ) {
			vOut += SlotRotateTime[i];
		}
		return vOut > 0;
	}

	/// <summary>
	/// Fills every reel with random symbols and redraws it.
	/// </summary>
	void ReelSetDefault() {
		int vMax = SHModel.inst._ReelList.Length; 
		for (int i = 0; i < vMax; i++) {
			DefaultRandomReel (i);
		}
	}

	void DefaultRandomReel(int ReelNo) {
		int vMax = SHModel.inst._ReelList[ReelNo].Reel.Length; 
		for (int i = 0; i < vMax; i++) {
			SHModel.inst._ReelList[ReelNo].Reel[i] = GetRandomNo();
		}
		View.inst.DoRotate (ReelNo, SHModel.inst._ReelList[ReelNo].Reel, falseGroup, 2);
	}

	/// <summary>
	/// Picks from 0 up to but not including PrizeImgLength - 5.
	/// </summary>
	public int GetRandomNo() {
		int vOut = 0;
		int vMax = SHModel.inst.PrizeImgLength - 5;
		int RandomNo = Random.Range (vOut, vMax);
		if (!inst.isFreeSpinState()) {
			// Outside free spins, Random.Range(0, 10) gives 8 or 9 two times in ten, and then the
			// symbol becomes 11.
			RandomNo = (Random.Range (0, 10) >= 8) ? 11 : RandomNo;
		}
		return RandomNo;
	}

	/// <summary>
	/// True when any reel has any question flag set from CheckQuest.
	/// </summary>
	public bool hasQuest() {
		int MyCount = 0;
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			for (int j = 0; j < SHModel.inst._ReelList [i].ServerReelQuestion.Length; j++) {
				MyCount += SHModel.inst._ReelList [i].ServerReelQuestion [j] ? 1 : 0;
			}
		}
		return (MyCount >= 1);
	}

	/// <summary>
	/// Clears both the displayed and the server question flags on every reel.
	/// </summary>
	void EndReel() {
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			for (int j = 0; j < SHModel.inst._ReelList [i].ReelQuestion.Length; j++) {
				SHModel.inst._ReelList [i].ReelQuestion [j] = false;
			}
			for (int j = 0; j < SHModel.inst._ReelList [i].ServerReelQuestion.Length; j++) {
				SHModel.inst._ReelList [i].ServerReelQuestion [j] = false;
			}
		}
	}

	/// <summary>
	/// Maps a reel number to an index into SlotBodyRotate for free-spin timing, picked by
	/// FreeSpinTime.
	/// </summary>
	int FreeSpinReelMax(int ReelNo) {
		int vOut = 4;
		int MyMode = SHServerModel.inst._States.FreeSpinTime;

		if (MyMode == 0) {
			switch (ReelNo) {
			case 4: vOut = 0;
				break;
			case 0: vOut = 1;
				break;
			case 1: vOut = 2;
				break;
			case 2: vOut = 3;
				break;
			case 3: vOut = 4;
				break;
			}
		} else if (MyMode == 1) {
			switch (ReelNo) {
			case 3: vOut = 0;
				break;
			case 0: vOut = 1;
				break;
			case 1: vOut = 2;
				break;
			case 2: vOut = 3;
				break;
			case 4: vOut = 4;
				break;
			}
		} else if (MyMode == 2) {
			switch (ReelNo) {
			case 2: vOut = 0;
				break;
			case 0: vOut = 1;
				break;
			case 1: vOut = 2;
				break;
			case 3: vOut = 3;
				break;
			case 4: vOut = 4;
				break;
			}
		} else if (MyMode == 3) {
			switch (ReelNo) {
			case 1: vOut = 0;
				break;
			case 0: vOut = 1;
				break;
			case 2: vOut = 2;
				break;
			case 3: vOut = 3;
				break;
			case 4: vOut = 4;
				break;
			}
		} else if (MyMode == 4) {
			// FreeSpinTime 4 keeps each reel on its own index. Any value not listed, such as -1 or
			// 6, gives index 4 for every reel.
			vOut = ReelNo;
		} else if (MyMode == 5) {
			// FreeSpinTime 5 shares index 0 between reels 0 and 1 and moves the others down by
			// one.
			switch (ReelNo) {
			case 0: vOut = 0;
				break;
			case 1: vOut = 0;
				break;
			case 2: vOut = 1;
				break;
			case 3: vOut = 2;
				break;
			case 4: vOut = 3;
				break;
			}
		}

		return vOut;
	}

	#endregion

	#region DoAudio

	/// <summary>
	/// Looks at the displayed Reel, not ServerReel. Reel 1 needs a bonus on reel 1, reel 2 on reels
	/// 1 and 2, reel 3 on reels 1 to 3; any other reel gives false.
	/// </summary>
	public bool CheckBonusAudio(int ReelNo){
		if (ReelNo == 1 && DoCheckBonusAudio (ReelNo)) {
			return true;
		}
		if (ReelNo == 2 && DoCheckBonusAudio (ReelNo-1) && DoCheckBonusAudio (ReelNo)) {
			return true;
		}
		if (ReelNo == 3 && DoCheckBonusAudio (ReelNo-2) && DoCheckBonusAudio (ReelNo-1) && DoCheckBonusAudio (ReelNo)) {
			return true;
		}

		return false; 
	}

	bool DoCheckBonusAudio(int ReelNo){
		int MyCount = 0;
		for (int i = 0; i < SHModel.inst._ReelList [ReelNo].Reel.Length; i++) {
			int prizeNo = SHModel.inst._ReelList [ReelNo].Reel [ i ];
			MyCount += (prizeNo == SHModel.inst.BonusID) ? 1 : 0;
		}
		bool vOut = (MyCount >= 1);
		return vOut;
	}



	/// <summary>
	/// Reels 0 to 2 need a JPID on that reel.
	/// </summary>
	public bool CheckJackpotAudio(int ReelNo){
		if (ReelNo <= 2 && DoCheckJackpotAudio (ReelNo)) {
			return true;
		}
		// Reel 3 also needs at least two JPID over reels 0 to 2.
		if (ReelNo == 3 && (CheckJackpotCount(0) + CheckJackpotCount(1) + CheckJackpotCount(2)) >= 2 && DoCheckJackpotAudio (ReelNo)) {
			return true;
		}
		// Reel 4 also needs at least six JPID over all five reels.
		if (ReelNo == 4 && (CheckJackpotCount(0) + CheckJackpotCount(1) + CheckJackpotCount(2) + CheckJackpotCount(3) + CheckJackpotCount(4 )) >= 6 && DoCheckJackpotAudio (ReelNo)) {
			return true;
		}

		return false; 
	}

	bool DoCheckJackpotAudio(int ReelNo){
		bool vOut = (CheckJackpotCount (ReelNo) >= 1);
		return vOut;
	}

	int CheckJackpotCount(int ReelNo){
		int MyCount = 0;
		for (int i = 0; i < SHModel.inst._ReelList [ReelNo].Reel.Length; i++) {
			int prizeNo = SHModel.inst._ReelList [ReelNo].Reel [ i ];
			MyCount += (prizeNo == SHModel.inst.JPID) ? 1 : 0;
		}
		return MyCount;
	}

	#endregion

	#region Normal Function

	/// <summary>
	/// Clears everything left from the previous spin: win counter, sounds, named coroutines, line
	/// and prize marks, question flags, bonus flags and the game-3 counter. It saves points and
	/// leaves NowPoint matching the real balance.
	/// </summary>
	void SpinDefault() {
		// 設置 Spin 面板使其可以修改
		View.inst.BetText(false);

		ByeWinGold ();
		Audio.inst.StopGold ();
		Audio.inst.PointAdd (false);

		// isCarousel is cleared before SaveLastPoint below, so that call also syncs NowPoint.
		SHServerModel.inst._States.isCarousel = false;
		StopCoroutine ("WinLineLoop");
		StopCoroutine ("DoWinLine");	StopCoroutine ("DoSlotRotate");
		StopCoroutine ("EndReel");	StopCoroutine ("DoSlotRotateRoll");
		StopCoroutine ("DoBigPicCoroutine");	StopCoroutine ("DoFreeGame1_Couroutine");
		StopCoroutine ("DoFreeGame2_Couroutine");	StopCoroutine ("DoFreeGame3_Couroutine");
		StopCoroutine ("DoJP_Couroutine");	StopCoroutine ("CheckWinBox");
		StopCoroutine ("DoCheckNormalCountBoard");	StopCoroutine ("WinLineCountBoxAnimation");
		StopCoroutine ("PointAdd_Coroutine");

		WinLineClose ();
		CheckQuestDefault ();
		View.inst.DoWinPrizeDefault ();
		SHModel.inst.isLine = false;
		isBonusSetDefault ();
		DoFreeGame3Pin_Default ();	View.inst.CleanWinLineCountBox ();
		SaveLastPoint();

		// Putting FreeSpinTime back to -1 is one of the conditions for isFreeSpinState to be
		// false.
		SHServerModel.inst._States.FreeSpinTime = -1;
		SHServerModel.inst._machineBonus.WinPoint = 0;
		SHServerModel.inst._machineBonus.NowPoint = SHServerModel.inst._machineBonus.RealNowPoint;

		FreeSpinArray.Clear ();
	}

	/// <summary>
	/// Saves the real balance and last win, zeroes the per-feature win points, and syncs the shown
	/// balance unless isCarousel is set.
	/// </summary>
	public void SaveLastPoint() {
		MachineBonus MyMachineBonus = SHServerModel.inst._machineBonus;
		SHServerModel.inst._machineBonus.LastPoint = MyMachineBonus.RealNowPoint;
		// While isCarousel is true, NowPoint keeps its shown value instead of jumping to the real
		// balance.
		if (!SHServerModel.inst._States.isCarousel) {
			SHServerModel.inst._machineBonus.NowPoint = SHServerModel.inst._machineBonus.RealNowPoint;
		}
		SHServerModel.inst._machineBonus.LastWinPoint = MyMachineBonus.WinPoint;
		SHServerModel.inst._machineBonus.MyJP_WinPoint = 0;
		SHServerModel.inst._machineBonus.MyFreeGame1_WinPoint = 0;
		SHServerModel.inst._machineBonus.MyFreeGame2_WinPoint = 0;
		SHServerModel.inst._machineBonus.MyFreeGame3_WinPoint = 0;
	}

	void CheckQuestDefault() {
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			for (int j = 0; j < SHModel.inst._ReelList[i].ServerReelQuestion.Length; j++) {
				SHModel.inst._ReelList[i].ServerReelQuestion[j] = false;
			}
		}
	}

	/// <summary>
	/// Stores the spin button state and updates its look; onSpaceKey only acts on 0 and 2.
	/// </summary>
	public void SpinBtn(int type) {
		SHServerModel.inst._States.SpinState = type;
		MainGameInterface.inst.MainGameSpinState (type);
	}

	/// <summary>
	/// Space spins in state 0 and stops in state 2; other states ignore it.
	/// </summary>
	void onSpaceKey() {
		switch (SHServerModel.inst._States.SpinState) {
		case 0:
			Debuger.Log("Runbar");
			RunBar();
			break;
		case 2:
			Debuger.Log("StopRunBar");
			StopRunBar();
			break;
		}
	}

	void NotEnoughPoint() {
		Alert.inst.NoMoney();
	}

	/// <summary>
	/// Starts a spin unless the info panel is open. It checks the balance against TotalBet, marks
	/// an auto run and sends one request.
	/// </summary>
	public void RunBar() {
		if (Alert.inst.isInfo ()) {
			return;
		}

		SHServerModel.inst._States.isCarousel = false;
		long MyMachinePoint = SHServerModel.inst._machineBonus.RealNowPoint;
		long GameMachinePoint = SHServerModel.inst._machineBonus.TotalBet;

		// 點數檢查
		if (MyMachinePoint < GameMachinePoint) {
			// Without enough points it warns, stops the win-line loop and forces auto off, so an
			// auto run ends here.
			NotEnoughPoint ();
			StopCoroutine ("WinLineLoop");
			MainGameAuto (true);
			return;
		}

		// isAutoAndPlay locks the bet and auto controls while auto spins run.
		if ((SHServerModel.inst._Auto.AutoSpinTimes > 0 ||SHServerModel.inst._Auto.isAuto)) {
			SHServerModel.inst._Auto.isAutoAndPlay = true;
		}

		// RunbarSendTime works as a one-request latch. The request goes only when it is 0, and
		// further calls send nothing until something sets it back to 0.
		if (SHServerModel.inst._States.RunbarSendTime == 0) {
			//確認可以執行RunBar之後才會保存
			SaveLastPoint ();

			SHServerModel.inst._States.RunbarSendTime ++;
			SpinBtn (1);
			SpinDefault ();

			SHNetWork.inst.C2S_RunBar ();
			Audio.inst.BTN_Spin ();
		}
	}

	/// <summary>
	/// Cancels the auto run and shortens the reels, then sets button state 3.
	/// </summary>
	public void StopRunBar() {
		SHServerModel.inst._Auto.isAutoAndPlay = false;
		Audio.inst.BTN_Click ();
		SlotStop ();
		SpinBtn (3);
	}

	/// <summary>
	/// Forces auto off and cuts each reel's remaining rotate count to at most 5, so 90 becomes 5
	/// while 3 stays 3.
	/// </summary>
	public void SlotStop() {
		MainGameAuto (true);
		Debuger.Log ("SlotStop");
		for (int i = 0; i < SHServerModel.inst._States.SlotRotateTime.Length; i++) {
			if (SHServerModel.inst._States.SlotRotateTime[i] > 5) {
				SHServerModel.inst._States.SlotRotateTime [i] = 5;
			}
		}
	}

	/// <summary>
	/// True only when there are no big pictures to show (or no winning line). Single-cell prize
	/// animations are skipped whenever big pictures cover the reels. It rebuilds the map on every
	/// call.
	/// </summary>
	bool isDoPrizeAnimation(){
		int MyCount = 0;
		var bigPicDict = GetBigPicLocale ();
		if (bigPicDict.Count > 0 && SHModel.inst.isWinLine) {
			foreach (var locale in bigPicDict.Keys) {
				int imageIdx = 5 - locale;
				MyCount += 1;
			}
		}
		return MyCount == 0;
	}

	/// <summary>
	/// Resets the count-board counter (and PointAddTimes outside free spins), records which lines
	/// won, and restarts DoWinLine.
	/// </summary>
	public void WinLine() {
		SHServerModel.inst._States.CheckNormalCountBoardTimes = 0;
		if(!isFreeSpinNow)
		{
			SHServerModel.inst._States.PointAddTimes = 0;
		}
		// Sized from MachineLine, so _WinLine must hold at least that many lines.
		WinLineSend = new bool[SHModel.inst.MachineLine];
		for (int i = 0; i < SHModel.inst.MachineLine; i++) {
			WinLineSend [i] = SHModel.inst._WinLine [i].isWinLine;
		}

		StopCoroutine ("DoWinLine");
		StartCoroutine ("DoWinLine");
	}

	/// <summary>
	/// Hides every line and clears the prize marks.
	/// </summary>
	void WinLineClose() {
		for (int i = 0; i < SHModel.inst.MachineLine; i++) {
			View.inst.WinLine (i, false);
			View.inst.DoWinPrizeDefault ();
		}
	}

	/// <summary>
	/// Shows one line's prize cells during the loop. It walks the first LineCount reels in order
	/// and maps each line type to a row index.
	/// </summary>
	void WinLinePrize_Check(int LineNo, bool isShowAll = false) {
		View.inst.DoWinPrizeDefault ();	
		int MyWinPrizeNo = SHModel.inst.WinLineSymbo [LineNo];	// 正在贏的獎圖
		int MyWinPrizeMax = SHModel.inst.WinLineCount [LineNo];	// 總贏圖數量
		long MyLineWin = SHModel.inst._WinLine [LineNo].LineWin;

		// The point counter only gets this line's position on the first pass of the loop.
		if (SHServerModel.inst._States.WinLineShowTimes == 0) {
			DoPointAdd (SHServerModel.inst._States.PointAddTimes);
		}

		// 做贏分獎圖演出計算
		for (int i = 0; i < MyWinPrizeMax; i++) {
			int LineType = SHModel.inst._WinLineType [LineNo].Type [i]; //Line Type 是指該水果在第幾行被選中
			int ReelIndex = 0;	// 第幾行

			// Type 1, 2 or 3 gives row index 2, 1 or 0; any other type leaves 0. For example,
			// types [1, 2, 2] mark reel 0 index 2 and reels 1 and 2 index 1.
			switch (LineType) {
			case 1:	ReelIndex = 2; 	break;//上排
			case 2:	ReelIndex = 1; break;//中排
			case 3:	ReelIndex = 0; break;//下排
			}

			// A cell matches when it holds the line's symbol or a wild.
			int prizeNo = SHModel.inst._ReelList[i].Reel [ReelIndex ];	// 取得在再轉動中且是正在閃爍的水果是甚麼 
			bool isNormalSymbo = (prizeNo == MyWinPrizeNo || prizeNo == SHModel.inst.WildID);

			if (isNormalSymbo && isDoPrizeAnimation ()) {
				View.inst.DoWinPrize (i, ReelIndex, prizeNo);
			}
		}
		Debuger.Log ("正在演出第 " + LineNo + " 條線的獎圖, MyWinPrizeNo =" + MyWinPrizeNo + ", MyMax = " + MyWinPrizeMax + ", LineWin = " + MyLineWin);
	}

	void WinLineDefault() {
		for( int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			bool[] tempSlotBody = SHModel.inst._ReelList[i].isWin;
			for (int j = 0; j < tempSlotBody.Length; j++) {
				SHModel.inst._ReelList[i].isWin[j] = false;
			}
		}
	}

	/// <summary>
	/// Marks every cell on every line. A later line sets the flag to its own result, so it can
	/// overwrite a true left by an earlier line on the same cell.
	/// </summary>
	void WinLinePrize_ShowAll() {
		WinLineDefault ();

		for (int LineNo = 0; LineNo < SHModel.inst.MachineLine; LineNo++) {
			int MyWinPrizeNo = SHModel.inst.WinLineSymbo [LineNo];	// 正在贏的獎圖
			int MyWinPrizeMax = SHModel.inst.WinLineCount [LineNo];	// 總贏圖數量

			// 做贏分獎圖演出計算
			for (int i = 0; i < MyWinPrizeMax; i++) {
				int LineType = SHModel.inst._WinLineType [LineNo].Type [i]; 

				int ReelIndex = 0;	// 第幾行
				switch (LineType) {
				case 1:	ReelIndex = 2; 	break;//上排
				case 2:	ReelIndex = 1; break;//中排
				case 3:	ReelIndex = 0; break;//下排
				}

				int prizeNo = SHModel.inst._ReelList[i].Reel [ReelIndex ];	// 取得在再轉動中且是正在閃爍的水果是甚麼 
				bool isNormalSymbo = (prizeNo == MyWinPrizeNo || prizeNo == SHModel.inst.WildID);
				// This is a plain assignment, so a line that misses a cell clears a mark an
				// earlier line set there.
				SHModel.inst._ReelList [i].isWin [ReelIndex] = isNormalSymbo;
			}
		}
	}
		
	/// <summary>
	/// Animates every cell marked by WinLinePrize_ShowAll, then starts the point counter from the
	/// first entry when needed.
	/// </summary>
	void DoWinLinePrize() {
		WinLinePrize_ShowAll ();
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			bool[] lineWin = SHModel.inst._ReelList [i].isWin;
			for (int j = 0; j < lineWin.Length; j++) {
				int ReelIndex = j;
				int prizeNo = SHModel.inst._ReelList [i].Reel [ReelIndex];	// 取得在再轉動中且是正在閃爍的水果是甚麼 
				bool isNormalSymbo = (lineWin [ReelIndex]);
				if (isNormalSymbo && isDoPrizeAnimation ()) {
					View.inst.DoWinPrize (i, ReelIndex, prizeNo);
				}
			}
		}
		// In feature modes, auto or free spins, a win adds points at once with index -1 instead of
		// waiting for the line loop.
		if (SHServerModel.inst._machineBonus.WinMode != 0 || isAuto () || isFreeSpinState()) {
			if(SHModel.inst.isWinLine)
			{
				DoPointAdd (-1);
			}
		}
	}

	/// <summary>
	/// Returns the length of the first clip on the question animator, or 0 when there is no
	/// Animator.
	/// </summary>
	public float GetQuestTIme() {
		GameObject vOut = Game_Item.inst.Question.gameObject;
		if (vOut.GetComponent<Animator> () == null) {
			return 0;
		}
		Animator anim = vOut.GetComponent<Animator> ();
		float length = anim.runtimeAnimatorController.animationClips [0].length;
		Debuger.Log ("GetQuestTIme = "+ length);
		return length;
	}

	/// <summary>
	/// Shows all winning lines for 3 s, then picks what follows. A normal win starts the repeating
	/// line loop. A free spin releases the free-spin loop. Anything else goes straight to the
	/// count-board, JPID and free-game chain.
	/// </summary>
	IEnumerator DoWinLine() {

		// Clears box effects when bonus symbols are on reels 1 and 2, or when reel 0 alone holds 4
		// to 7 JPID.
		if (isReelBonusOut(true,3) || isReelJackPotOut(true, 0)) {
			View.inst.DoBoxWrap_Clean ();
		}

		// Bring and show the win line and prize after tough the reel right.
		if (SHModel.inst.isWinLine) 
		{
			Audio.inst.J_A ();
			for (int i = 0; i < SHModel.inst.MachineLine; i++) {
				View.inst.WinLine (i, SHModel.inst._WinLine [i].isWinLine);
			}
			DoWinLinePrize ();
			yield return new WaitForSeconds (3);
			WinLineClose ();
		}

		// RealWinPoint is zero for JPID modes, since S2C_RunBAR_Inner moves that win to
		// MyJP_WinPoint.
		long WinPoint = SHServerModel.inst._machineBonus.RealWinPoint;
		// If winpoint is normal, then do the countboard. or we will have to play cartons and told the player. 
		if (SHServerModel.inst._machineBonus.WinMode == 0 && 
			SHModel.inst.isWinLine && 
			!isAuto() &&
			!isNotNormalWin(WinPoint)) 
		{
			// isCarousel set here keeps SaveLastPoint from overwriting the shown balance, and
			// keeps DoAutoRunbar waiting.
			SHServerModel.inst._States.isCarousel = true;
			StopCoroutine ("WinLineLoop");
			SHServerModel.inst._States.WinLineShowTimes = 0;
			CheckNormalCountBoard ();
			StartCoroutine ("WinLineLoop");
		}
		else if (isFreeSpinState ()) {
			// In free spins WinMode is 999, so the first branch cannot match. Clearing the flag
			// lets DoFreeGame3_Couroutine go on to the next spin, and the count-board chain is
			// skipped.
			isFreeSpinNow = false;
		} else {
			CheckNormalCountBoard ();
		}
	}

	/// <summary>
	/// A big win first shows its count box and waits for it to close; either way it then goes on to
	/// DoJP.
	/// </summary>
	IEnumerator DoCheckNormalCountBoard() {
		long WinPoint = SHServerModel.inst._machineBonus.RealWinPoint;
		if (isNotNormalWin (WinPoint)) {
			StopCoroutine (CheckWinBox (WinPoint));
			SHServerModel.inst._States.isCarousel = false;
			StartCoroutine (CheckWinBox (WinPoint));
			while(SHServerModel.inst._States.isCountBoard){
				yield return null;
			}
			DoJP ();
		}
		else {
			DoJP ();
		}
	}

	/// <summary>
	/// Shows each winning line in turn with its sound and prize cells. Then it updates the counter
	/// and restarts itself by name, so it repeats until something stops it.
	/// </summary>
	IEnumerator WinLineLoop() {
		StopCoroutine ("DoWinLine");
		for (int i = 0; i < SHModel.inst.MachineLine; i++) {
			if (SHModel.inst._WinLine [i].isWinLine) {
				// 演奏得分音效
				Audio.inst.WinLineSymbo(SHModel.inst._WinLine[i].LineSymbols);
				View.inst.WinLine (i, SHModel.inst._WinLine [i].isWinLine);

				// 依照被選中的排的順序，逐一演奏得分演出
				WinLinePrize_Check (i);
				// Debug mode shortens both waits to 0.01 s.
				float FreeSpinWait = (Global.inst.isDebug)? 0.01f : 1f;
				float NomalSpinWait = (Global.inst.isDebug)? 0.01f : 2f;
				yield return new WaitForSeconds (isFreeSpinState()? FreeSpinWait: NomalSpinWait);	// 等待得分演出完成

				// 得分演出結束, 將目前得分演出的 WinLine 關閉後，進入下一條線演出
				WinLineClose ();
			}
		}

		//Reset
		SHServerModel.inst._States.WinLineShowTimes++;
		// The point counter moves on after each full pass, but not in free spins.
		if (!isFreeSpinNow) {
			DoPointAdd (SHServerModel.inst._States.PointAddTimes);
		}

		// The counter, reset by WinLine, allows one more start of the count-board chain after the
		// first full pass.
		if (SHServerModel.inst._States.CheckNormalCountBoardTimes < 1) {
			SHServerModel.inst._States.CheckNormalCountBoardTimes++;
			CheckNormalCountBoard ();
		}
		// Stopping by name and starting again replaces this copy, so the loop cannot stack.
		StopCoroutine ("WinLineLoop");
		StartCoroutine ("WinLineLoop");
	}

	/// <summary>
	/// Passes the index to the attached PointAdd; without one it does nothing.
	/// </summary>
	void DoPointAdd(int MyWinPointPin) {
		if(gameObject.GetComponent ("PointAdd")== null)
		{
			return;
		}
		gameObject.GetComponent <PointAdd> ().SetMyPin(MyWinPointPin);
	}

	/// <summary>
	/// Ends any running counter, stops its sound, zeroes WinPoint and clears the count box. It
	/// attaches a new PointAdd unless isNewWinGold is false.
	/// </summary>
	public void NewWinGold(bool isNewWinGold = true) {
		if (gameObject.GetComponent<PointAdd> () != null) {
			gameObject.GetComponent<PointAdd> ().DoExit ();
		}
		Audio.inst.PointAdd (false);

		SHServerModel.inst._machineBonus.WinPoint = 0;
		View.inst.CleanWinLineCountBox ();

		if (isNewWinGold) {
			gameObject.AddComponent<PointAdd> ();
		}
	}

	public void ByeWinGold() {
		NewWinGold (false);
	}

	/// <summary>
	/// Stops the marquee and system-message coroutines, then loads the marquee again.
	/// </summary>
	public void ReadMarqueeXml() {
		StopCoroutine ("DoSysMessage");
		StopCoroutine ("ReadMarqueeXml");
		StopCoroutine ("DoReadMarqueeXml");
		StopCoroutine ("LoadMarqueeXml");
		StartCoroutine ("LoadMarqueeXml");
	}

	/// <summary>
	/// Downloads the marquee XML and stores the text of each child of ROOT as a message, then
	/// starts the display loop.
	/// </summary>
	IEnumerator LoadMarqueeXml() {
		string url = ServerModel.inst.marqueeURL;
		XmlDocument xml = new XmlDocument();
		// With XmlResolver null, the document loads without fetching any external resources it
		// refers to.
		xml.XmlResolver = null;
		WWW www = new WWW(url);
		yield return www;
		// If the download fails, it falls back to messages stored earlier if there are any;
		// otherwise nothing is shown.
		if (!string.IsNullOrEmpty(www.error)) {
			if (SHServerModel.inst._ServerMessage.XmlMessages != null)
				StartCoroutine ("DoReadMarqueeXml");
			yield break;
		}
		xml.LoadXml(www.text);
		XmlNodeList xmlList = xml.SelectSingleNode ("ROOT").ChildNodes;
		Debuger.Log (xmlList);
		string[] MyMessage = new string[xmlList.Count];

		int i = 0;
		// Every child of ROOT is cast to XmlElement, so a text or comment node directly under ROOT
		// throws here.
		foreach(XmlElement xl in xmlList)
		{
			MyMessage [i] = xl.InnerText;
			i++;
		}

		SHServerModel.inst._ServerMessage.XmlMessages = MyMessage;
		StartCoroutine ("DoReadMarqueeXml");
	}

	/// <summary>
	/// Waits for the main game and at least two stored messages, shows them, then restarts itself
	/// every 30 s.
	/// </summary>
	IEnumerator DoReadMarqueeXml() {
		StopCoroutine ("DoSysMessage");
		while (state != GameState.MainGame) {
			yield return null;
		}
		// XmlMessages must be set before this runs; LoadMarqueeXml stores it before starting this
		// loop.
		while (SHServerModel.inst._ServerMessage.XmlMessages.Length < 2) {
			yield return null;
		}

		string[] vOut = SHServerModel.inst._ServerMessage.XmlMessages;
		View.inst.MainGameLedMessage (vOut);

		yield return new WaitForSeconds (30);
		StartCoroutine ("DoReadMarqueeXml");
	}

	/// <summary>
	/// Stops the marquee, waits for the main game, shows the system message for 30 s, then reloads
	/// the marquee.
	/// </summary>
	IEnumerator DoSysMessage() {
		StopCoroutine ("ReadMarqueeXml");
		StopCoroutine ("LoadMarqueeXml");
		StopCoroutine ("DoReadMarqueeXml");

		while (state != GameState.MainGame) {
			yield return null;
		}

		string vOut = SHServerModel.inst._ServerMessage.SysMessage;
		View.inst.MainGameAwardMessage (vOut);

		yield return new WaitForSeconds (30);
		ReadMarqueeXml ();
	}

	#endregion

	#region Lobby Scene Function

	/// <summary>
	/// Stores the new and the kept table as 0-based indices, then asks which one to enter.
	/// </summary>
	public void S2C_ConfirmTable(int NewType, int NewTable, int OldType, int OldTable) {
		SHServerModel.inst._TableList.GoTable = NewTable;
		SHServerModel.inst._TableList.KeepTable = OldTable;
		DoConfirmTable ();
	}
		
	void DoConfirmTable() {
		string TITLE = "你有保留的機台";
		string DESC = "你已經保留了第 "+ (SHServerModel.inst._TableList.KeepTable + 1).ToString() + " 號機台，確定要前往第 " + (SHServerModel.inst._TableList.GoTable + 1).ToString() + " 號機台嗎？";
		string btntxt_kt = "進保留台";
		string btntxt_nt = "進此機台";
		// The dialog shows both tables 1-based. Its two buttons call "intoKeepTable" and
		// "intoNewTable" by name.
		Alert.inst.AlertEmbed ("Panel_ConfirmBox", true, TITLE, DESC, btntxt_kt, "intoKeepTable", btntxt_nt, "intoNewTable" );
	}

	/// <summary>
	/// On Ret 1 it sets SetTokenTime to 4 and requests the table list. That list's reply reaches
	/// SceneGoLobby, which moves back to the lobby because the value is not 5.
	/// </summary>
	public void S2C_ExitTableRet_Inner(int Type, int TableNo, int Ret) {
		Debuger.Log ("Type = " + Type + " ,TableNo = " + TableNo + " ,Ret = " + Ret );
		if (Ret == 1) {
			SHServerModel.inst._States.SetTokenTime = 4;
			SHNetWork.inst.C2S_getBARList ();
		}
	}

	public void S2C_InitGame_Inner(int SID, string ID, string Option){
		SHServerModel.inst._InitGame.SID = SID;
		SHServerModel.inst._InitGame.ID = ID;
		SHServerModel.inst._InitGame.Option = Option;
	}

	/// <summary>
	/// Saves the table number whatever the answer. Ret 1 enters the game, and -1, 0 and -2 open the
	/// password, busy and full alerts; other values do nothing.
	/// </summary>
	public void S2C_IntoTableRet_Inner(int Type, int TableNo, int Ret) {
		Debuger.Log ("TableNo = " + TableNo + ", Ret = " + Ret + ", Type = " + Type );
		SHServerModel.inst._machineBonus.TableNo = TableNo;

		if (Ret == 1) {
			// SetTokenTime 5 stops SceneGoLobby from pulling the client back to the lobby when a
			// table list arrives.
			SHServerModel.inst._States.SetTokenTime = 5;
			View.inst.waitLoading ();

			FSM.Enter ("MainGame");
		}
		else if (Ret == -1) {
			Debuger.Log ("tablePW");
			Alert.inst.TablePW ();
		}
		else if (Ret == 0) {
			Alert.inst.TablePlaying ();
		}
		else if (Ret == -2) {
			Alert.inst.TableFull ();
		}
	}

	/// <summary>
	/// Moves the old real bonus into LastLinkBonus and stores the new one as real, and the shown
	/// value starts from the old one.
	/// </summary>
	public void S2C_LinkBonus_Inner(double Bonus){
		long RealBonus = (long)Bonus;
		long LastLinkBonus = SHServerModel.inst._machineBonus.RealLinkBonus;
		SHServerModel.inst._machineBonus.LastLinkBonus = LastLinkBonus;
		SHServerModel.inst._machineBonus.RealLinkBonus = RealBonus;
		SHServerModel.inst._machineBonus.LinkBonus = LastLinkBonus;

		// The first call shows the new value at once with no animation.
		if(LinkBonusTime < 1){
			SHServerModel.inst._machineBonus.LinkBonus = RealBonus;
			LinkBonusTime = 1;
		} else {
			// A rise counts up from the old value, a drop jumps at once, and an equal value leaves
			// the shown value as it is.
			if(RealBonus > LastLinkBonus) {
				StopCoroutine ("Coroutine_LinkBonusUpdate");
				StartCoroutine ("Coroutine_LinkBonusUpdate");
			} else if (RealBonus < LastLinkBonus) {
				StopCoroutine ("Coroutine_LinkBonusUpdate");
				SHServerModel.inst._machineBonus.LinkBonus = RealBonus;
			}
		}
	}

	/// <summary>
	/// Counts the shown link bonus up from the previous to the new real value in equal integer
	/// steps, then sets the exact value.
	/// </summary>
	IEnumerator Coroutine_LinkBonusUpdate() {
		// LinkBonus 必須由下而上翻數字
		long RealLinkBonus = SHServerModel.inst._machineBonus.RealLinkBonus;
		long LastLinkBonus = SHServerModel.inst._machineBonus.LastLinkBonus;
		long ShowLinkBonus = SHServerModel.inst._machineBonus.LinkBonus;
		long LinkBonusDifference = RealLinkBonus - LastLinkBonus;

		// Steps are CountUpTimes, but half the difference when the difference is smaller, and
		// never below 1.
		long SpriteCount = SHModel.inst.CountUpTimes;
		if (SpriteCount > System.Math.Abs (LinkBonusDifference)) {
			SpriteCount = System.Math.Abs (LinkBonusDifference) / 2;
		}
		if (SpriteCount < 1) {
			SpriteCount = 1;
		}
		// Each step adds 95 percent of difference / steps. Difference 1000 with 50 steps gives 19
		// per step, or 950 in total, then a jump to the exact value. Difference 30 gives 15 steps
		// of 1.
		long MySprite = LinkBonusDifference / SpriteCount * 95 / 100;
		for (int i = 0; i < SpriteCount; i++) {
			ShowLinkBonus += MySprite;
			SHServerModel.inst._machineBonus.LinkBonus = ShowLinkBonus;
			yield return new WaitForSeconds ((LinkBonusTime < 1) ? 0 : SHModel.inst.CountUpInterval);	// 等待播映空檔
		}
		SHServerModel.inst._machineBonus.LinkBonus = RealLinkBonus;

		LinkBonusTime = 1;
	}

	/// <summary>
	/// Returns the text between the first and second '='; input without '=' throws.
	/// </summary>
	public static string String_InitPlayerInfoPipe (string data){
		string[] RawData = data.Split ('=');
		return RawData [1];
	}

	/// <summary>
	/// Splits each item at '=' into a key and value; a missing '=' or a repeated key throws.
	/// </summary>
	public static Dictionary<string, string> ParsePlayerInfoPipe(string[] data){
		Dictionary<string, string> rq = new Dictionary<string, string>();
		foreach (string item in data) {
			string[] x = item.Split ('=');
			string TransKey = x [0];
			string TransData = x [1];
			rq.Add (TransKey, TransData);
		}
		return rq;
	}

	/// <summary>
	/// Splits the trimmed Option on tabs into KEY=value items and copies each named field into
	/// _playerInfo.
	/// </summary>
	public void S2C_LinkPlayerInfo_Inner(int Pos, int SID, string Option){
		SHServerModel.inst._playerInfo.SID = SID;
		SHServerModel.inst._playerInfo.Option = Option;

		// Trim removes edge whitespace, including tabs, so no empty item comes from a leading or
		// trailing tab.
		string[] playerInfo = Option.Trim ().Split ('\t');
		SHServerModel.inst._playerInfo.LengthTest = playerInfo.Length;
		// String.Split always returns at least one element, so this is always true.
		SHServerModel.inst._playerInfo.GetPlayerInfo = playerInfo.Length >= 1;

		// Every key read below must be present, or the indexer throws KeyNotFoundException and the
		// rest is skipped.
		Dictionary<string, string> InfoDict = ParsePlayerInfoPipe (playerInfo);
		SHServerModel.inst._playerInfo.ADMIN = InfoDict["ADMIN"];
		SHServerModel.inst._playerInfo.BONUS = InfoDict["BONUS"];
		SHServerModel.inst._playerInfo.BPOINT = InfoDict["BPOINT"];
		SHServerModel.inst._playerInfo.CLOTHES = InfoDict ["CLOTHES"];
		SHServerModel.inst._playerInfo.CTTP = InfoDict ["CTTP"];
		SHServerModel.inst._playerInfo.EXP = InfoDict ["EXP"];
		SHServerModel.inst._playerInfo.FBLINK = InfoDict ["FBLINK"];
		SHServerModel.inst._playerInfo.FPOINT = InfoDict ["FPOINT"];
		SHServerModel.inst._playerInfo.GDRING = InfoDict ["GDRING"];
		SHServerModel.inst._playerInfo.GGRING = InfoDict ["GGRING"];
		SHServerModel.inst._playerInfo.GID = InfoDict ["GID"];
		SHServerModel.inst._playerInfo.GIFTGOLD = InfoDict ["GIFTGOLD"];
		SHServerModel.inst._playerInfo.GPOINT = InfoDict ["GPOINT"];
		SHServerModel.inst._playerInfo.ID = InfoDict ["ID"];
		SHServerModel.inst._playerInfo.LEVEL = InfoDict ["LEVEL"];
		SHServerModel.inst._playerInfo.MODEL = InfoDict ["MODEL"];
		SHServerModel.inst._playerInfo.MPOINT = InfoDict ["MPOINT"];
		SHServerModel.inst._playerInfo.NEXT_EXP = InfoDict ["NEXT_EXP"];
		SHServerModel.inst._playerInfo.NICKNAME = InfoDict ["NICKNAME"];
		SHServerModel.inst._playerInfo.PPOINT = InfoDict ["PPOINT"];
		SHServerModel.inst._playerInfo.RICH= InfoDict ["RICH"];
		SHServerModel.inst._playerInfo.SCOREPOINT = InfoDict ["SCOREPOINT"];
		SHServerModel.inst._playerInfo.SRICH = InfoDict ["SRICH"];
		SHServerModel.inst._playerInfo.TICKET = InfoDict ["TICKET"];
		SHServerModel.inst._playerInfo.TPOINT = InfoDict ["TPOINT"];
		SHServerModel.inst._playerInfo.VIP = InfoDict ["VIP"];
		SHServerModel.inst._playerInfo.VIPEXP = InfoDict ["VIPEXP"];
		SHServerModel.inst._playerInfo.VIPLV = InfoDict ["VIPLV"];

		// 這裡可以用底牌判定RichTable的狀態
		if(SHServerModel.inst._playerInfo.LEVEL.Length > 0){
			PlayerBetSetup(pipe.StringToInt(SHServerModel.inst._playerInfo.VIPLV));
		}

		// 取專玩家點數
		if (LinkPlayerInfoFirstTime) {
			long GetPoint = 0;
			// The balance source depends on _PointType. An empty field, or a type not listed here,
			// leaves the balance at 0.
			if (SHServerModel.inst._PointType == PointType.GPoint && SHServerModel.inst._playerInfo.GPOINT.Length > 0) {
				GetPoint = pipe.GetLongFromString (SHServerModel.inst._playerInfo.GPOINT);
			} else if (SHServerModel.inst._PointType == PointType.PPoint && SHServerModel.inst._playerInfo.PPOINT.Length > 0) {
				GetPoint = pipe.GetLongFromString (SHServerModel.inst._playerInfo.PPOINT);
			} else if (SHServerModel.inst._PointType == PointType.TPoint && SHServerModel.inst._playerInfo.TPOINT.Length > 0) {
				GetPoint = pipe.GetLongFromString (SHServerModel.inst._playerInfo.TPOINT);
			}
			SHServerModel.inst._machineBonus.NowPoint = GetPoint;
		}
		// Cleared after the first call, so later player-info updates never overwrite NowPoint.
		LinkPlayerInfoFirstTime = false;
	}

	/// <summary>
	/// Builds the allowed line bets from the G40 table for the VIP level and clamps the selected
	/// bet index into the new list.
	/// </summary>
	private void PlayerBetSetup(int vipLv) {
		int betMinType = PlatformData.instance.vipBetLimit.getBetLimit(vipLv);
		List<int> betList = new List<int>();

		// Takes entries in order and stops at the first whose total over MachineLine exceeds the
		// limit. With limit 2000, 25 lines and [10, 20, 50, 100], this keeps [10, 20, 50].
		for(int v_in = 0;v_in<PlatformData.instance.betTable.G40.Count;v_in++)
		{
			if( PlatformData.instance.betTable.G40[v_in] * SHModel.inst.MachineLine > betMinType ){
				break;
			}
			betList.Add( PlatformData.instance.betTable.G40[v_in]);
		}

		int[] betArr = betList.ToArray(); 

		// 重置可下注額度
		SHModel.inst.BetString = string.Empty; 
		// If no bet fits, the list is empty and the index becomes -1.
		if (SHServerModel.inst._BetTypesPin > betArr.Length - 1) {
			SHServerModel.inst._BetTypesPin = betArr.Length - 1;
		}

		SHServerModel.inst._BetTypes = betArr;
	}

	/// <summary>
	/// Splits on '#' and returns field _pin; field 1 by default, field 0 for the item id.
	/// </summary>
	public static string String_InitPlayerItemPipe(string data, int _pin = 1){
		string[] RawData = data.Split ('#');
		return RawData [_pin];
	}

	/// <summary>
	/// Reads comma-separated "id#count" items and sets the two keep counts.
	/// </summary>
	public void S2C_PlayerItem_Inner(int SID, string ItemPackage){
		string[] StringItems = ItemPackage.Trim ().Split (',');
		SHServerModel.inst._playerItem.LengthTest = StringItems.Length;

		SHServerModel.inst._playerItem.items = ItemPackage;
		//K KEEP 進台箱數量 15B 超級進台箱數量
		//3124:K : 進台箱
		//6044:B : 5B進台箱

		if (!ItemPackage.Contains("3124")) {
			// A count is zeroed when its id does not appear anywhere in the package. Contains
			// matches substrings, so the ids only need to appear inside the text.
			SHServerModel.inst._playerItem.KeepCount = 0;
		}
		if (!ItemPackage.Contains("6044")) {
			SHServerModel.inst._playerItem.SuperKeepCount = 0;
		}

		// Each item whose id field contains one of the two ids sets that count from its second
		// field.
		for (int i = 0; i < StringItems.Length; i++) {
			int MyCount = pipe.StringToInt (String_InitPlayerItemPipe (StringItems [i]));
			if (String_InitPlayerItemPipe (StringItems [i],0).Contains ("3124")) {
				SHServerModel.inst._playerItem.KeepCount = MyCount;
			}
			if (String_InitPlayerItemPipe (StringItems [i],0).Contains ("6044")) {
				SHServerModel.inst._playerItem.SuperKeepCount = MyCount;
			}
		}
	}

	/// <summary>
	/// Handles a spin result. The win lines, reel face and rotate counts come first, then the
	/// balance, win and mode are saved, and the auto count goes down.
	/// </summary>
	public void S2C_RunBAR_Inner(int[] BarNo,
		int[] LineSymbols,
		int[] LineCount,
		int[] LineWin,
		double WinPoint, 
		double NowPoint, 
		int Mode
	) {
		// 清空 WinPoint 圖顯示
		SHServerModel.inst._machineBonus.WinPoint = 0;


		// 開始計算贏分線
		isCheckWinLine = false;
		isGetReelTimes = false;

		// 強制計算贏分
		CheckWinLine (BarNo, LineSymbols, LineCount, LineWin);
		// BarNoPipe starts DoBarNoPipe, which enters "OnRotate" at once because both flags are
		// already set.
		BarNoPipe (BarNo);

		// 保存資料
		SHServerModel.inst._machineBonus.RealNowPoint = (long)NowPoint;
		// For modes 6 to 8 the win goes to MyJP_WinPoint and RealWinPoint is zeroed, so the normal
		// count board does not show it.
		if (Mode >= 6 && Mode <= 8) {
			SHServerModel.inst._machineBonus.MyJP_WinPoint = (long)WinPoint;
			SHServerModel.inst._machineBonus.RealWinPoint = 0;
		} else {
			SHServerModel.inst._machineBonus.RealWinPoint = (long)WinPoint;
		}
		SHServerModel.inst._machineBonus.WinMode = Mode;
		SHModel.inst.WinMode = Mode;

		// Runs after CheckWinLine, which stored raw symbols, and rewrites 255 as -1 in
		// WinLineSymbo.
		for (int i = 0; i < LineSymbols.Length; i++) {
			SHModel.inst.WinLineSymbo [i] = (LineSymbols [i] == 255) ? -1 : LineSymbols [i];
		}

		for (int i = 0; i < LineCount.Length; i++) {
			SHModel.inst.WinLineCount [i] = LineCount [i];
		}

		// 自動 Spin 次數調整功能
		if (SHServerModel.inst._Auto.AutoSpinTimes > 0 && !SHServerModel.inst._Auto.isAuto) {
			// Only counted auto spins go down; unlimited auto leaves AutoSpinTimes alone.
			SHServerModel.inst._Auto.AutoSpinTimes--;
			inst.MainGameAutoHud ();
		}
	}

	/// <summary>
	/// Fills _WinLine from the per-line arrays, builds the win slices outside free spins, copies
	/// symbols and counts, and sets isWinLine when any line counted.
	/// </summary>
	void CheckWinLine(int[] BarNo, int[] LineSymbols, int[] LineCount, int[] LineWin) {
		// check IsWinLine
		int WinCount = 0;
		// A line wins when its count is positive, and a symbol of 255 is stored as -1. _WinLine
		// needs at least LineSymbols.Length entries.
		for (int i = 0; i < LineSymbols.Length; i++) {
			SHModel.inst._WinLine [i].isWinLine = (LineCount [i] > 0);
			SHModel.inst._WinLine [i].LineSymbols = (LineSymbols [i] == 255) ? -1 : LineSymbols [i];
			SHModel.inst._WinLine [i].LineCount = LineCount [i];
			WinCount += LineCount [i];

			SHModel.inst._WinLine [i].LineWin = LineWin [i];
		}

		// In free spins the slices were already built from the whole feature by
		// DoFreeSpinWinPointSlice, so they are kept.
		if (!inst.isFreeSpinNow) {
			ArrayList WinPointSliceArray = new ArrayList ();
			for (int i = 0; i < SHModel.inst._WinLine.Length; i++) {
				long MyWinLineWinPoint = SHModel.inst._WinLine[i].LineWin;
				if (MyWinLineWinPoint > 0) {
					WinPointSliceArray.Add (MyWinLineWinPoint);
				}
			}

			long[] WinPointSlice = new long[WinPointSliceArray.Count];
			for (int i = 0; i < WinPointSliceArray.Count; i++) {
				WinPointSlice [i] = (long)WinPointSliceArray [i];
			}

			SHServerModel.inst._machineBonus.WinPointSlice = WinPointSlice;
		}

		// check WinLineSymbol
		for (int i = 0; i < LineSymbols.Length; i++) {
			// Stores raw symbols, 255 included; S2C_RunBAR_Inner rewrites them afterwards.
			SHModel.inst.WinLineSymbo [i] = LineSymbols [i];
		}

		// check WinLineCount
		for (int i = 0; i < LineCount.Length; i++) {
			SHModel.inst.WinLineCount [i] = LineCount [i];
		}

		// isCheckWinLine is set last, after all line data is in place, so DoBarNoPipe never sees
		// half-filled data.
		SHModel.inst.isWinLine = WinCount > 0;
		isCheckWinLine = true;
	}

	/// <summary>
	/// Applies a 15-symbol result to the reels, works out rotate counts and, when isCurrent, starts
	/// rotation through DoBarNoPipe.
	/// </summary>
	void BarNoPipe(int[] BarNo, bool isCurrent = true) {
		// Runs on the raw row-major array before ServerReel is changed; question flags do not
		// depend on the reel layout.
		inst.CheckQuest (BarNo, SHModel.inst.isWinLine);

		// Index i is row i / 5 of reel i % 5 and goes to ServerReel[2 - row]. For example, i = 7
		// is row 1 of reel 2 and goes to ServerReel[1].
		for (int i = 0; i < BarNo.Length; i++) {
			int j = i / 5;
			int z = i % 5;
			SHModel.inst._ReelList [z].ServerReel [2 - j] = BarNo [i];
		}

		// 假圖
		if (SHModel.inst.useFake) {
			// With useFake, each fake reel's MyPrize overwrites the server result for that reel.
			for (int j = 0; j < SHModel.inst._FakeReel.Length; j++) {
				int[] arr = SHModel.inst._FakeReel [j].MyPrize;
				for (int i = 0; i < arr.Length; i++) {
					SHModel.inst._ReelList [j].ServerReel [i] = arr [i];
				}
			}
		}

		// 計算轉動次數
		GetReelTimes ();

		// Any earlier wait is stopped first; with isCurrent false the rotation is not started.
		StopCoroutine ("DoBarNoPipe");
		if (isCurrent) {
			StartCoroutine ("DoBarNoPipe");
		}
	}

	/// <summary>
	/// Waits for both flags, then enters "OnRotate". When they are already true it enters during
	/// the StartCoroutine call itself.
	/// </summary>
	IEnumerator DoBarNoPipe() {
		while (isCheckWinLine == false) {
			yield return null;
		}
		while (isGetReelTimes == false) {
			yield return null;
		}
		FSM.Enter ("OnRotate");
	}

	/// <summary>
	/// isGetReelTimes is set only after every reel has its rotate count and symbol strip.
	/// </summary>
	void GetReelTimes() {
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			DoGetReelTimes (i);
		}

		isGetReelTimes = true;
	}

	/// <summary>
	/// Recomputes each reel's QuestionReel from its current rotate count.
	/// </summary>
	void ReelModel(){
		for (int i = 0; i < SHModel.inst._ReelList.Length; i++) {
			DoReelModel (i);
		}
	}

	/// <summary>
	/// Works out a reel's rotate count. The base comes from SlotBodyRotate, with its index changed
	/// in free spins, and 42 ticks are added for each anticipation condition. It then builds the
	/// reel's strip.
	/// </summary>
	void DoGetReelTimes(int ReelNo) {
		int vOut = SHModel.inst.SlotBodyRotate[(isFreeSpinState())? FreeSpinReelMax(ReelNo) : ReelNo];
		int addTick = 42;
		
		// Reel 3 gets 42 more when reels 1 and 2 both show a bonus.
		if (isReelBonusOut(ReelNo == 3, 3)) {
			vOut += addTick;
		}
		// Reel 4 gets the same 42, so the wait also carries over to the last reel.
		if (isReelBonusOut(ReelNo-1 == 3, 3)) {
			vOut += addTick;
		}

		// Each level checks a shorter set of earlier reels for 4 to 7 JPID and adds 42 more; reel
		// 0 passes -1 and never adds.
		if (isReelJackPotOut(true, ReelNo-1)) {
			vOut += addTick;
			if (isReelJackPotOut(true, ReelNo-2)) {
				vOut += addTick;
				if (isReelJackPotOut(true, ReelNo-3)) {
					vOut += addTick;
					if (isReelJackPotOut(true, ReelNo-4)) {
						vOut += addTick;
					}
				}
			} 
		}

		// The rotate count is written before the strip is built, since DoReelModel sizes
		// QuestionReel from it.
		SHServerModel.inst._States.SlotRotateTime [ReelNo] = vOut;
		if (inst.isFreeSpinState ()) {
			SHModel.inst._ReelList [ReelNo].RandomReel = symbolFuc.AnticipationSymbol(vOut, ReelNo);
		} else {
			SHModel.inst._ReelList [ReelNo].RandomReel = symbolFuc.RandomSymbol(vOut, ReelNo);
		}
		DoReelModel (ReelNo);
	}

	/// <summary>
	/// Builds a flag per rotate tick; only the last three ticks carry the reel's server question
	/// flags.
	/// </summary>
	void DoReelModel(int ReelNo) {
		bool[] QuestionReel = new bool[SHServerModel.inst._States.SlotRotateTime [ReelNo]];
		bool[] ServerReelQuestion = SHModel.inst._ReelList[ReelNo].ServerReelQuestion;
		for( int i = 0 ; i < QuestionReel.Length ; i ++ ){
			if (i < QuestionReel.Length - 3) {
				QuestionReel [i] = false;
			} else {
				// With 50 ticks, tick 47 reads index 0, tick 48 index 1 and tick 49 index 2.
				int ServerIndex = 2 - (QuestionReel.Length - i - 1);
				QuestionReel [i] = ServerReelQuestion [ServerIndex];
			}
		}
		SHModel.inst._ReelList [ReelNo].QuestionReel = QuestionReel;
	}
	#endregion

	#region ItemManager 

	public void S2C_SomeoneGetLinkBonus_Inner(int TableType, int TableNo, string ID, string Name, int BonusType, double Point) {
		string MyID = SHServerModel.inst._playerInfo.ID;
	}

	#endregion

	#region SubGame

	/// <summary>
	/// Stores the balance and game-1 win; DoFreeGame1_Couroutine reads the win after its panel
	/// closes.
	/// </summary>
	public void S2C_SubGame1RunBAR_Inner(double WinPoint, double NowPoint) {
		SHServerModel.inst._machineBonus.RealNowPoint = (long)NowPoint;
		SHServerModel.inst._machineBonus.MyFreeGame1_WinPoint = (long)WinPoint;
	}

	/// <summary>
	/// Turns '#'-separated groups of comma numbers into one flat list. For example "1,2#3,4#" gives
	/// [1, 2, 3, 4].
	/// </summary>
	public void S2C_SubGame2RunBAR_Inner(string luckySpinResult, double WinPoint, double NowPoint) {
		string[] luckySpinArray = luckySpinResult.Split ('#');
		ArrayList luckySpinData = new ArrayList ();
		for (int i = 0; i < luckySpinArray.Length; i++) {
			string[] str = luckySpinArray[i].Split(',');
			// A group with one field or fewer, such as the empty text after a final '#', ends
			// parsing; int.Parse throws on a non-number.
			if (str.Length <= 1) {
				break;
			}
			for (int j = 0; j < str.Length; j++) {
				luckySpinData.Add (int.Parse (str[j]));
			}
		}
		SHServerModel.inst._machineBonus.RealNowPoint = (long)NowPoint;
		SHServerModel.inst._machineBonus.MyFreeGame2_WinPoint = (long)WinPoint;
		SHServerModel.inst._machineBonus.LuckySpinResult = luckySpinData;
	}

	/// <summary>
	/// Stores one free-spin result for the third free game and raises its counter.
	/// </summary>
	public void S3C_SubGame3RunBAR_Inner(int[] BarNo,
		int[] LineSymbols,
		int[] LineCount,
		int[] LineWin,
		double WinPoint, 
		double NowPoint, 
		int Mode
	) {
		int ReelNo = inst.GetDoFreeGame3Pin ();

		// 把 255 轉成 -1
		for (int i = 0; i < LineSymbols.Length; i++) {
			// Changes the caller's LineSymbols array in place, and the FreeSpin keeps a reference
			// to that same array.
			LineSymbols [i] = (LineSymbols [i] == 255) ? -1 : LineSymbols [i];
		}
		FreeSpin Free3Spin = new FreeSpin ();
		Free3Spin.BarNo = BarNo;
		Free3Spin.LineCount = LineCount;
		Free3Spin.LineWin = LineWin;
		Free3Spin.WinPoint = (long)WinPoint;
		Free3Spin.NowPoint = (long)NowPoint;
		Free3Spin.Mode = Mode;
		Free3Spin.LineSymbols = LineSymbols;

		// Results are kept in arrival order; DoFreeGame3_Couroutine replays them from index 0 up.
		FreeSpinArray.Add (Free3Spin);
		inst.DoFreeGame3Pin ();
	}

	#endregion

	#region SysMessage Function

	/// <summary>
	/// Keeps the previous message and restarts the system-message display, which stops the marquee.
	/// </summary>
	public void S2C_SysMessage(string msg){
		SHServerModel.inst._ServerMessage.LastSysMessage = SHServerModel.inst._ServerMessage.SysMessage;
		SHServerModel.inst._ServerMessage.SysMessage = msg;
		StopCoroutine ("DoSysMessage");
		StartCoroutine ("DoSysMessage");
	}
	#endregion

	#region getBARList

	/// <summary>
	/// Reads a fixed block of 60 tables from the list text into _TableList._data, keyed by each
	/// table's own number, then refreshes the lobby.
	/// </summary>
	public void S2C_setTableList_Inner(int Type, string data) {
		SHServerModel.inst._TableList.MyType = Type;
		SHServerModel.inst._TableList.MyData = data;
		// Integer division, so with 60 machines and 12 per page TotalPage is 5, and any remainder
		// is dropped.
		SHServerModel.inst._TableList.TotalPage = SHModel.inst.MachineLength / SHModel.inst.MachinePerPage;

		int TableMax = 60;
		int VMax = 11;
		int vCount = 0;
		int vTitle = 0;

		// Spaces are removed and CRLF is turned into LF before splitting on '\n', so fields line
		// up by line number.
		data = data.Replace (" ", string.Empty);
		data = data.Replace ("\r\n", "\n");
		string[] RawData = data.Split ('\n');

		for (int i = 0; i < TableMax; i++) {
			string V1 = RawData [2 + VMax * i].Replace ("V1=", string.Empty);
			string V2 = RawData [3 + VMax * i].Replace ("V2=", string.Empty);
			string V3 = RawData [4 + VMax * i].Replace ("V3=", string.Empty);
			string V4 = RawData [5 + VMax * i].Replace ("V4=", string.Empty);
			string V5 = RawData [6 + VMax * i].Replace ("V5=", string.Empty);
			string V6 = RawData [7 + VMax * i].Replace ("V6=", string.Empty);
			string V7 = RawData [8 + VMax * i].Replace ("V7=", string.Empty);
			string V8 = RawData [9 + VMax * i].Replace ("V8=", string.Empty);

			// The V1 number, not the loop index, picks the slot, so it must be a valid index into
			// _data.
			int TableNo = pipe.StringToInt (V1);
			SHServerModel.inst._TableList._data[TableNo].TableNo = pipe.StringToInt (V1);
			SHServerModel.inst._TableList._data[TableNo].ID = V2;
			SHServerModel.inst._TableList._data[TableNo].Nickname = V3;
			SHServerModel.inst._TableList._data[TableNo].TablePW = V4;
			string KT = KeepTimePipe(V5);
			SHServerModel.inst._TableList._data[TableNo].KeepTime = KT;
			SHServerModel.inst._TableList._data[TableNo].MyHour = pipe.GetTimeFromMS(KT, 1);
			SHServerModel.inst._TableList._data[TableNo].MyMin = pipe.GetTimeFromMS(KT, 2);
			SHServerModel.inst._TableList._data[TableNo].MySec = pipe.GetTimeFromMS(KT, 3);
		}

		SetBarList ();
	}

	/// <summary>
	/// Turns milliseconds into whole seconds as text, for example "125000" into "125".
	/// </summary>
	public string KeepTimePipe(string KeepTime) {
		string KTVar;
		float KTTotal = pipe.StringToFloat (KeepTime) / 1000;
		KTVar = pipe.GetStringFromFloat(KTTotal, "0");
		return KTVar;
	}

	/// <summary>
	/// Restarts SceneGoLobby by name so only one copy waits.
	/// </summary>
	void SetBarList() {
		StopCoroutine ("SceneGoLobby");
		StartCoroutine ("SceneGoLobby");
	}

	/// <summary>
	/// Moves to the lobby if needed, waits until the machine view is ready, then fills it and the
	/// page label.
	/// </summary>
	IEnumerator SceneGoLobby() {
		int TableCount = SHModel.inst.MachinePerPage;
		int ShowPage = SHServerModel.inst._TableList.ShowPage;
		int TotalPage = SHServerModel.inst._TableList.TotalPage;


		// Skipped after entering a table (SetTokenTime 5). Otherwise it sets 3, enters Lobby and
		// waits for the state.
		if (state != GameState.Lobby) {
			if(SHServerModel.inst._States.SetTokenTime != 5)
			{
				SHServerModel.inst._States.SetTokenTime = 3;
				FSM.Enter ("Lobby");
				while (state != GameState.Lobby) {
					yield return null;
				}
			}
		}
		if (state == GameState.Lobby) {

			// Waits until the view reports that its machines need setting up.
			if (View.inst.isLobbyMachineNeedSetup () == false) {
				while (View.inst.isLobbyMachineNeedSetup () == false) {
					yield return null;
				}
			}
			SetBarlist2View ();
			LobbyPageShow (ShowPage, TotalPage);
		}
	}

	/// <summary>
	/// Shows one page of tables: entries i + ShowPage * TableCount, so with 12 per page, page 1
	/// shows entries 12 to 23.
	/// </summary>
	void SetBarlist2View(){
		int TableCount = SHModel.inst.MachinePerPage;
		int ShowPage = SHServerModel.inst._TableList.ShowPage;
		int TotalPage = SHServerModel.inst._TableList.TotalPage;

		for (int i = 0; i < TableCount; i++) {
			SHTableListData _s = SHServerModel.inst._TableList._data [i + ShowPage * TableCount];
			int MyNo = _s.TableNo + 1;
			string Player = _s.Nickname;
			int vH = _s.MyHour;
			int vM = _s.MyMin;
			int vS = _s.MySec;
			int State = 0;
			// State 2 when keep time remains, 1 when a player name is set, else 0.
			if (vH == 0 && vM == 0 && vS == 0) {
				State = (Player.Length >= 1) ? 1 : 0;
			} else {
				State = 2;
			}
			View.inst.LobbyTable(i, State, MyNo.ToString(),Player, vH, vM, vS);
		}
	}

	/// <summary>
	/// Stores the page and requests the list again; the page shows when the reply comes in.
	/// </summary>
	void LobbyPage(int ShowPage) {
		SHServerModel.inst._TableList.ShowPage = ShowPage;
		SHNetWork.inst.C2S_getBARList ();
	}

	/// <summary>
	/// Moves one page and wraps: with 5 pages, "last" from page 0 goes to 4 and "next" from 4 goes
	/// to 0.
	/// </summary>
	void LobbyPageArrow(string MyArrow = "last") {
		int NowShow = SHServerModel.inst._TableList.ShowPage;
		int TotalPage =	SHServerModel.inst._TableList.TotalPage;
		int Page = NowShow;
		Page = (MyArrow == "last") ? Page - 1 : Page + 1;
		if (Page < 0) {
			Page = TotalPage - 1;
		}
		if (Page >= TotalPage) {
			Page = 0;
		}
		LobbyPage (Page);
	}

	/// <summary>
	/// Shows the page 1-based over the total, for example "1" of "5".
	/// </summary>
	void LobbyPageShow(int ShowPage, int TotalPage) {
		string Show = (ShowPage + 1).ToString ();
		string Total = TotalPage.ToString ();
		View.inst.LobbyPage (Show, Total);
	}

	#endregion
}
