/*
 * Runs the client side of a five-reel slot machine as one Unity MonoBehaviour. It registers named
 * scene and spin states on a finite-state machine that it ticks every frame. It routes button
 * names and keyboard keys to lobby or main-game actions, and applies server callbacks (the S2C_
 * methods) to the shared ServerModel.inst and Model.inst. A spin runs RunBar, then the server
 * reply S2C_RunBAR_Inner, which calls CheckWinLine and BarNoPipe. DoBarNoPipe then calls SlotGet,
 * whose coroutine waits for the reels and enters OnSlotShow; the win presentation is chained
 * through ShowList codes until ShowList(-1) enters OnSlotStop. Steps hand off by polling flags
 * such as isCheckWinLine, isGetReelTimes, isCountBoard and isFreeSpinNow, and most coroutines are
 * restarted by name so a new run replaces the old one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace STRIPPER
{
	/// <summary>
	/// Singleton controller; Awake stores the instance in inst, and other classes reach it through
	/// Control.inst, so only one should be active at a time.
	/// </summary>
	public class Control : MonoBehaviour
	{
		/// <summary>
		/// Driven from Update each frame; its states are registered by name in FSM_Register, and
		/// every FSM.Enter string in this class must match one of those names.
		/// </summary>
		public FiniteStateMachine FSM = new FiniteStateMachine();
		/// <summary>
		/// Set in Awake; if several instances wake, the last one to run Awake is the one everything
		/// else talks to.
		/// </summary>
		public static Control inst;

		public GameObject LobbyObject;
		public GameObject GameMainObject;

		/// <summary>
		/// GetAlerts maps panel names to fixed slots 0 to 8, so the inspector order of this array
		/// must follow that switch.
		/// </summary>
		public GameObject[] Alerts;

		public GameObject WinLineCount;

		/// <summary>
		/// Signatures match DoClear and DoCreate, which are the methods meant to be assigned to
		/// _Clear and _Create.
		/// </summary>
		public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
		public ClearInvoke _Clear;

		public delegate void CreateClone(GameObject _clone, Transform _parent, string _cloneName = "clone");
		public CreateClone _Create;

		private bool FreeGamePin;
		private bool isFreeGameOver;
		/// <summary>
		/// Filled through a ref argument by QuestionCheck: five inner ArrayLists, one per reel,
		/// each holding the row indices (0 top to 2 bottom) where the stacked symbol was found.
		/// </summary>
		public ArrayList outArrayList;
		/// <summary>
		/// One flag per reel telling whether any Bonus symbol is on it; rebuilt by ReelBonus_Check
		/// and read by isBonusAnticipation.
		/// </summary>
		private bool[] isBonus = new bool[5];
		/// <summary>
		/// True while one super-spin round is playing; DoSuperSpin_Couroutine sets it before each
		/// round and waits until DoWinLine clears it.
		/// </summary>
		public bool isFreeSpinNow;
		/// <summary>
		/// Sum of all super-spin round wins; reset at the start of the feature, grown by DoFreeSpin
		/// and shown by CheckWinBox at the end.
		/// </summary>
		private long FreeSpinTotalPoint;
		/// <summary>
		/// 5 reels by 3 rows of flags; true lets the cell play its win animation, false hides it
		/// behind a big picture or wild; reset and filled by FillBigPicMask and read by
		/// isDoPrizeAnimation.
		/// </summary>
		private ArrayList bigPicMask = new ArrayList()
		{
			new ArrayList() { true, true, true },
			new ArrayList() { true, true, true },
			new ArrayList() { true, true, true },
			new ArrayList() { true, true, true },
			new ArrayList() { true, true, true }
		};
		/// <summary>
		/// One flag per link bonus pool telling Coroutine_LinkBonusUpdate to keep counting;
		/// S2C_LinkBonus_Inner clears it first on each update.
		/// </summary>
		private bool[] isS2C_LinkBonus_Inner = new bool[3];
		private int[] BarNoSave;
		/// <summary>
		/// Handshake flag: S2C_RunBAR_Inner clears it, CheckWinLine sets it, and DoBarNoPipe waits
		/// for it before stopping the reels.
		/// </summary>
		private bool isCheckWinLine;
		/// <summary>
		/// Same handshake for reel spin lengths: cleared by S2C_RunBAR_Inner, set by GetReelTimes.
		/// </summary>
		private bool isGetReelTimes;

		public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();
        
		private void Awake()
		{
			// inst is assigned before the FSM states are built, so anything that reads
			// Control.inst during setup sees this object.
			inst = this;
			DefaultSet();
			// Registers all states and names Intro as the entry state.
			FSM_Register();
		}

		private void Start()
		{
		}

		public void Update()
		{
			// Global keys are read before the state machine ticks, so a "]" jump into MainGame
			// takes effect in the same frame.
			KeyBlinding();
			FSM.Update();
		}

		/// <summary>
		/// GameObject.Find only returns active objects, so which handler runs depends on whether
		/// the Lobby or MainGame root is active; ChangeLobbyScene and ChangeMainGameScene switch
		/// them.
		/// </summary>
		public void BTNsListener(string BTN_Name)
		{
			//主選單點擊事件
			if (GameObject.Find("Lobby") != null)
			{
				BTN_ChooseMachine(BTN_Name);
			}

			//主遊戲點擊事件
			if (GameObject.Find("MainGame") != null)
			{
				BTN_MainGame(BTN_Name);
			}
		}


        
        
		private void InfoBtn()
		{
            
			// Opens the info panel through the shared alert system and plays the click sound.
			Alert.inst.AlertEmbed("Panel_Info", true);
            Audio.inst.BTN_Click();
            
		}
        

		#region ---- 主選單 ----
		public void ChangeLobbyScene()
		{
			// Shows the lobby root, hides the game root, then points the shared player UI at the
			// lobby's UI node and binds its home and info buttons to this class.
			LobbyObject.SetActive(true);
			GameMainObject.SetActive(false);
			P_GameCtrl.instance.setPlayerUI(LobbyObject.transform.FindChild("Offset/Panel/UI"), false);
			P_GameCtrl.instance.playerUI.homeRegister(new P_PlayerUIBtn(LobbyExitBtn));
			P_GameCtrl.instance.playerUI.infoRegister(new P_PlayerUIBtn(InfoBtn));
		}

		public void ChangeMainGameScene()
		{
			// Activates the game root before binding the player UI to its SlotRun node, then
			// registers all main-game callbacks.
			LobbyObject.SetActive(false);
			GameMainObject.SetActive(true);
			P_GameCtrl.instance.setPlayerUI(GameMainObject.transform.FindChild("SlotRun"), true);
			mainGameBtnRegister();
		}

		public GameObject GetAlerts(string _value)
		{
			// Unknown panel names fall through the switch and return null.
			GameObject go = null;

			switch (_value)
			{
				case "Panel_BackSave":
					go = Alerts[0];
					break;
				case "Panel_ConfirmBox":
					go = Alerts[1];
					break;
				case "Panel_IDLogin":
					go = Alerts[2];
					break;
				case "Panel_Info":
					go = Alerts[3];
					break;
				case "Panel_KeepTable":
					go = Alerts[4];
					break;
				case "Panel_LoginBox":
					go = Alerts[5];
					break;
				case "Panel_NoMoney":
					go = Alerts[6];
					break;
				case "Panel_OffLine":
					go = Alerts[7];
					break;
				case "Panel_TablePW":
					go = Alerts[8];
					break;
				default:
					break;
			}

			return go;
		}
        
		public void DoClear(GameObject _clone, float WaitTime)
		{
			// Entry matching the ClearInvoke signature; the removal itself runs as a coroutine so
			// it can wait.
			StartCoroutine(CloneClear(_clone, WaitTime));
		}

		private IEnumerator CloneClear(GameObject _clone, float WaitTime)
		{
			// A clone that is already null skips the wait entirely.
			if (_clone != null)
			{
				yield return new WaitForSeconds(WaitTime);
			}
			// Checked again after the wait because the object may have been destroyed meanwhile;
			// Unity's == treats destroyed objects as null.
			if (_clone != null)
			{
				_clone.SetActive(false);
			}
			if (_clone != null)
			{
				UnityEngine.Object.Destroy(_clone);
			}
		}



        
		public void DoOpenOriImage(GameObject OriOBJ , float WaitTime)
		{
			// Coroutine entry that re-shows an Image after a delay.
			StartCoroutine(OpenOriImage(OriOBJ, WaitTime));
		}

		private IEnumerator OpenOriImage(GameObject OriOBJ ,float WaitTime)
		{
			yield return new WaitForSeconds(WaitTime);

			// OriOBJ must carry a UI Image component, since the result is used without a null
			// check.
			UnityEngine.UI.Image MyImage = OriOBJ.GetComponent<UnityEngine.UI.Image>();
			MyImage.enabled = true;
		}



		public void DoCreate(GameObject _clone, Transform _parent, string _cloneName)
		{
			// Instantiates the prefab, parents it, renames it and activates it.
			GameObject new_clone = UnityEngine.Object.Instantiate(_clone);

			// worldPositionStays false keeps the prefab's local position and scale under the new
			// parent.
			new_clone.transform.SetParent(_parent, false);
			new_clone.transform.name = _cloneName;

			new_clone.SetActive(new_clone);
		}
        
		public void LoginBox()
		{
			Alert.inst.AlertEmbed("Panel_LoginBox", true);
		}

		public void WebsocketLoginBox()
		{
			Alert.inst.AlertEmbed("Panel_LoginBox_Websocket", true);
		}
        
		private void KeyBlinding()
		{
			// Debug shortcut: with no network, "]" jumps straight to the main game and hides any
			// active Loading object.
			if (Input.GetKeyDown("]"))
			{
				if (Network.inst.isNoNetwork())
				{
					FSM.Enter("MainGame");
                    
					if (GameObject.Find("Loading") != null)
					{
						GameObject.Find("Loading").SetActive(false);
					}
				}
			}
		}
        
		public void LobbyAwake()
		{
			// Called on lobby entry; switches scenes and starts the intro audio.
			DoLobbyAwake();
		}

		private void DoLobbyAwake()
		{
			ChangeLobbyScene();
			Audio.inst.Intro();
		}

		public void LobbyUpdate()
		{
			// Polled each tick; does nothing while the lobby root is inactive.
			if (GameObject.Find("Lobby") != null)
			{
				LobbyKeyBlinding();

				LobbyLinkBonus();
				LobbyNowPoint();
			}
		}

		private void LobbyLinkBonus()
		{
			
			// Pools 0 to 2 go to display slots 1 to 3, and each shows the pool's Show value, which
			// Coroutine_LinkBonusUpdate animates toward Real.
			View.inst.LobbyLinkBonus(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.LinkBonusPool[0].Show) , 1);
			View.inst.LobbyLinkBonus(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.LinkBonusPool[1].Show), 2);
			View.inst.LobbyLinkBonus(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.LinkBonusPool[2].Show), 3);
		}

		private void LobbyNowPoint()
		{
			// Shows the player's current points as formatted by pipe.GetStringFromNumber.
			View.inst.LobbyNowPoint(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.NowPoint));
		}

		private void LobbyKeyBlinding()
		{
			// Left and right arrows page the table list and wrap at both ends.
			if (Input.GetKeyDown("left"))
			{
				LobbyPageArrow("last");
			}
			if (Input.GetKeyDown("right"))
			{
				LobbyPageArrow("next");
			}
		}

		private void BTN_ChooseMachine(string BTN_Name)
		{
			Debug.Log("BTN_ChooseMachine !!   " + BTN_Name);
			//選機台
			if (BTN_Name.IndexOf("LobbyMachine") != -1)
			{
				GameObject MyMachine = GameObject.Find(BTN_Name);
				if (MyMachine)
				{
					// int.Parse throws if the NO text is not a plain integer.
					int mNo = int.Parse(MyMachine.transform.FindChild("NO").GetComponent<UnityEngine.UI.Text>().text) - 1;
					Func_ChooseMachine(mNo);
					Audio.inst.BTN_Click();
				}
			}

			// Also evaluated for machine buttons, but their names match none of these cases.
			switch (BTN_Name)
			{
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
					// Lets the server pick a table.
					Network.inst.AutoTable();
					Audio.inst.BTN_Click();
					break;
				case "LobbyExitBtn":
					Audio.inst.BTN_Click();
					P_GameCtrl.instance.ChangeScene("Lobby");
					break;
			}
		}

		private void LobbyExitBtn()
		{
			// Same exit as the LobbyExitBtn case, in the form the player UI home button expects.
			Audio.inst.BTN_Click();
			P_GameCtrl.instance.ChangeScene("Lobby");
		}

		private void Func_ChooseMachine(int No)
		{
			// Stores the chosen index before sending the request; the reply arrives in
			// S2C_IntoTableRet_Inner, or in S2C_ConfirmTable when another table is kept.
			ServerModel.inst._TableList.GoTable = No;
			Network.inst.C2S_IntoBAR();
		}

		#endregion

		#region ---- MainGame ----

		public void MainGameUpdate()
		{
			// Game keys only work while the game root is active; MainGameAlwaysUpdate makes the
			// same check itself.
			if (GameObject.Find("MainGame") != null)
			{
				MainGameKeyBlinding();
			}
			MainGameAlwaysUpdate();
		}

		public void MainGameAlwaysUpdate()
		{
			if (GameObject.Find("MainGame") != null)
			{
				// Refreshes jackpots, player points and win points every tick, then reads keys
				// that work in any spin state.
				MainGameLinkBonus();
				MainGameGold();
				MainGameWinPoint();

				WholeGameKeyBlinding();
			}
		}

		/// <summary>
		/// Same as MainGameAlwaysUpdate except it leaves player points alone, so the money display
		/// is not refreshed while this variant is used.
		/// </summary>
		public void SuperSpinMainGameAlwaysUpdate()
		{
			if (GameObject.Find("MainGame") != null)
			{
				MainGameLinkBonus();
				MainGameWinPoint();

				WholeGameKeyBlinding();
			}
		}


		public void MainGameStart()
		{
			Coroutine_MainGameStart();
		}

		private void Coroutine_MainGameStart()
		{
			// Switches to the game root, hides the bet tooltip, fills the table, bet and auto
			// displays, starts the music, then puts every reel into its default state.
			ChangeMainGameScene();
			View.inst.BetText(false);
			MainGameTableNo();
			MainGameBet();
			MainGameAutoHud();
			Audio.inst.MainGame();

			ReelSetDefault();
		}

		private void MainGameExit()
		{
			// Sends the exit request; S2C_ExitTableRet_Inner handles the reply.
			Network.inst.C2S_ExitTable();
		}


		public void DoAutoRunbar()
		{
			// Restarting by name ensures only one pending auto spin waits at a time.
			StopCoroutine("CoroutineAutoRunbar");
			StartCoroutine("CoroutineAutoRunbar");
		}

		private IEnumerator CoroutineAutoRunbar()
		{
			// Waits while a win carousel is playing, unless a count board has started; then the
			// next spin is sent.
			while (ServerModel.inst._States.isCarousel && !ServerModel.inst._States.isCountBoard)
			{
				yield return null;
			}
			RunBar();
		}
      

		private void MainGameAutoHud()
		{
			// An active endless auto mode shows "@" instead of the remaining count.
			int AT = ServerModel.inst._Auto.AutoSpinTimes;
			string AutoTime = pipe.GetStringFromNumber(AT);
			bool isAuto = ServerModel.inst._Auto.isAuto;
			if (isAuto)
			{
				AutoTime = "@";
			}

			View.inst.MainGameDeposit(AutoTime);
		}

		private void MainGameAutoTimes(bool add)
		{
			// Auto count ranges from 0 to 1000, and reaching 1000 switches to endless auto.
			int MyMax = 1000;
			int MyTimes = ServerModel.inst._Auto.AutoSpinTimes;
			if (add)
			{
				// From 999, one more press sets 1000 and isAuto; from 998 it only goes to 999.
				if (MyTimes >= (MyMax - 1))
				{
					ServerModel.inst._Auto.isAuto = true;
					MyTimes = MyMax;
				}
				else
				{
					MyTimes += 1;
				}
			}
			else
			{
				// Decrements but never below 0, so 1 or 0 both become 0.
				MyTimes = MyTimes <= 1 ? 0 : MyTimes - 1;
			}

			// Any count below the maximum turns endless mode off, so one press down from 1000
			// gives 999 with isAuto false.
			if (MyTimes < MyMax)
			{
				ServerModel.inst._Auto.isAuto = false;
			}
			ServerModel.inst._Auto.AutoSpinTimes = MyTimes;
			MainGameAutoHud();
		}

		//存摺
		private void MainGameUrl(string type = null)
		{
			// Picks a portal page by type and opens it in the external browser; any other type, or
			// null, opens the portal root.
			string url = "http://portal.example";

			if (type == "rank")
			{
				url = "http://portal.example/rank/rank_race.php";
			}
			if (type == "race")
			{
				url = "http://portal.example/event/event_hot.php";
			}
			if (type == "store")
			{
				url = "http://portal.example/value/value_online.php";
			}

			Application.OpenURL(url);
		}

		//自動局數
		private void MainGameAuto(bool isStop = false)
		{
			// Toggles endless auto; isStop forces it off whatever the previous state.
			ServerModel.inst._Auto.isAuto = !ServerModel.inst._Auto.isAuto;
			if (isStop)
			{
				ServerModel.inst._Auto.isAuto = false;
			}

			// Turning auto off also clears the remaining count, while turning it on keeps the
			// count.
			if (!ServerModel.inst._Auto.isAuto)
			{
				ServerModel.inst._Auto.AutoSpinTimes = 0;
			}

			MainGameAutoHud();
		}

		//連線獎池
		private void MainGameLinkBonus()
		{
			// Same pool-to-slot mapping as the lobby display, 0 to 2 shown in slots 1 to 3.
			View.inst.MainGameJackpot(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.LinkBonusPool[0].Show),1);
			View.inst.MainGameJackpot(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.LinkBonusPool[1].Show), 2);
			View.inst.MainGameJackpot(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.LinkBonusPool[2].Show), 3);
		}


		//個人點數
		private void MainGameGold()
		{
			View.inst.MainGamePlayerMoney(pipe.GetStringFromNumber(ServerModel.inst._machineBonus.NowPoint));
		}

		//號碼牌
		private void MainGameTableNo()
		{
			// Table numbers are stored 0-based and shown 1-based.
			int nowTableNo = ServerModel.inst._machineBonus.TableNo + 1;

			View.inst.MainGameTableNo(nowTableNo.ToString());
		}

		//中獎點數
		private void MainGameWinPoint()
		{
			// Shows WinPoint, which SpinDefault and NewWinGold reset to 0 at each spin.
			long MyWinPoint = ServerModel.inst._machineBonus.WinPoint;
			View.inst.MainGameWinMoney(pipe.GetStringFromNumber(MyWinPoint));
		}


        
        
        
		private void MainGameTotalBet()
		{
            
			// Displays the TotalBet computed in MainGameBet.
			long MyWinPoint = ServerModel.inst._machineBonus.TotalBet;
			View.inst.MainGameTotalBet(pipe.GetStringFromNumber(MyWinPoint));
            

		}

		private void MainGameBet()
		{
			// The selected bet-table entry is the per-line bet; total bet is that times the
			// machine's line count, so a multiple of 5 on 25 lines gives 125.
			long Multiple = ServerModel.inst._BetTypes[ServerModel.inst._BetTypesPin];
			ServerModel.inst._machineBonus.LineBet = (int)Multiple;
			ServerModel.inst._machineBonus.TotalBet = Multiple * Model.inst.MachineLine;

            
			MainGameTotalBet();
            
		}

		private void MainGameMaxBet()
		{
			// Selects the last and largest bet-table entry.
			int MyMax = ServerModel.inst._BetTypes.Length - 1;
			ServerModel.inst._BetTypesPin = MyMax;

			MainGameBet();
		}

		private void BetChanger(bool isAdd)
		{
			// Stepping wraps both ways: with four entries, + from index 3 gives 0 and − from 0
			// gives 3.
			int MyMax = ServerModel.inst._BetTypes.Length - 1;

			if (isAdd)
			{
				if (ServerModel.inst._BetTypesPin >= MyMax)
				{
					ServerModel.inst._BetTypesPin = 0;
				}
				else
				{
					ServerModel.inst._BetTypesPin += 1;
				}
			}
			else
			{
				if (ServerModel.inst._BetTypesPin == 0)
				{
					ServerModel.inst._BetTypesPin = MyMax;
				}
				else
				{
					ServerModel.inst._BetTypesPin -= 1;
				}
			}

			MainGameBet();
		}


		private void WholeGameKeyBlinding()
		{
			if (Input.GetKeyDown("space"))
			{
				// Space either spins or stops, depending on SpinState.
				onSpaceKey();
			}

			if (Input.GetKeyDown("["))
			{
				// Forces the OnRotate state without sending a spin request.
				FSM.Enter("OnRotate");
			}
		}

		private void MainGameKeyBlinding()
		{
			if (Input.GetKeyDown("up"))
			{
				// All keys here need the buttons enabled and no auto spin in progress.
				if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
				{
					BetChanger(true);
				}
			}
			if (Input.GetKeyDown("down"))
			{
				if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
				{
					BetChanger(false);
				}
			}


			// m and n step the auto count up and down, and b toggles endless auto.
			if (Input.GetKeyDown("m"))
			{
				if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
				{
					MainGameAutoTimes(true);
				}
			}
			if (Input.GetKeyDown("n"))
			{
				if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
				{
					MainGameAutoTimes(false);
				}
			}
			if (Input.GetKeyDown("b"))
			{
				if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
				{
					MainGameAuto();
				}
			}
		}

		private void ExitPanel()
		{
			// Exit is ignored mid-spin and while auto is spinning.
			if (!isBtnEnable())
				return;

			if (isAutoAndRunning())
				return;

			Debug.Log("ExitPanel");

			// Stops the win-line carousel and auto before saving points, so nothing restarts while
			// the exit dialog is open.
			StopCoroutine("DoWinLineLoop");
			MainGameAuto(true);

			SaveLastPoint();

			// The dialog calls keepTable or noKeepTable according to whether the player keeps the
			// seat.
			P_GameCtrl.instance.ExitPanel(Alert.inst.Parent, keepTable, noKeepTable);
			Audio.inst.BTN_Click();
		}

		private void keepTable()
		{
			Audio.inst.BTN_Click();

			// Keep is 1 to keep the seat and 0 to release it; offline play skips the server and
			// returns to the lobby state directly.
			ServerModel.inst._TableList.Keep = 1;
			if (!Network.inst.isNoNetwork())
			{
				Network.inst.C2S_ExitTable();
			}
			else
			{
				inst.FSM.Enter("Lobby");
			}
		}

		private void noKeepTable()
		{
			Audio.inst.BTN_Click();

			ServerModel.inst._TableList.Keep = 0;
			if (!Network.inst.isNoNetwork())
			{
				Network.inst.C2S_ExitTable();
			}
			else
			{
				inst.FSM.Enter("Lobby");
			}
		}

		private bool isBtnEnable()
		{
			// Buttons work only when StateShow has recorded OnSlotStop or MainGameScene, and an
			// empty state disables them.
			bool isEnable = false;
			string MyFSMState = ServerModel.inst._States.FSMState;

			isEnable = MyFSMState == "OnSlotStop" || MyFSMState == "MainGameScene";

			return isEnable;
		}

		public void BTN_MainGame_Enter(string BTN_Name)
		{
			// Pointer enter on the bet + button shows the bet tooltip only when buttons are
			// enabled; leaving hides it unconditionally.
			switch (BTN_Name)
			{
				case "MainGameBetsplusBtn":
					//Battle Texts
					if (isBtnEnable())
					{
						View.inst.BetText(true);
					}
					break;
			}
		}

		public void BTN_MainGame_Exit(string BTN_Name)
		{
			switch (BTN_Name)
			{
				case "MainGameBetsplusBtn":
					//Battle Texts
					View.inst.BetText(false);
					break;
			}
		}

		private void BTN_MainGame(string BTN_Name)
		{
			// Settings buttons need enabled buttons and no running auto spin; spin needs only
			// enabled buttons, and stop has no check.
			Debug.Log("BTN_MainGame !!!!!!  " + BTN_Name);
			//切換台
			switch (BTN_Name)
			{
				//離開
				case "MainGameExitBtn":
					ExitPanel();
					break;
					//商城
				case "MainGameDepositBtn":
					if (isBtnEnable())
					{
						MainGameUrl("store");
						Audio.inst.BTN_Click();
                        
                        
                        
					}
					break;
					//排行
				case "MainGameRankBtn":
					if (isBtnEnable())
					{
						MainGameUrl("rank");
						Audio.inst.BTN_Click();
                        
					}
					break;
					//比賽
				case "MainGameCompetitionBtn":
					if (isBtnEnable())
					{
						MainGameUrl("race");
						Audio.inst.BTN_Click();
                        
                        
                        
					}
					break;
					//自動
				case "Auto":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						Audio.inst.BTN_Add();
						MainGameAuto();
					}
					break;
					//自動 + 局數
				case "MainGameDepositPlusBtn":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						Audio.inst.BTN_Add();
						MainGameAutoTimes(true);
					}
					break;
					//自動 - 局數
				case "MainGameDepositMinusBtn":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						Audio.inst.BTN_Remove();
						MainGameAutoTimes(false);
					}
					break;
					//下注 最大
				case "MaxBets":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						Audio.inst.BTN_Add();
						MainGameMaxBet();
					}
					break;
					//下注 +
				case "MainGameBetsplusBtn":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						Audio.inst.BTN_Add();
						BetChanger(true);
					}
					break;
					//下注 -
				case "MainGameBetsBetsMinusBtn":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						Audio.inst.BTN_Remove();
						BetChanger(false);
					}
					break;
				case "MainGameSpinBtn":
					if (isBtnEnable())
					{
						RunBar();
					}
					break;
				case "MainGameStopBtn":
					StopRunBar();
					break;
				case "MainGameDescriptionBtn":
					if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
					{
						MainGameAuto(true);
						InfoBtn();
					}
					break;
			}
		}

		private void mainGameBtnRegister()
		{
			// Binds the shared player UI buttons to the handlers below, replacing the lobby's home
			// binding.
			P_GameCtrl.instance.playerUI.homeRegister(new P_PlayerUIBtn(ExitPanel));
			P_GameCtrl.instance.playerUI.autoRegister(new P_PlayerUIBtn(Auto));
			P_GameCtrl.instance.playerUI.betUpRegister(new P_PlayerUIBtn(MainGameBetsplusBtn));
			P_GameCtrl.instance.playerUI.betDownRegister(new P_PlayerUIBtn(MainGameBetsBetsMinusBtn));
			P_GameCtrl.instance.playerUI.spinRegister(new P_PlayerUIBtn(MainGameSpinBtn));
			P_GameCtrl.instance.playerUI.spinStopRegister(new P_PlayerUIBtn(MainGameStopBtn));
		}

		private void Auto()
		{
			// Toggles auto without the enable and auto-play checks applied by the "Auto" button
			// name.
			Audio.inst.BTN_Add();
			MainGameAuto();
		}

		private void MainGameBetsplusBtn()
		{
			if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
			{
				Audio.inst.BTN_Add();
				BetChanger(true);
			}
		}

		private void MainGameBetsBetsMinusBtn()
		{
			if (isBtnEnable() && !ServerModel.inst._Auto.isAutoAndPlay)
			{
				Audio.inst.BTN_Remove();
				BetChanger(false);
			}
		}

		private void MainGameSpinBtn()
		{
			if (isBtnEnable())
			{
				RunBar();
			}
		}

		private void MainGameStopBtn()
		{
			StopRunBar();
		}
		#endregion

		#region ---- FSM State ----
		private void DefaultSet()
		{
		}

		private void FSM_Register()
		{
			// Six states keyed by name; Enter calls elsewhere must use exactly these strings.
			FSM.Register("Intro", new IntroScene());
			FSM.Register("Lobby", new LobbyScene());
			FSM.Register("MainGame", new MainGameScene());
			FSM.Register("OnRotate", new OnRotate());
			FSM.Register("OnSlotShow", new OnSlotShow());
			FSM.Register("OnSlotStop", new OnSlotStop());
			FSM.EntryPoint("Intro");
		}

		public void StateShow(string MyState = "")
		{
			// Stores the current state name for isBtnEnable and isBigPicNow to read.
			ServerModel.inst._States.FSMState = MyState;
		}

		//特寫
		//大獎圖表轉換用
		private Dictionary<int, Dictionary<int, int>> GetBigPicLocale()
		{
			// Returns reel start index, then symbol, then width in reels, for each big picture to
			// draw.
			ReelList[] MyReel = Model.inst._ReelList;
			bool isFreeSpinNow = Control.inst.isFreeSpinNow;

			int[] highPayArray = Model.inst.HighPayID;
			int wildId = (int)PrizeNo.Wild;
			// A high-pay symbol needs at least six cells on the whole board before full-reel
			// stacks of it are looked for.
			int minReelSymboSize = 6;

			Dictionary<int, int> reelSymbolSize = new Dictionary<int, int>();
			Dictionary<int, Dictionary<int, int>> bigPic = new Dictionary<int, Dictionary<int, int>>();
			WinLine[] winLine = Model.inst._WinLine.ToArray();
			WinLineType[] vWinLineType = Model.inst._WinLineType;

			// Outside a super spin, this counts every symbol over all reels.
			if (!isFreeSpinNow)
			{
				for (int idx = 0, iMax = MyReel.Length; idx < iMax; idx++)
				{
					PrizeNo[] perReel = MyReel[idx].ServerReel;

					for (int jdx = 0, jMax = perReel.Length; jdx < jMax; jdx++)
					{
						int symbolId = (int)perReel[jdx];
						if (!reelSymbolSize.ContainsKey(symbolId))
							reelSymbolSize.Add(symbolId, 0);
						reelSymbolSize[symbolId]++;
					}
				}

				//highpay
				for (int idx = 0, iMax = highPayArray.Length; idx < iMax; idx++)
				{
					// For each qualifying high-pay symbol, finds runs of two or more adjacent
					// reels fully stacked with it.
					if (reelSymbolSize.ContainsKey(highPayArray[idx]) && reelSymbolSize[highPayArray[idx]] >= minReelSymboSize)
					{
						bool[] reelResult = CheckReelFullStack(MyReel, highPayArray[idx]);
						int fullReelSize = 0;

						for (int jdx = 0, jMax = reelResult.Length; jdx < jMax; jdx++)
						{
							if (reelResult[jdx])
							{
								fullReelSize++;

								// A run still open at the last reel ends there; a run over reels 3
								// and 4 gives start 3 and width 2.
								if (jdx == (reelResult.Length - 1) && fullReelSize > 1 && checkWinLineCross(jdx - fullReelSize + 1, winLine))
								{
									bigPic.Add(jdx - fullReelSize + 1, new Dictionary<int, int>());
									bigPic[jdx - fullReelSize + 1].Add(highPayArray[idx], fullReelSize);
								}
							}
							else
							{
								// A run ends at the first reel that breaks it: reels 0 to 2
								// stacked and reel 3 not gives start 0, width 3.
								if (fullReelSize > 1 && checkWinLineCross(jdx - fullReelSize, winLine))
								{
									bigPic.Add(jdx - fullReelSize, new Dictionary<int, int>());
									bigPic[jdx - fullReelSize].Add(highPayArray[idx], fullReelSize);
								}

								fullReelSize = 0;
							}
						}
					}
				}

				//wild
				bool[] wildReelResult = CheckReelFullStack(MyReel, wildId);

				// Every reel fully stacked with wild gets its own width-1 picture; start keys
				// cannot collide, since a reel fully stacked with one symbol cannot be fully
				// stacked with another.
				for (int idx = 0, iMax = wildReelResult.Length; idx < iMax; idx++)
				{
					if (wildReelResult[idx])
					{
						bigPic.Add(idx, new Dictionary<int, int>());
						bigPic[idx].Add(wildId, 1);
					}
				}
			}
			else
			{

				// During a super spin only the first win line counts, drawn from reel 0 across its
				// LineCount reels.
				if (winLine.Length > 0 && winLine[0].isWinLine)
				{
					int mySymbol = winLine[0].LineSymbols;
					bigPic.Add(0, new Dictionary<int, int>());
					bigPic[0].Add(mySymbol, winLine[0].LineCount);
				}
			}

			return bigPic;
		}


		private bool checkWinLineCross(int checkReelIdx, WinLine[] winLines)
		{
			// A start reel qualifies if any winning line reaches it: index 2 needs a line with
			// LineCount of at least 3.
			for (int i = 0, iMax = winLines.Length; i < iMax; i++)
			{
				if (winLines[i].isWinLine && winLines[i].LineCount >= checkReelIdx + 1)
				{
					return true;
				}
			}

			return false;
		}

		//reel中有滿版的highpay return true
		//必須全部reel的所有symbol皆相同，才判斷為滿版
		private bool[] CheckReelFullStack(ReelList[] reelList, int symbolId)
		{
			// A reel counts as full only when its first three cells all equal symbolId.
			bool[] result = new bool[reelList.Length];

			for (int i = 0, iMax = reelList.Length; i < iMax; i++)
			{
				PrizeNo[] perReel = reelList[i].ServerReel;

				if (symbolId == (int)perReel[0] && perReel[0] == perReel[1] && perReel[2] == perReel[1])
				{
					result[i] = true;
				}
			}

			return result;
		}

		//===== 舊的特寫邏輯 =======
		//顯示特殊獎項
		private int[] CheckBigPic()
		{
			// Marks 15 in vOut[0] when all five reels are each filled with one identical high-pay
			// symbol; vOut[1] stays 0.
			int[] vOut = new int[2];
			vOut[0] = 0;
			vOut[1] = 0;

			ReelList[] MyReel = Model.inst._ReelList;
			int[] MyReelPin = new int[MyReel.Length];

			for (int i = 0; i < MyReel.Length; i++)
			{
				PrizeNo[] perReel = MyReel[i].ServerReel;
				int all5 = 0;
				for (int j = 0; j < perReel.Length - 1; j++)
				{
					// Counts adjacent mismatches; zero means the whole reel shows one symbol.
					all5 += perReel[j] == perReel[j + 1] ? 0 : 1;
				}
				bool isMyPin = all5 == 0;
				MyReelPin[i] = (int)(isMyPin && isHighPay((int)perReel[0]) ? perReel[0] : PrizeNo.Null);
			}
            
			string MyReelPinTest = "MyReelPin : ";
			for (int i = 0; i < MyReelPin.Length; i++)
			{
				MyReelPinTest += MyReelPin[i].ToString();
				MyReelPinTest += " ,";
			}
			Debuger.Log(MyReelPinTest);

			// Compares every adjacent pair of per-reel results; any difference leaves vOut[0] at
			// 0.
			if (MyReelPin[0] != -1)
			{
				int all5 = 0;
				for (int j = 0; j < MyReelPin.Length - 1; j++)
				{
					bool isMyPin15 = MyReelPin[j] == MyReelPin[j + 1];
					Debuger.Log("isMyPin15 = " + isMyPin15 + "  :" + j);
					all5 += MyReelPin[j] == MyReelPin[j + 1] ? 0 : 1;
				}
				Debuger.Log("MyPin15 = " + all5);

				vOut[0] = all5 == 0 ? 15 : 0;
			}

			Debuger.Log("vOut[0] = " + vOut[0]);

			return vOut;
		}

		private bool isHighPay(int MyPrize = 0)
		{
			// HighPayID is treated as a range from its first to its last element, so it must be
			// non-empty and ordered; with [4..8], id 6 passes and 9 fails.
			int[] highPayArray = Model.inst.HighPayID;

			int first = highPayArray[0];
			int last = highPayArray[highPayArray.Length - 1];

			return !(MyPrize < first || MyPrize > last);
		}


		public void DoBigPic()
		{
			// Restarted by name so a second call replaces the running sequence.
			StopCoroutine("DoBigPicCoroutine");
			StartCoroutine("DoBigPicCoroutine");
		}

		IEnumerator DoBigPicCoroutine()
		{
			// When question markers are pending, waits for their animation plus 0.2 seconds, then
			// clears the markers before drawing pictures.
			if (hasQuest())
			{
			    yield return new WaitForSeconds(GetQuestTIme()+0.2f);
				EndReel();
			}

			Dictionary<int, Dictionary<int, int>> bigPicDict = GetBigPicLocale();

			// Pictures are drawn only when the spin also has a winning line.
			if (bigPicDict.Count > 0 && Model.inst.isWinLine)
			{
				foreach (int locale in bigPicDict.Keys)
				{
					Dictionary<int, int> bigPicIdSize = bigPicDict[locale];

					foreach (int symbolId in bigPicIdSize.Keys)
					{
						int imageIdx;
						if (symbolId == (int)PrizeNo.Wild)
						{

							// The image set is chosen by 5 minus width, so width 1 uses BigPic[4]
							// and width 3 uses BigPic[2].
							imageIdx = 5 - bigPicIdSize[symbolId];
							View.inst.DoBigPicAdd(MainGameInterface.inst.BigPic[imageIdx].ItemImage[0], locale) ;
						}
						else
						{
							//SizeID 4~8非wild的symbol,用BigPiccture規則，[0]=highway2...[4]=highpay1
							imageIdx = 5 - bigPicIdSize[symbolId] ;

							View.inst.checkCoveredWildAndDestory(locale, bigPicIdSize[symbolId]);
							// Covered wilds are cleared first; the item index is symbol id minus
							// 4, so symbol 6 uses ItemImage[2].
							View.inst.DoBigPicAdd(MainGameInterface.inst.BigPic[imageIdx].ItemImage[symbolId - 4], locale);
						}

						// Waits half a second per reel of width before the next picture.
						yield return new WaitForSeconds(bigPicIdSize[symbolId] * 0.5f);
					}
				}
			}

				// The win-line display follows whether or not any picture was drawn.
				WinLine();
		}

        

        


		#endregion

		#region ---- ----
		public void BounsStart()
		{
			FreeGamePin = false;
		}

		private bool isFeatureGame()
		{
			WinModeDef winMode = Model.inst.WinMode;

			// Only SuperSpin mode counts as the feature game.
			return winMode == WinModeDef.SuperSpin;
		}



        
		private void CheckFreeGame()
		{
			if (isFeatureGame())
			{
				StopCoroutine("DoCheckFreeGame");
				StartCoroutine("DoCheckFreeGame");
			}
			else
			{
				// Without the feature, the spin ends by entering OnSlotStop.
				ShowList( - 1 );
			}
		}

		private IEnumerator DoCheckFreeGame()
		{
			// Plays bonus audio and highlights every Bonus cell for 2 seconds before starting the
			// feature.
			Audio.inst.BonusGame();

			DoBonusPrize();
			yield return new WaitForSeconds(2f);
            
			WinModeDef winMode = Model.inst.WinMode;

			switch (winMode)
			{
				case WinModeDef.SuperSpin:
					// Waits until S2C_SuperSpin has queued at least one round.
					while (Model.inst._FreeSpin.Count < 1)
					{
						yield return null;
					}
					SuperSpin();
					break;
			}

			// SuperSpin only starts a coroutine, so this cleanup runs right after the feature
			// begins, not after it ends.
			View.inst.DoWinPrizeAnimate_Clean();
			View.inst.DoWinPrizeDefault();
		} 

		private void DoBonusPrize()
		{
			Audio.inst.WinLineSymbo(10);
			for (int Pin = 0; Pin < Model.inst._ReelList.Length; Pin++)
			{
				ReelList ONE = Model.inst._ReelList[Pin];
				for (int Pin2 = 0; Pin2 < ONE.ServerReel.Length; Pin2++)
				{
					PrizeNo MyServerNo = ONE.ServerReel[Pin2];
					if (MyServerNo == PrizeNo.Bonus)
					{
						View.inst.DoWinPrize(Pin, Pin2, PrizeNo.Bonus);
					}
				}
			}
		}

		//FreeGame死掉了會來call這個
		public void FreeGameOver()
		{
			// Only sets the flag; nothing here reads it.
			isFreeGameOver = true;
		}

		private void DoJP()
		{
			//JackPot中獎
			WinModeDef winMode = Model.inst.WinMode;

			// Jackpot modes JP1 to JP3 play the jackpot sequence, and every other mode goes on to
			// the free-game check.
			switch (winMode)
			{
				case WinModeDef.JP1:
				case WinModeDef.JP2:
				case WinModeDef.JP3:
					StopCoroutine("DoJP_Couroutine");
					StartCoroutine("DoJP_Couroutine");
					break;
				default:
					CheckFreeGame();
					break;
			}
		}

		private void JackpotCallback()
		{
			// The jackpot game calls this when it ends, and the spin finishes one second later.
			StartCoroutine("DoTransitionOut");
		}

		private IEnumerator DoJP_Couroutine()
		{
			DoJPPrize();
			yield return new WaitForSeconds(2f);
			View.inst.DoWinPrizeAnimate_Clean();
			View.inst.DoWinPrizeDefault();
            
			JackpotGameComplete JackpotComplete = JackpotCallback;
			// Subtracts 20 from the mode's integer value to get the jackpot game's mode number.
			int JPMode = (int)Model.inst.WinMode - 20;
			View.inst.DoJackpotGame(JPMode, JackpotComplete);
		}

		private IEnumerator DoTransitionOut()
		{
			yield return new WaitForSeconds(1f);
			ShowList(-1);
			StopCoroutine("DoTransitionOut");
		}

		private void DoJPPrize()
		{
			// Highlights every JP cell on the board.
			Audio.inst.WinLineSymbo(9);
			for (int Pin = 0; Pin < Model.inst._ReelList.Length; Pin++)
			{
				ReelList ONE = Model.inst._ReelList[Pin];
				for (int Pin2 = 0; Pin2 < ONE.ServerReel.Length; Pin2++)
				{
					PrizeNo MyServerNo = ONE.ServerReel[Pin2];
					if (MyServerNo == PrizeNo.JP)
					{
						View.inst.DoWinPrize(Pin, Pin2, PrizeNo.JP);
					}
				}
			}
		}
		#endregion

		#region ---- 問號特寫 ----
		/***************************************************/
		/*       try to find the sameSymbol at reel        */
		/***************************************************/
		private void CheckQuest(int[] BarNo, bool isWinLine)
		{
			// Clears old markers before searching, so a spin without a match leaves none.
			CheckQuestDefault();

			bool hasQuest = GetQuestLocale(BarNo, (int)PrizeNo.Wild, isWinLine, ref outArrayList);

			if (hasQuest)
			{
				for (int i = 0; i < outArrayList.Count; i++)
				{
					int getCorner = (outArrayList[i] as ArrayList).Count;

					if (getCorner > 0)
					{
						for (int j = 0, jMax = (outArrayList[i] as ArrayList).Count; j < jMax; j++)
						{
							// Three rows per reel; outArrayList rows count from the top while
							// ServerReelQuestion, like ServerReel, is stored reversed, so row 0
							// sets index 2.
							int corner = 3;
							int reverseIndex = corner - 1 - ((int)(outArrayList[i] as ArrayList)[j]);
							Model.inst._ReelList[i].ServerReelQuestion[reverseIndex] = true;
						}
					}
				}
			}
		}

		private bool GetQuestLocale(int[] faceData, int wildID, bool hasWin, ref ArrayList outArrayList)
		{
			// faceData is row-major with five cells per row, so reel r at row j is index r + j *
			// 5; reel 2, row 1 is index 7.
			Dictionary<int, int> reelSameSymbol = new Dictionary<int, int>();
			bool[] hasWildSymbolReel = new bool[5];

			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					// Cells holding the value 9 are not counted.
					if (faceData[i + j * 5] == 9)
						continue;

					if (!reelSameSymbol.ContainsKey(faceData[i + j * 5]))
						reelSameSymbol.Add(faceData[i + j * 5], 0);
					reelSameSymbol[faceData[i + j * 5]]++;
				}
			}

			// Marks each reel containing a wild in any row.
			for (int i = 0; i < 5; i++)
			{
				hasWildSymbolReel[i] = false;
				for (int j = 0; j < 3; j++)
				{
					if (faceData[i + j * 5] == wildID)
					{
						hasWildSymbolReel[i] = true;
					}
				}
			}
			// The first symbol with at least three cells on the first three reels that passes
			// QuestionCheck wins; later symbols are not tried.
			foreach(int key in reelSameSymbol.Keys)
			{
				if (reelSameSymbol[key] >= 3 && QuestionCheck(faceData, key, hasWin, hasWildSymbolReel, ref outArrayList))
				{
					return true;
				}
			}
			return false;
		}

		private bool QuestionCheck(int[] faceData, int stackedSymbol, bool hasWin, bool[] hasWildSymbolReel, ref ArrayList outArrayList)
		{
			if (outArrayList == null)
			{
				outArrayList = new ArrayList();
			}

			// Emptied and refilled on every call, so results from the previous symbol never
			// remain.
			outArrayList.Clear();

			//outArrayList have 5 item, represent reel, every reel content original index
			//ex  outArrayList[0] is arryList contain(0) (2)
			//  (0)  (3) 
			//  (1)  (4) 
			//  (2)                  
			for (int i = 0; i < 5; i++)
			{
				outArrayList.Add(new ArrayList());
			}

			//find both all find
			for (int i = 0; i < 5; i++)
			{
				(outArrayList[i] as ArrayList).Clear();

				// Only vertical runs of two or three through the middle row count: rows 0-1, 1-2
				// or all three; rows 0 and 2 with a different middle count nothing.
				int mark0 = faceData[i];
				int mark1 = faceData[i + 5];
				int mark2 = faceData[i + 10];

				if (mark0 == stackedSymbol && mark1 == stackedSymbol && mark2 == stackedSymbol)
				{
					(outArrayList[i] as ArrayList).Add(0);
					(outArrayList[i] as ArrayList).Add(1);
					(outArrayList[i] as ArrayList).Add(2);
				}
				else if (mark0 == stackedSymbol && mark1 == stackedSymbol) //mark2 not match
				{
					(outArrayList[i] as ArrayList).Add(0);
					(outArrayList[i] as ArrayList).Add(1);
				}
				else if (mark1 == stackedSymbol && mark2 == stackedSymbol)//mark 0 not match
				{
					(outArrayList[i] as ArrayList).Add(1);
					(outArrayList[i] as ArrayList).Add(2);
				}
			}

			bool hasQuestion = false;
			//has already encount win but still not over rudulight
			//Normal Circustance
			int totalDetect = 3 + 1;
			// Four or more hits on reels 0 to 2 with no wild on reels 1 or 2 qualifies; e.g. 3 on
			// reel 0 and 2 on reel 1 gives 5. With a win, reel 4 is dropped only when reel 3 has
			// no hit and no wild.
			if (!hasWildSymbolReel[1] && !hasWildSymbolReel[2] &&
				hasWin && (outArrayList[0] as ArrayList).Count + (outArrayList[1] as ArrayList).Count + (outArrayList[2] as ArrayList).Count >= totalDetect)
			{
				//can not be sure after that index 
				//light rudulight

				if ((outArrayList[3] as ArrayList).Count == 0 && !hasWildSymbolReel[3])
				{
					(outArrayList[4] as ArrayList).Clear();
				}

				hasQuestion = true;           //have find some answer we show
			}
			else if (!hasWildSymbolReel[1] && !hasWildSymbolReel[2] &&
				(outArrayList[0] as ArrayList).Count + (outArrayList[1] as ArrayList).Count + (outArrayList[2] as ArrayList).Count >= totalDetect)
			{
				(outArrayList[3] as ArrayList).Clear();
				(outArrayList[4] as ArrayList).Clear();

				// The same count without a win drops reels 3 and 4 entirely.
				hasQuestion = true;
			}
			//reel 1 , reel2 has wild , find at reel0 & reel2 , or reel0 & reel1
			else if (hasWildSymbolReel[1] && hasWildSymbolReel[2] && (outArrayList[0] as ArrayList).Count == 3)
			{
				if ((outArrayList[3] as ArrayList).Count == 0 && !hasWildSymbolReel[3])
				{
					(outArrayList[4] as ArrayList).Clear();
				}
				hasQuestion = true;
			}
			//reel1 has wild symbol , find at reel0 & reel2
			else if (hasWildSymbolReel[1] && (outArrayList[0] as ArrayList).Count + (outArrayList[2] as ArrayList).Count >= totalDetect)
			{
				if ((outArrayList[3] as ArrayList).Count == 0 && !hasWildSymbolReel[3])
				{
					(outArrayList[4] as ArrayList).Clear();
				}

				hasQuestion = true;
			}
			//reel2 has wild symbol , find at reel0 & 1
			else if (hasWildSymbolReel[2] && (outArrayList[0] as ArrayList).Count + (outArrayList[1] as ArrayList).Count >= totalDetect)
			{
				if ((outArrayList[3] as ArrayList).Count == 0 && !hasWildSymbolReel[3])
				{
					(outArrayList[4] as ArrayList).Clear();
				}

				hasQuestion = true;
			}
			else if (hasWildSymbolReel[0] || hasWildSymbolReel[1] || hasWildSymbolReel[2])
			{
				// With a wild on any of the first three reels, one fully stacked reel among them
				// is enough.
				if ((outArrayList[0] as ArrayList).Count == 3 || (outArrayList[1] as ArrayList).Count == 3 || (outArrayList[2] as ArrayList).Count == 3)
				{
					if ((outArrayList[3] as ArrayList).Count == 0 && !hasWildSymbolReel[3])
					{
						(outArrayList[4] as ArrayList).Clear();
					}

					hasQuestion = true;
				}
				else
				{
					hasQuestion = false;
				}
			}
			//reset outerArrayList if no target
			if (!hasQuestion)
			{
				// On failure every reel list is cleared, so the caller sees no markers.
				for (int i = 0; i < 5; i++)
				{
					(outArrayList[i] as ArrayList).Clear();
				}
			}

			return hasQuestion;
		}
		#endregion

		#region ---- 免特寫 ----
		private bool isNotNormalWin(long MyWinPoint)
		{
			// A win of at least 8 times the last total bet is not normal: with a bet of 100, 800
			// or more.
			long MyTotalBet = ServerModel.inst._machineBonus.LastTotalBet;
			long BigWin = MyTotalBet * 8;
			long MegaWin = MyTotalBet * 20;

			return MyWinPoint >= BigWin;
		}

		IEnumerator CheckWinBox(long MyWinPoint)
		{
			// isCountBoard stays true for the whole display; RunBar-side waits and
			// DoCheckNormalCountBoard poll it.
			ServerModel.inst._States.isCountBoard = true;

			long MyTotalBet = ServerModel.inst._machineBonus.LastTotalBet;
			long BigWin = MyTotalBet * 8;
			long MegaWin = MyTotalBet * 20;

			float CountBoardWait = 1f;

			// 20 times the bet or more shows MegaWin, 8 to 20 times shows BigWin, and less shows
			// BonusWin; with a bet of 100 a win of 2500 is MegaWin.
			if (MyWinPoint >= MegaWin)
			{
				// The first call returns extra seconds that are added to the 1-second base wait;
				// the second call without the flag ends that screen.
				CountBoardWait += View.inst.DoCountScreen("MegaWin", true, MyWinPoint);
				yield return new WaitForSeconds(CountBoardWait);
				View.inst.DoCountScreen("MegaWin");
			}
			else if (MyWinPoint >= BigWin && MyWinPoint < MegaWin)
			{
				CountBoardWait += View.inst.DoCountScreen("BigWin", true, MyWinPoint);
				yield return new WaitForSeconds(CountBoardWait);
				View.inst.DoCountScreen("BigWin");
			}
			else
			{
				CountBoardWait += View.inst.DoCountScreen("BonusWin", true, MyWinPoint);
				yield return new WaitForSeconds(CountBoardWait);
				View.inst.DoCountScreen("BonusWin");
			}

			// Holds one more second before releasing the flag.
			yield return new WaitForSeconds(1f);
			ServerModel.inst._States.isCountBoard = false;
		}

		private void CheckNormalCountBoard()
		{
			StopCoroutine("DoCheckNormalCountBoard");
			StartCoroutine("DoCheckNormalCountBoard");
		}

		private IEnumerator DoCheckNormalCountBoard()
		{
			// Big wins show the count board and wait for it before the jackpot step; normal wins
			// go straight to it.
			long WinPoint = ServerModel.inst._machineBonus.RealWinPoint;
			if (isNotNormalWin(WinPoint))
			{
				StopCoroutine(CheckWinBox(WinPoint));
				StartCoroutine(CheckWinBox(WinPoint));

				while (ServerModel.inst._States.isCountBoard)
				{
					yield return null;
				}
				DoJP();
			}
			else
			{
				DoJP();
			}
		}
		#endregion

		#region ---- ----

		private void isBonusSetDefault()
		{
			// Clears every reel's bonus flag.
			for (int i = 0; i < isBonus.Length; i++)
			{
				isBonus[i] = false;
			}
		}

		public void ReelBonus_Check()
		{
			//空的會set false，因此此method適用於已拉回的reel
			for (int PIN = 0; PIN < Model.inst._ReelList.Length; PIN++)
			{
				ReelList ONE = Model.inst._ReelList[PIN];
				// A reel counts as a bonus reel with one or more Bonus cells.
				int isBonusTrue = 0;
				for (int PIN2 = 0; PIN2 < ONE.ServerReel.Length; PIN2++)
				{
					PrizeNo MyServerNo = ONE.ServerReel[PIN2];
					isBonusTrue += (MyServerNo == PrizeNo.Bonus) ? 1 : 0;
				}
				isBonus[PIN] = isBonusTrue >= 1;
			}
		}

		public int getStoppedReelJackPotCount(int ReelNo)
		{
			// Counts JP cells only on the reels before ReelNo: ReelNo 3 scans reels 0 to 2, and
			// ReelNo 0 counts none.
			int count = 0;
			for (int ii = 0; ii < ReelNo; ii++)
			{
				PrizeNo[] serverReel = Model.inst._ReelList[ii].ServerReel;
				for (int jj = 0; jj < serverReel.Length; jj++)
				{
					count += serverReel[jj] == PrizeNo.JP ? 1 : 0;
				}

			}
			return count;
		}

		#endregion


		#region ---- BOX滾動過程 ----
		public void SlotGet()
		{
			StopCoroutine("DoSlotRotateOutro");

			// SpinState 2 makes space or the stop button call StopRunBar while the reels finish.
			SpinBtn(2);

			StartCoroutine("DoSlotRotateOutro");
		}

		private IEnumerator DoSlotRotateOutro()
		{
			// Waits until no reel has remaining spin time or a rotating flag.
			while (isRotatingNow())
				yield return null;

			Audio.inst.StopRotating();    //room for this , must before audio.box()
			Audio.inst.DeleteBoxAudio();  //cut small win sound cuz done.
			View.inst.DoBoxWrap_Clean();

			// After the audio stops, the board pauses for SlotStopDelay before results show.
			yield return new WaitForSeconds(Model.inst.SlotStopDelay);

			// Normal spins save the board to LastReel so ReLastReel can restore it after a super
			// spin.
			if (!isFreeSpinState())
			{
				DoSaveLastReel();
			}
			FSM.Enter("OnSlotShow");
		}

		public void SlotRotateRoll(int ReelNo, RunState _RunState = RunState.OnRotate)
		{
			// An existing ReelRotate is told to exit before a fresh one is added, so each reel is
			// driven by the newest component.
			if (Game_Item.inst.targetObject[ReelNo].GetComponent<ReelRotate>() != null)
			{
				Game_Item.inst.targetObject[ReelNo].GetComponent<ReelRotate>().Exit();
			}
			ReelRotate NEW = Game_Item.inst.targetObject[ReelNo].AddComponent<ReelRotate>();
			NEW.ReelNo = ReelNo;
			NEW._RunState = _RunState;
		}
        

		private void ReelSetDefault()
		{
			int ReelMax = Model.inst._ReelList.Length;
			for (int Pin = 0; Pin < ReelMax; Pin++)
			{
				// Adds a SetDefault rotator to every reel.
				SlotRotateRoll(Pin, RunState.SetDefault);
			}
		}
        
		private void DoSaveLastReel()
		{
			for (int Pin = 0; Pin < Model.inst._ReelList.Length; Pin++)
			{
				PrizeNo[] Reel = Model.inst._ReelList[Pin].Reel;
				for (int k2 = 0; k2 < Reel.Length; k2++)
				{
					// Copies element by element, so LastReel must be at least as long as Reel.
					Model.inst._ReelList[Pin].LastReel[k2] = Reel[k2];
				}
			}
		}

		private void ReLastReel()
		{
			// Runs two seconds after a super spin: it clears big pictures and wilds, rolls each
			// reel back to the saved board and restores Reel.
			View.inst.CleanWildBigPicture();
			View.inst.DeleBigPicture();
			for (int Pin = 0; Pin < Model.inst._ReelList.Length; Pin++)
			{
				View.inst.DoRotate(Pin, Model.inst._ReelList[Pin].LastReel, pipe.falseGroup(5), 2);
				for (int Pin2 = 0; Pin2 < Model.inst._ReelList[Pin].Reel.Length; Pin2++)
				{
					Model.inst._ReelList[Pin].Reel[Pin2] = Model.inst._ReelList[Pin].LastReel[Pin2];
				}
			}
		}


		public bool isBigPicNow(int ReelNo, string BigPicName)
		{
			string FSMState = ServerModel.inst._States.FSMState;
			// Outside the MainGameScene state this always reports false.
			if (FSMState != "MainGameScene")
			{
				return false;
			}

			int isNow = 0;
			Transform MyObj = MainGameInterface.inst.BigPicTarget.transform.GetChild(ReelNo);
			int cCount = MyObj.childCount;
			for (int i = 0; i < cCount; i++)
			{
				// Looks for a child with the given name under the reel's slot of BigPicTarget.
				isNow += MyObj.GetChild(i).name == BigPicName ? 1 : 0;
			}

			return isNow >= 1;
		}


		private bool isAuto()
		{
			int AT = ServerModel.inst._Auto.AutoSpinTimes;
			bool isAuto = ServerModel.inst._Auto.isAuto;

			// Auto counts as on with one or more remaining spins or endless mode.
			return AT >= 1 || isAuto;
		}

		//自動開始後,不能支解
		private bool isAutoAndRunning()
		{
			// Auto is running when buttons are disabled, meaning a spin is in progress, and auto
			// is on.
			bool isAutoIng = !isBtnEnable() && isAuto();

			return isAutoIng;
		}


		public bool isFreeSpinState()
		{
			// FreeSpinTime is -1 outside the feature, so any round index 0 or more also means
			// free-spin state.
			bool isFree = Model.inst.WinMode == WinModeDef.OnSuperSpin
			              || !(ServerModel.inst._States.FreeSpinTime == -1);

			return isFree;
		}

		public bool isRotatingNow()
		{
			// Adds up remaining spin times and rotating flags; any positive total means some reel
			// is still moving.
			int all6 = 0;
			int[] SlotRotateTime = ServerModel.inst._States.SlotRotateTime;
			bool[] isSlotRotate = ServerModel.inst._States.isSlotRotate;
			foreach (int once in SlotRotateTime)
			{
				all6 += once;
			}
			foreach (bool once in isSlotRotate)
			{
				all6 += once ? 1 : 0;
			}
            
			return all6 > 0;
		}

		public bool hasQuest()
		{
			// True when any reel has at least one question marker.
			int all = 0;
			for (int i = 0; i < Model.inst._ReelList.Length; i++)
			{
				bool[] ServerReelQuestion = Model.inst._ReelList[i].ServerReelQuestion;
				for (int j = 0; j < ServerReelQuestion.Length; j++)
				{
					all += ServerReelQuestion[j] ? 1 : 0;
				}
			}
			return all >= 1;
		}

		private void EndReel()
		{
			// Clears both the display markers and the server markers on every reel.
			for (int ii = 0; ii < Model.inst._ReelList.Length; ii++)
			{
				for (int jj = 0; jj < Model.inst._ReelList[ii].ReelQuestion.Length; jj++)
				{
					Model.inst._ReelList[ii].ReelQuestion[jj] = false;
				}

				for (int kk = 0; kk < Model.inst._ReelList[ii].ServerReelQuestion.Length; kk++)
				{
					Model.inst._ReelList[ii].ServerReelQuestion[kk] = false;
				}
			}
		}


		private int FreeSpinReelMax(int ReelNo)
		{
			// Unknown FreeSpinTime values keep 4 for every reel; for times 0 to 3 the reel at 4
			// minus the time gets 0.
			int MyMax = 4;
			int MyFreeSpinTime = ServerModel.inst._States.FreeSpinTime;

			if (MyFreeSpinTime == 0)
			{
				switch (ReelNo)
				{
					case 4:
						MyMax = 0;
						break;
					case 0:
						MyMax = 1;
						break;
					case 1:
						MyMax = 2;
						break;
					case 2:
						MyMax = 3;
						break;
					case 3:
						MyMax = 4;
						break;
				}
			}
			else if (MyFreeSpinTime == 1)
			{
				switch (ReelNo)
				{
					case 3:
						MyMax = 0;
						break;
					case 0:
						MyMax = 1;
						break;
					case 1:
						MyMax = 2;
						break;
					case 2:
						MyMax = 3;
						break;
					case 4:
						MyMax = 4;
						break;
				}
			}
			else if (MyFreeSpinTime == 2)
			{
				switch (ReelNo)
				{
					case 2:
						MyMax = 0;
						break;
					case 0:
						MyMax = 1;
						break;
					case 1:
						MyMax = 2;
						break;
					case 3:
						MyMax = 3;
						break;
					case 4:
						MyMax = 4;
						break;
				}
			}
			else if (MyFreeSpinTime == 3)
			{
				switch (ReelNo)
				{
					case 1:
						MyMax = 0;
						break;
					case 0:
						MyMax = 1;
						break;
					case 2:
						MyMax = 2;
						break;
					case 3:
						MyMax = 3;
						break;
					case 4:
						MyMax = 4;
						break;
				}
			}
			else if (MyFreeSpinTime == 4)
			{
				// Time 4 returns the reel index itself.
				MyMax = ReelNo;
			}
			else if (MyFreeSpinTime == 5)
			{
				// Time 5 gives reels 0 and 1 the value 0 and then 1, 2, 3 for reels 2 to 4.
				switch (ReelNo)
				{
					case 0:
						MyMax = 0;
						break;
					case 1:
						MyMax = 0;
						break;
					case 2:
						MyMax = 1;
						break;
					case 3:
						MyMax = 2;
						break;
					case 4:
						MyMax = 3;
						break;
				}
			}
			return MyMax;
		}

		//FreeSpin
		public bool CheckBonusAudio(int ReelNo)
		{
			// Bonus audio builds across reels 0, 2 and 4: reel 2 needs bonuses on reels 0 and 2,
			// reel 4 needs all three; other reels always return false.
			if (ReelNo == 0 && isBonusInReel(0))
			{
				return true;
			}
			else if (ReelNo == 2 && isBonusInReel(0) && isBonusInReel(0 + 2))
			{
				return true;
			}
			else if (ReelNo == 4 && isBonusInReel(0) && isBonusInReel(0 + 2) && isBonusInReel(0 + 4))
			{
				return true;
			}

			return false;
		}

		private bool isBonusInReel(int ReelNo)
		{
			// True when the reel shows one or more Bonus cells.
			int all7 = 0;
			for (int jj = 0; jj < Model.inst._ReelList[ReelNo].ServerReel.Length; jj++)
			{
				PrizeNo MyServerNo = Model.inst._ReelList[ReelNo].ServerReel[jj];
				all7 += (MyServerNo == PrizeNo.Bonus) ? 1 : 0;
			}
			bool have1 = all7 >= 1;

			return have1;
		}


		//FreeGames
		public bool CheckJackpotAudio(int ReelNo)
		{
			// Jackpot audio builds across reels 2 to 4: reel 3 needs JP on reels 2 and 3, reel 4
			// on reels 2, 3 and 4.
			if (ReelNo == 2 && GetJackpotCount(ReelNo) >= 1)
			{
				return true;
			}
			else if (ReelNo == 3 && GetJackpotCount(ReelNo) >= 1 && GetJackpotCount(ReelNo - 1) >= 1)
			{
				return true;
			}
			else if (ReelNo == 4 && GetJackpotCount(ReelNo) >= 1 && GetJackpotCount(ReelNo - 1) >= 1 && GetJackpotCount(ReelNo - 2) >= 1)
			{
				return true;
			}

			return false;
		}

		private int GetJackpotCount(int ReelNo)
		{
			// Counts the JP cells on one reel.
			int all8 = 0;
			for (int jj = 0; jj < Model.inst._ReelList[ReelNo].ServerReel.Length; jj++)
			{
				PrizeNo MyServerNo = Model.inst._ReelList[ReelNo].ServerReel[jj];
				all8 += (MyServerNo == PrizeNo.JP) ? 1 : 0;
			}
            
			return all8;
		}
		#endregion

		#region ---- 流程 ----
		public void ShowList(int ShowNo)
		{
			// Step codes: 0 big pictures, 1 win lines, 2 win-line loop, 3 count board, 5 wild
			// burst, 10 super spin, 20 jackpot, 100 free-game check, -1 finish; any other code
			// throws KeyNotFoundException.
			Dictionary<int, Action> myDict = new Dictionary<int, Action>()
	        {
	            //特寫
				{  0,   () =>{DoBigPic();}},
				{  1,   () =>{WinLine();}},
				{  2,   () =>{WinLineLoop();}},
				{  3,   () =>{CheckNormalCountBoard();}},
				{  5,   () =>{WildBrust();}},
				{100,   () =>{CheckFreeGame();}},
				{ 10,   () =>{SuperSpin();}},
				{ 20,   () =>{DoJP();}},
				{ -1,   () =>{FSM.Enter("OnSlotStop");}},
	        };
			myDict[ShowNo]();
		}

		//loop中重置的事情
		private void SpinDefault()
		{
			// Resets everything a previous spin may have left: modes, stacked-reel record,
			// super-spin queue, point counter, coroutines, markers and flags.
			View.inst.BetText(false);
            
			//每次Spinbar必須設置
			Model.inst.WildBurst = false;
			Model.inst.ReelSamePrize = new PrizeNo[]
	        {
				PrizeNo.Null,PrizeNo.Null,PrizeNo.Null,PrizeNo.Null,PrizeNo.Null
	        };

			//ANI
			Model.inst.WinMode = WinModeDef.Null;
			// The queue is emptied before the request goes out, so DoCheckFreeGame waits only for
			// rounds of this spin.
			Model.inst._FreeSpin.Clear();

			//呼叫雞的事情
			ServerModel.inst._machineBonus.WinPointSlice.Clear();
			ByeWinGold();

			Audio.inst.StopGold();
			Audio.inst.PointAdd(false);

			//邏輯事
			ServerModel.inst._States.isCarousel = false;
			// Stopping by name only affects coroutines that were started by name.
			StopCoroutine("DoWinLine");
			StopCoroutine("DoWinLineLoop");
			StopCoroutine("DoSlotRotate");
			StopCoroutine("EndReel");
			StopCoroutine("DoSlotRotateRoll");
			StopCoroutine("DoBigPic_Coroutine");
			StopCoroutine("DoFreeGame1_Couroutine");
			StopCoroutine("DoFreeGame2_Couroutine");
			StopCoroutine("DoFreeGame3_Couroutine");
			StopCoroutine("DoJP_Couroutine");
            
			StopCoroutine("CheckWinBox");
			StopCoroutine("DoCheckNormalCountBoard");
            
			StopCoroutine("WinLineCountBoxAnimation");
			StopCoroutine("PointAdd_Coroutine");


			WinLineClose();
			CheckQuestDefault();
			View.inst.DoWinPrizeDefault();

			isBonusSetDefault();

			View.inst.CleanWinLineCountBox();

			// Points are saved before WinPoint is zeroed, so LastWinPoint keeps the previous
			// spin's win.
			SaveLastPoint();
			ServerModel.inst._States.FreeSpinTime = -1;
			ServerModel.inst._machineBonus.WinPoint = 0;
			// The shown points jump to the server's real value.
			ServerModel.inst._machineBonus.NowPoint = ServerModel.inst._machineBonus.RealNowPoint;
		}

		public void SaveLastPoint()
		{
			MachineBonus _machineBonus = ServerModel.inst._machineBonus;
			// Saves the real balance as the base for the next spin's deduction.
			ServerModel.inst._machineBonus.LastPoint = _machineBonus.RealNowPoint;
			// During a win carousel the shown points keep counting up and are not overwritten.
			if (!ServerModel.inst._States.isCarousel)
			{
				ServerModel.inst._machineBonus.NowPoint = ServerModel.inst._machineBonus.RealNowPoint;
			}
			ServerModel.inst._machineBonus.LastWinPoint = _machineBonus.WinPoint;
			// Sub-game winnings are cleared on each save.
			ServerModel.inst._machineBonus.MyJP_WinPoint = 0;
			ServerModel.inst._machineBonus.MyFreeGame1_WinPoint = 0;
			ServerModel.inst._machineBonus.MyFreeGame2_WinPoint = 0;
			ServerModel.inst._machineBonus.MyFreeGame3_WinPoint = 0;
		}

		private void CheckQuestDefault()
		{
			for (int ii = 0; ii < Model.inst._ReelList.Length; ii++)
			{
				// Clears only the server markers; EndReel also clears the display ones.
				for (int jj = 0; jj < Model.inst._ReelList[ii].ServerReelQuestion.Length; jj++)
				{
					Model.inst._ReelList[ii].ServerReelQuestion[jj] = false;
				}
			}
		}

		public void SpinBtn(int type)
		{
			// RunBar sets 1, SlotGet sets 2 and StopRunBar sets 3; space acts only on 0 and 2.
			ServerModel.inst._States.SpinState = type;
			View.inst.MainGameSpinState(type);
		}

		private void onSpaceKey()
		{
			// Space spins from state 0 and stops from state 2, and does nothing otherwise.
			switch (ServerModel.inst._States.SpinState)
			{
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

		private void NotEnoughPoint()
		{
			Alert.inst.NoMoney();
		}

		public void RunBar()
		{
			// No spin while the info panel is open.
			if (Alert.inst.isInfo())
				return;

			// Blocks a second request while RunbarSendTime is above 0.
			if (ServerModel.inst._States.RunbarSendTime > 0)
				return;

			long NowPoint = ServerModel.inst._machineBonus.RealNowPoint;
			long TotalBet = ServerModel.inst._machineBonus.TotalBet;
			// With 100 points and a total bet of 125 the spin is refused, the carousel stops and
			// auto is turned off.
			if (NowPoint < TotalBet)
			{
				NotEnoughPoint();

				StopCoroutine("DoWinLineLoop");
				MainGameAuto(true);

				return;
			}

			// Records whether this spin belongs to an auto run, which disables bet and auto
			// controls.
			bool isAutoNow = ServerModel.inst._Auto.AutoSpinTimes > 0 || ServerModel.inst._Auto.isAuto;
			ServerModel.inst._Auto.isAutoAndPlay = isAutoNow;

			ServerModel.inst._States.RunbarSendTime += 1;

			SaveLastPoint();
			// SaveLastPoint runs before SpinDefault so LastPoint holds the balance before this
			// bet.
			SpinDefault();

			MachineBonus _machineBonus = ServerModel.inst._machineBonus;
			// Deducts the bet on screen before the server replies: 1000 points and a bet of 125
			// shows 875.
			ServerModel.inst._machineBonus.NowPoint = _machineBonus.LastPoint - _machineBonus.TotalBet;

			SpinBtn(1);
			Audio.inst.BTN_Spin();
			FSM.Enter("OnRotate");

			// The request is sent only after the state is OnRotate; the reply arrives in
			// S2C_RunBAR_Inner.
			Network.inst.C2S_RunBar();
		}



        
        
		public void StopRunBar()
		{
			// Manual stop ends auto play and cuts the remaining spin short.
			ServerModel.inst._Auto.isAutoAndPlay = false;
            Audio.inst.BTN_Click();

			SlotStop();
			SpinBtn(3);
		}

		public void SlotStop()
		{
			MainGameAuto(true);
			Debuger.Log("SlotStop");
			// Any reel with more than 5 spin steps left is cut to 5, so a reel at 72 stops after 5
			// more.
			for (int Pin = 0; Pin < ServerModel.inst._States.SlotRotateTime.Length; Pin++)
			{
				if (ServerModel.inst._States.SlotRotateTime[Pin] > 5)
				{
					ServerModel.inst._States.SlotRotateTime[Pin] = 5;
				}
			}
		}
		#endregion

		#region ---- FreeSpin ----
		private void SuperSpin()
		{
			StopCoroutine("DoSuperSpin_Couroutine");
			StartCoroutine("DoSuperSpin_Couroutine");
		}

		private IEnumerator DoSuperSpin_Couroutine()
		{
			// Waits for the announce transition plus one second before the rounds start.
			float superSpinTransitionTime = View.inst.ProclaimSuperSpin(true);
            
			yield return new WaitForSeconds(superSpinTransitionTime + 1f);

			View.inst.DoFreeSpin(true);

			// Each round's total win becomes one slice for the point counter, because CheckWinLine
			// skips slices during free spins.
			for (int i = 0; i < Model.inst._FreeSpin.Count; i++)
			{
				long vLineWin = Model.inst._FreeSpin[i].WinPoint;
				if (vLineWin > 0)
				{
					ServerModel.inst._machineBonus.WinPointSlice.Add(vLineWin);
				}
			}

			FreeSpinTotalPoint = 0;
			int MyPin = Model.inst._FreeSpin.Count;
			NewWinGold();
			// Count is read on each pass, so rounds queued while earlier ones play are still
			// included.
			for (int i = 0; i < Model.inst._FreeSpin.Count; i++)
			{
				ServerModel.inst._States.FreeSpinTime = i;
				ServerModel.inst._States.WinLineShowTimes = 0;
				isFreeSpinNow = true;
				DoFreeSpin(i);
				MyPin--;
				// Each round blocks here until DoWinLine clears isFreeSpinNow.
				while (isFreeSpinNow)
				{
					yield return null;
				}
			}
            
			if( gameObject.GetComponent<PointAdd>() != null )
				gameObject.GetComponent<PointAdd>().DoExit();

			View.inst.DoFreeSpin(false);
			// Shows the count board for the feature total, using the same thresholds as normal
			// wins.
			StartCoroutine(CheckWinBox(FreeSpinTotalPoint));

			// The saved pre-feature board is restored two seconds later.
			Invoke("ReLastReel", 2f);
			Model.inst.WinMode = WinModeDef.Null;
			ServerModel.inst._States.FreeSpinTime = -1;

			while (ServerModel.inst._States.isCountBoard)
			{
				yield return null;
			}

			View.inst.ProclaimSuperSpin(false);
			// Waits for the count board to finish before ending the spin.
			ShowList(-1);
		}

		private void DoFreeSpin(int MyPin)
		{
			int[] BarNo = Model.inst._FreeSpin[MyPin].BarNo;

			int[] LineSymbols = Model.inst._FreeSpin[MyPin].LineSymbols;
			int[] LineCount = Model.inst._FreeSpin[MyPin].LineCount;
			int[] LineWin = Model.inst._FreeSpin[MyPin].LineWin;


			// The round's server totals replace the real points before its win lines are built.
			ServerModel.inst._machineBonus.RealNowPoint = Model.inst._FreeSpin[MyPin].NowPoint;
			ServerModel.inst._machineBonus.RealWinPoint = Model.inst._FreeSpin[MyPin].WinPoint;

			FreeSpinTotalPoint += Model.inst._FreeSpin[MyPin].WinPoint;

			Model.inst.WinMode = WinModeDef.OnSuperSpin;
			CheckWinLine(BarNo, LineSymbols, LineCount, LineWin);
			// Each round runs like a normal spin: win lines, OnRotate, then BarNoPipe, which stops
			// the reels through SlotGet.
			FSM.Enter("OnRotate");

			BarNoPipe(BarNo);
		}
        
		#endregion

		#region ----  ----
		public void WildBrust()
		{
			// add fade in widgets

			Singleton<MainGameReel>.inst.fadeInWild(MainGameInterface.inst.WildBrustObject, 4, -1*Game_Item.inst.targetObject[4].GetComponent<RectTransform>().anchoredPosition.y);
			WildBrustComplete WildBrustComplete = WildBrustCallback;
			// The burst animation calls WildBrustCallback when done, and win lines show one second
			// after.
			View.inst.WildBrust(WildBrustComplete);
		}

		private void WildBrustCallback()
		{
			StopCoroutine("DoWildBrust");
			StartCoroutine("DoWildBrust");
		}

		private IEnumerator DoWildBrust()
		{
			yield return new WaitForSeconds(1f);
			ShowList(1);
			StopCoroutine("DoWildBrust");
		}

		public void FillBigPicMask()
		{
			//init bigPic mask
			for (int reelIdx = 0; reelIdx < bigPicMask.Count; reelIdx++)
			{
				ArrayList subArray = (ArrayList)bigPicMask[reelIdx];
				for (int symbolIdx = 0; symbolIdx < subArray.Count; symbolIdx++)
				{
					subArray[symbolIdx] = true;
				}
			}

			ReelList[] MyReel = Model.inst._ReelList;
			bool isFreeSpinNow = Control.inst.isFreeSpinNow;

			int wildIdx = 0;
			int symbolIdx2 = 0;
			//detect wild
			if (!isFreeSpinNow && Model.inst.WildBurst)
			{
				// Normal spin with wild burst hides every reel fully stacked with wild.
				wildIdx = 0;
				for (; wildIdx < 5; wildIdx++)
				{
					PrizeNo[] ReelSamePrize = Model.inst.ReelSamePrize;
					if (ReelSamePrize[wildIdx] == PrizeNo.Wild)
					{
						((ArrayList)bigPicMask[wildIdx])[0] = false;
						((ArrayList)bigPicMask[wildIdx])[1] = false;
						((ArrayList)bigPicMask[wildIdx])[2] = false;
					}
				}
			}
			else if (isFreeSpinNow)
			{
				//if highpay is wild , ex reel0 = 3 , reel1 = 3 , reel2 = 20 , then reel0 reel1 will hide
				//exception highpay < 3
				if ((int)MyReel[wildIdx].ServerReel[0] <= 3)
				{
					// In a super spin, when reel 0's first cell value is at most 3, reels 0 and 1
					// are hidden entirely.
					wildIdx = 0;
					for (; wildIdx < 2; wildIdx++)
					{
						symbolIdx2 = 0;
						for (; symbolIdx2 < 3; symbolIdx2++)
						{
							((ArrayList)bigPicMask[wildIdx])[symbolIdx2] = false;
						}  //false means dont show
					}
				}
				// Each row where reel 2 has a wild is hidden on reels 2, 3 and 4.
				wildIdx = 2;
				symbolIdx2 = 0;
				for (; symbolIdx2 < 3; symbolIdx2++)
				{
					if (MyReel[wildIdx].ServerReel[symbolIdx2] == PrizeNo.Wild)
					{
						((ArrayList)bigPicMask[wildIdx])[symbolIdx2] = false;
						((ArrayList)bigPicMask[wildIdx + 1])[symbolIdx2] = false;
						((ArrayList)bigPicMask[wildIdx + 2])[symbolIdx2] = false;
					}
				}
			}
			else
			{
				//reel 5 is same mode
				wildIdx = 4;
				// Otherwise only the wild cells on the last reel are hidden.
				ReelList ONE = Model.inst._ReelList[wildIdx];
				PrizeNo[] MyServerReel = ONE.ServerReel;
				for (int PIN = 0; PIN < MyServerReel.Length; PIN++)
				{
					if (MyServerReel[PIN] == PrizeNo.Wild)
					{
						((ArrayList)bigPicMask[wildIdx])[PIN] = false;
					}
				}
			}
		}

		private bool isDoPrizeAnimation(int reelIdx, int symbolIndex)
		{
			// symbolIndex is 0 to 2; callers pass the Reel row minus 1.
			return (bool)((ArrayList)bigPicMask[reelIdx])[symbolIndex];
		}


		public void WinLine()
		{
			// Allows one more count-board check for this display.
			ServerModel.inst._States.CheckNormalCountBoardTimes = 0;

			// The point-add index restarts except for a super-spin round with wild burst.
			if (!isFreeSpinNow || !Model.inst.WildBurst)
			{
				ServerModel.inst._States.PointAddTimes = 0;
			}

			StopCoroutine("DoWinLine");
			StartCoroutine("DoWinLine");
		}

		private void WinLineClose()
		{
			// Hides every line and resets prize animations, once per line.
			for (int Pin = 0; Pin < Model.inst.MachineLine; Pin++)
			{
				View.inst.WinLine(Pin, false);
				View.inst.DoWinPrizeDefault();
			}
		}

		private void WinLinePrize_Check(int LineNo, bool isShowAll = false)
		{
			View.inst.DoWinPrizeDefault();

			int MyPrize = Model.inst._WinLine[LineNo].LineSymbols;
			int BasketSize = Model.inst._WinLine[LineNo].LineCount;
			long MyPoint = Model.inst._WinLine[LineNo].LineWin;

			//Game point adding
			if (ServerModel.inst._States.WinLineShowTimes == 0)
				DoPointAdd(ServerModel.inst._States.PointAddTimes);
			#region 中獎的號碼播放動畫
			for (int i = 0; i < BasketSize; i++)
			{
				int MyDetectNo = Model.inst._WinLineType[LineNo].Type[i];
                
				// Line type 1, 2, 3 selects Reel row 3, 2, 1; visible rows sit at Reel indices 1
				// to 3, so a type-1 cell is animated at cell index 2.
				int MyRow = 0;
				switch (MyDetectNo)
				{
					case 1:
						MyRow = 3;
						break;
					case 2:
						MyRow = 2;
						break;
					case 3:
						MyRow = 1;
						break;
				}

				// A cell matches when it shows the line's symbol or a wild.
				PrizeNo MyServerNo = Model.inst._ReelList[i].Reel[MyRow];
				bool isSamePrize = (int)MyServerNo == MyPrize
				                   || MyServerNo == PrizeNo.Wild;

				// Cells hidden by the big-picture mask are skipped.
				if (isSamePrize && isDoPrizeAnimation(i, MyRow - 1))
				{
					View.inst.DoWinPrize(i, MyRow - 1, MyServerNo);
				}
                
			}
			#endregion

		}

		private void WinLineDefault()
		{
			// Clears every reel's win flags before they are rebuilt.
			for (int jjj = 0; jjj < Model.inst._ReelList.Length; jjj++)
			{
				bool[] myArray = Model.inst._ReelList[jjj].isWin;
				for (int kkk = 0; kkk < myArray.Length; kkk++)
				{
					Model.inst._ReelList[jjj].isWin[kkk] = false;
				}
			}
		}



		//LineCount
		private void WinLinePrize_ShowAll()
		{
			// Clears win flags, enables big-picture animators and sets each cell's flag from the
			// lines covering it.
			WinLineDefault();

			ArrayList allTargetObj = Singleton<MainGameReel>.inst.BigPicGameObjects;
			for (int jjj = 0; jjj < allTargetObj.Count; jjj++)
			{
				Animator MyA = ((BigPictureInfo)allTargetObj[jjj]).PictureObject.GetComponent<Animator>();
				if (MyA)
				{
					MyA.enabled = true;
				}
			}

			for (int i = 0; i < Model.inst.MachineLine; i++)
			{
				int MyPrize = Model.inst._WinLine[i].LineSymbols;
				int BasketSize = Model.inst._WinLine[i].LineCount;
				// Losing lines have LineCount 0, so they leave the flags untouched.
				for (int j = 0; j < BasketSize; j++)
				{
					int MyDetectNo = Model.inst._WinLineType[i].Type[j];
					int MyRow = 0;
					switch (MyDetectNo)
					{
						case 1:
							MyRow = 3;
							break;
						case 2:
							MyRow = 2;
							break;
						case 3:
							MyRow = 1;
							break;
					}

					PrizeNo MyServerNo = Model.inst._ReelList[j].Reel[MyRow];
					bool isSamePrize = (int)MyServerNo == MyPrize
					                   || MyServerNo == PrizeNo.Wild;

					Model.inst._ReelList[j].isWin[MyRow] = isSamePrize;
				}
			}
		}

		private void DoWinLinePrize()
		{
			// Animates every flagged cell not hidden by the mask.
			WinLinePrize_ShowAll();
			for (int ii = 0; ii < Model.inst._ReelList.Length; ii++)
			{
				bool[] ReelisWin = Model.inst._ReelList[ii].isWin;
				for (int jj = 0; jj < ReelisWin.Length; jj++)
				{
					int MyMarkPin = jj;
					PrizeNo MyServerNo = Model.inst._ReelList[ii].Reel[MyMarkPin];
					bool check = ReelisWin[MyMarkPin];
					if (check && isDoPrizeAnimation(ii, MyMarkPin - 1))
					{
						View.inst.DoWinPrize(ii, MyMarkPin - 1, MyServerNo);
					}
				}
			}

			// Counts the whole win in one go with index -1 for special modes, auto spins and free
			// spins.
			if (Model.inst.WinMode != WinModeDef.Null || isAuto() || isFreeSpinState())
			{
				if (Model.inst.isWinLine)
				{
					DoPointAdd(-1);
				}
			}
		}

		public float GetQuestTIme()
		{
			// The question effect's length is its animator's first clip; with no Animator it is 0.
			GameObject MyRotate_GetFX = ((Component)Game_Item.inst.Question).gameObject;
			if (MyRotate_GetFX.GetComponent<Animator>() == null)
				return 0;

			Animator MyFX_J = MyRotate_GetFX.GetComponent<Animator>();
			float isAniTime = MyFX_J.runtimeAnimatorController.animationClips[0].length;

			Debuger.Log("GetQuestTIme = " + isAniTime);
			return isAniTime;
		}

		private IEnumerator DoWinLine()
		{
			// With a win, shows all winning lines and their cells for 3 seconds, then hides them.
			if (Model.inst.isWinLine)
			{
				Audio.inst.J_A();
				for (int i = 0; i < Model.inst._WinLine.Count; i++)
				{
					View.inst.WinLine(i, Model.inst._WinLine[i].isWinLine);
				}

				DoWinLinePrize();
				yield return new WaitForSeconds(3);
                
				WinLineClose();
			}

			// Recomputed here so the controls stay locked while auto continues.
			ServerModel.inst._Auto.isAutoAndPlay = ServerModel.inst._Auto.AutoSpinTimes > 0 || ServerModel.inst._Auto.isAuto;


			long WinPoint = ServerModel.inst._machineBonus.RealWinPoint;
			// A plain manual normal win starts the carousel; a super-spin round lets the feature
			// continue; everything else goes to the count board.
			if (Model.inst.WinMode == WinModeDef.Null
			    && Model.inst.isWinLine
			    && !isAuto()
			    && !isNotNormalWin(WinPoint))
			{
				ServerModel.inst._States.isCarousel = true;
				ShowList(2);
			}
			else if (isFreeSpinState())
			{
				isFreeSpinNow = false;
			}
			else
			{
				ShowList(3);				
			}
		}

		private void WinLineLoop()
		{
			// Starts the count-board check immediately, so it runs alongside the carousel.
			ServerModel.inst._States.WinLineShowTimes = 0;
			ShowList(3);
			StartCoroutine("DoWinLineLoop");
		}

		private IEnumerator DoWinLineLoop()
		{
			ServerModel.inst._States.isCarousel = true;

			//連線的specknow
			for (int i = 0; i < Model.inst.MachineLine; i++)
			{
				// Shows each winning line in turn with its sound and cells: 1 second each in a
				// free spin, 2 otherwise.
				if (Model.inst._WinLine[i].isWinLine)
				{
					Audio.inst.WinLineSymbo(Model.inst._WinLine[i].LineSymbols);
					View.inst.WinLine(i, Model.inst._WinLine[i].isWinLine);
					WinLinePrize_Check(i);

					float FreeSpinWait = 1f;
					float NomalSpinWait = 2f;
					yield return new WaitForSeconds(isFreeSpinState() ? FreeSpinWait : NomalSpinWait);
					WinLineClose();
				}
			}
            
			ServerModel.inst._States.isCarousel = false;
			ServerModel.inst._States.WinLineShowTimes++;

			// Outside a super-spin round, each full pass advances the point counter.
			if (!isFreeSpinNow)
			{
				DoPointAdd(ServerModel.inst._States.PointAddTimes);
			}

			// Only the first pass triggers another count-board check, because WinLine reset the
			// counter to 0.
			if (ServerModel.inst._States.CheckNormalCountBoardTimes < 1)
			{
				ServerModel.inst._States.CheckNormalCountBoardTimes++;
				ShowList(3);
			}

			// Restarts itself, so the carousel loops until a new spin, exit or RunBar stops it.
			StopCoroutine("DoWinLineLoop");
			StartCoroutine("DoWinLineLoop");
		}
		#endregion

		#region ---- 呼叫雞 ----

        
		private void DoPointAdd(int MyWinPointPin)
		{
			// Does nothing when no PointAdd component exists; otherwise forwards the slice index,
			// and -1 means the whole win.
			if (gameObject.GetComponent<PointAdd>() == null)
				return;
            
			gameObject.GetComponent<PointAdd>().SetMyPin(MyWinPointPin);
		}
		public void NewWinGold(bool isNewWinGold = true)
		{
			// Any current counter is told to exit before WinPoint resets; a new one is added only
			// when asked.
			if( gameObject.GetComponent<PointAdd>() != null )
				gameObject.GetComponent<PointAdd>().DoExit();

			Audio.inst.PointAdd(false);
			ServerModel.inst._machineBonus.WinPoint = 0; //歸零
			View.inst.CleanWinLineCountBox();
			if (isNewWinGold)
			{
				gameObject.AddComponent<PointAdd>();
			}
		}


		public void ByeWinGold()
		{
			// Stops the counter without creating a new one.
			NewWinGold(false);
		}
		#endregion

		#region ---- 跑馬燈 ----
		public void ReadMarqueeXml()
		{
			// Stops every marquee and system message coroutine before reloading.
			StopCoroutine("DoSysMessage");
			StopCoroutine("ReadMarqueeXml");
			StopCoroutine("DoReadMarqueeXml");
			StopCoroutine("LoadMarqueeXml");
			StartCoroutine("LoadMarqueeXml");
		}

		private IEnumerator LoadMarqueeXml()
		{
			string testXml_Url = global::ServerModel.inst.marqueeURL;
			XmlDocument xmlDoc = new XmlDocument();//創建xml解析器對象
			XmlReaderSettings xmlSettings = new XmlReaderSettings();
			// DTD processing is prohibited for the downloaded XML.
			xmlSettings.ProhibitDtd = true;
			WWW www = new WWW(testXml_Url);
			yield return www;
			// On a download error, the earlier messages are reused if any exist.
			if (!string.IsNullOrEmpty(www.error))
			{
				if (ServerModel.inst._ServerMessage.XmlMessages != null)
					StartCoroutine("DoReadMarqueeXml");
				yield break;
			}
			using (XmlReader xmlReader = XmlReader.Create(new System.IO.StringReader(www.text), xmlSettings))
			{
				xmlDoc.Load(xmlReader);//讀取xml文件
			}
			// Every child element of ROOT contributes its inner text as one message.
			XmlNodeList nodelist = xmlDoc.SelectSingleNode("ROOT").ChildNodes;
			Debuger.Log(nodelist);
			string[] xmlMessages = new string[nodelist.Count];
			int ee = 0;
			foreach (XmlElement element in nodelist)
			{
				xmlMessages[ee] = element.InnerText;
				ee += 1;
			}

			ServerModel.inst._ServerMessage.XmlMessages = xmlMessages;

			StartCoroutine("DoReadMarqueeXml");
		}

		private IEnumerator DoReadMarqueeXml()
		{
			StopCoroutine("DoSysMessage");

			// Shows nothing until the game root is active and at least two messages exist.
			while (GameObject.Find("MainGame") == null)
			{
				yield return null;
			}

			while (ServerModel.inst._ServerMessage.XmlMessages.Length < 2)
			{
				yield return null;
			}

			string[] vOut = ServerModel.inst._ServerMessage.XmlMessages;
            
			View.inst.MainGameLedMessage(vOut);

			yield return new WaitForSeconds(30f);
			// Repeats every 30 seconds by starting a new copy of itself.
			StartCoroutine("DoReadMarqueeXml");
		}

		private IEnumerator DoSysMessage()
		{
			// A system message replaces the marquee for 30 seconds, then the marquee is reloaded.
			StopCoroutine("ReadMarqueeXml");
			StopCoroutine("LoadMarqueeXml");
			StopCoroutine("DoReadMarqueeXml");

			string vOut = ServerModel.inst._ServerMessage.SysMessage;
			View.inst.MainGameAwardMessage(vOut);

			yield return new WaitForSeconds(30f);

			ReadMarqueeXml();
		}
		#endregion

		#region  ---- 網路事件 ----
		public void S2C_ConfirmTable(int NewType, int NewTable, int OldType, int OldTable)
		{
			// Only the table numbers are kept; the dialog shows them 1-based.
			ServerModel.inst._TableList.GoTable = NewTable;
			ServerModel.inst._TableList.KeepTable = OldTable;
			DoConfirmTable();
		}

		private void DoConfirmTable()
		{
			// Builds a confirm box offering the kept table on the left and the new one on the
			// right, with callback names intoKeepTable and intoNewTable.
			string Panle_Title = "你有保留的機台";
			string Panle_Content = "你已經保留了第 " + (ServerModel.inst._TableList.KeepTable + 1).ToString()
			                       + " 號機台，確定要前往第 " + (ServerModel.inst._TableList.GoTable + 1).ToString()
			                       + " 號機台嗎？";
			string Panle_Text_Left = "進保留台";
			string Panle_Text_Right = "進此機台";
			Alert.inst.AlertEmbed("Panel_ConfirmBox", true, Panle_Title, Panle_Content
			                      , Panle_Text_Left, "intoKeepTable"
			                      , Panle_Text_Right, "intoNewTable");
		}

		public void S2C_ExitTableRet_Inner(int Type, int TableNo, int Ret)
		{
			Debuger.Log("Type = " + Type + " ,TableNo = " + TableNo + " ,Ret = " + Ret);
			// On success, requests the table list; its reply, in S2C_setTableList_Inner, returns
			// the client to the lobby.
			if (Ret == 1)
			{
				ServerModel.inst._States.SetTokenTime = 4;
				Network.inst.C2S_getBARList();
			}
		}


		public void S2C_InitGame_Inner(int SID, string ID, string Option)
		{
			ServerModel.inst._InitGame.SID = SID;
			ServerModel.inst._InitGame.ID = ID;
			ServerModel.inst._InitGame.Option = Option;
		}

		public void S2C_IntoTableRet_Inner(int Type, int TableNo, int Ret)
		{
			Debuger.Log("TableNo = " + TableNo + ", Ret = " + Ret + ", Type = "+Type);
			// Stores the table number whatever the result code.
			ServerModel.inst._machineBonus.TableNo = TableNo;
			// Result codes: 1 enters the game, -1 wrong password, 0 taken, -2 full.
			if (Ret == 1)
			{
				ServerModel.inst._States.SetTokenTime = 5;
				FSM.Enter("MainGame");
			}
			else if (Ret == -1)
			{
				Debuger.Log("tablePW Error");
				Alert.inst.TablePW();
			}
			else if (Ret == 0)
			{
				//  Someone is already playing at the target table.
				Alert.inst.TablePlaying();
			}
			else if (Ret == -2)
			{
				// Seat is full
				Alert.inst.TableFull();
			}
		}
        

		public void S2C_LinkBonus_Inner(int LinkBonusNo, double Bonus)
		{
			// Clearing this flag first lets the loop of any running count-up for the pool end at
			// its next check.
			isS2C_LinkBonus_Inner[LinkBonusNo] = false;
			MachineBonus _machineBonus = ServerModel.inst._machineBonus;
			long Point = (long)Bonus;
			// Last keeps the previous real value and Real takes the new one.
			_machineBonus.LinkBonusPool[LinkBonusNo].Last = _machineBonus.LinkBonusPool[LinkBonusNo].Real;
			_machineBonus.LinkBonusPool[LinkBonusNo].Real = Point;
			long Last = _machineBonus.LinkBonusPool[LinkBonusNo].Last;
			long Show = _machineBonus.LinkBonusPool[LinkBonusNo].Show;
			long Plus = Point - Last;
			// An increase counts up from the old value; a drop or no change shows the new value at
			// once.
			_machineBonus.LinkBonusPool[LinkBonusNo].Plus = Point > Last;
			if (_machineBonus.LinkBonusPool[LinkBonusNo].Plus)
			{
				_machineBonus.LinkBonusPool[LinkBonusNo].Show = Last;
				isS2C_LinkBonus_Inner[LinkBonusNo] = true;
				StartCoroutine(Coroutine_LinkBonusUpdate(LinkBonusNo));
			}
			else
			{
				_machineBonus.LinkBonusPool[LinkBonusNo].Show = Point;
			}
		}

		private IEnumerator Coroutine_LinkBonusUpdate(int LinkBonusNo)
		{
			MachineBonus MyBonus = ServerModel.inst._machineBonus;
			while (isS2C_LinkBonus_Inner[LinkBonusNo] && MyBonus.LinkBonusPool[LinkBonusNo].Plus)
			{
				long RealLinkBonus = MyBonus.LinkBonusPool[LinkBonusNo].Real;
				long LastLinkBonus = MyBonus.LinkBonusPool[LinkBonusNo].Last;
				long ShowLinkBonus = MyBonus.LinkBonusPool[LinkBonusNo].Show;

				// Steps are 30, or half the change if that is smaller, with at least 1.
				long LinkBonusDifference = RealLinkBonus - LastLinkBonus;
				long SpriteCount = 30;
				if (SpriteCount > Math.Abs(LinkBonusDifference))
				{
					SpriteCount = Math.Abs(LinkBonusDifference) / 2;
				}
				if (SpriteCount < 1)
				{
					SpriteCount = 1;
				}
				// Each step adds 95% of an even share, and the final line snaps to Real; from 1000
				// to 1600, 30 steps of 19 reach 1570 over 3 seconds, then 1600.
				long MySprite = ((LinkBonusDifference) / SpriteCount) * 95 / 100;
				for (int i = 0; i < SpriteCount; i++)
				{
					ShowLinkBonus += MySprite;
					MyBonus.LinkBonusPool[LinkBonusNo].Show = ShowLinkBonus;
					yield return new WaitForSeconds(0.1f);
				}
				MyBonus.LinkBonusPool[LinkBonusNo].Show = MyBonus.LinkBonusPool[LinkBonusNo].Real;
				isS2C_LinkBonus_Inner[LinkBonusNo] = false;
			}
		}

		public void S2C_GetLinkBonus_Inner(double point)
		{
			MachineBonus _machineBonus = ServerModel.inst._machineBonus;
			long vLinkBonus = (long)point;
			// The jackpot win is recorded separately and taken out of RealWinPoint, so the line
			// and count-board totals exclude it.
			_machineBonus.MyJP_WinPoint = vLinkBonus;
			_machineBonus.RealWinPoint -= vLinkBonus;
		}

		public static string String_InitPlayerInfoPipe(string data)
		{
			// Returns the text after the first '=': "LEVEL=5" gives "5"; input without '=' throws
			// IndexOutOfRangeException.
			string[] MyData = data.Split('=');

			return MyData[1];
		}

		public static Dictionary<string, string> ParsePlayerInfoPipe(string[] data)
		{
			Dictionary<string, string> vOut = new Dictionary<string, string>();
			// Each item must be "KEY=VALUE"; a repeated key makes Add throw ArgumentException.
			foreach (string item in data)
			{
				string[] MyData = item.Split('=');
				string MyData_A = MyData[0];
				string MyData_B = MyData[1];
				vOut.Add(MyData_A, MyData_B);
			}

			return vOut;
		}

		public void S2C_LinkPlayerInfo_Inner(int Pos, int SID, string Option)
		{
			ServerModel.inst._playerInfo.SID = SID;
			ServerModel.inst._playerInfo.Option = Option;

			// Player info is tab-separated KEY=VALUE pairs; every key read below must be present,
			// or the indexer throws KeyNotFoundException.
			string[] myTemp = Option.Trim().Split('\t');
			ServerModel.inst._playerInfo.LengthTest = myTemp.Length;
			ServerModel.inst._playerInfo.GetPlayerInfo = (uint)myTemp.Length >= 1;

			Dictionary<string, string> MyPlayerInfo = ParsePlayerInfoPipe(myTemp);
			ServerModel.inst._playerInfo.ADMIN = MyPlayerInfo["ADMIN"];
			ServerModel.inst._playerInfo.BONUS = MyPlayerInfo["BONUS"];
			ServerModel.inst._playerInfo.BPOINT = MyPlayerInfo["BPOINT"];
			ServerModel.inst._playerInfo.CLOTHES = MyPlayerInfo["CLOTHES"];
			ServerModel.inst._playerInfo.CTTP = MyPlayerInfo["CTTP"];
			ServerModel.inst._playerInfo.EXP = MyPlayerInfo["EXP"];
			ServerModel.inst._playerInfo.FBLINK = MyPlayerInfo["FBLINK"];
			ServerModel.inst._playerInfo.FPOINT = MyPlayerInfo["FPOINT"];
			ServerModel.inst._playerInfo.GDRING = MyPlayerInfo["GDRING"];
			ServerModel.inst._playerInfo.GGRING = MyPlayerInfo["GGRING"];
			ServerModel.inst._playerInfo.GID = MyPlayerInfo["GID"];
			ServerModel.inst._playerInfo.GIFTGOLD = MyPlayerInfo["GIFTGOLD"];
			ServerModel.inst._playerInfo.GPOINT = MyPlayerInfo["GPOINT"];
			ServerModel.inst._playerInfo.ID = MyPlayerInfo["ID"];
			ServerModel.inst._playerInfo.LEVEL = MyPlayerInfo["LEVEL"];
			ServerModel.inst._playerInfo.MODEL = MyPlayerInfo["MODEL"];
			ServerModel.inst._playerInfo.MPOINT = MyPlayerInfo["MPOINT"];
			ServerModel.inst._playerInfo.NEXT_EXP = MyPlayerInfo["NEXT_EXP"];
			ServerModel.inst._playerInfo.NICKNAME = MyPlayerInfo["NICKNAME"];
			ServerModel.inst._playerInfo.PPOINT = MyPlayerInfo["PPOINT"];
			ServerModel.inst._playerInfo.RICH = MyPlayerInfo["RICH"];
			ServerModel.inst._playerInfo.SCOREPOINT = MyPlayerInfo["SCOREPOINT"];
			ServerModel.inst._playerInfo.SRICH = MyPlayerInfo["SRICH"];
			ServerModel.inst._playerInfo.TICKET = MyPlayerInfo["TICKET"];
			ServerModel.inst._playerInfo.TPOINT = MyPlayerInfo["TPOINT"];
			ServerModel.inst._playerInfo.VIP = MyPlayerInfo["VIP"];
			ServerModel.inst._playerInfo.VIPEXP = MyPlayerInfo["VIPEXP"];
			ServerModel.inst._playerInfo.VIPLV = MyPlayerInfo["VIPLV"];

			

			// A non-empty level rebuilds the bet table from the VIP level.
			if (ServerModel.inst._playerInfo.LEVEL.Length > 0)
			{
				PlayerBetSetup(pipe.StringToInt(ServerModel.inst._playerInfo.VIPLV));
			}

			// Only the first info message sets the shown points, from the field matching the point
			// type; later messages leave them alone.
			if (LinkPlayerInfoFirstTime)
			{
				long MyNowPoint = 0;
				if (ServerModel.inst._PointType == PointType.GPoint && ServerModel.inst._playerInfo.GPOINT.Length > 0)
				{
					MyNowPoint = pipe.GetLongFromString(ServerModel.inst._playerInfo.GPOINT);
				}
				else if (ServerModel.inst._PointType == PointType.PPoint && ServerModel.inst._playerInfo.PPOINT.Length > 0)
				{
					MyNowPoint = pipe.GetLongFromString(ServerModel.inst._playerInfo.PPOINT);
				}
				else if (ServerModel.inst._PointType == PointType.TPoint && ServerModel.inst._playerInfo.TPOINT.Length > 0)
				{
					MyNowPoint = pipe.GetLongFromString(ServerModel.inst._playerInfo.TPOINT);
				}

				ServerModel.inst._machineBonus.NowPoint = MyNowPoint;
			}

			LinkPlayerInfoFirstTime = false;
		}
		/// <summary>
		/// Starts true and is cleared after the first player info message.
		/// </summary>
		private bool LinkPlayerInfoFirstTime = true;

		private void PlayerBetSetup(int vipLv)
		{
			// Keeps bet entries in order while entry times line count stays within the VIP limit;
			// with [1,2,5,10], 25 lines and limit 150 it keeps [1,2,5].
			int MyMaxBet = PlatformData.instance.vipBetLimit.getBetLimit(vipLv);
			List<int> MyStand = new List<int>();
			for (int i = 0; i < PlatformData.instance.betTable.G47.Count; i++)
			{
				// Stops at the first entry over the limit, so later entries are dropped even if
				// smaller.
				if (PlatformData.instance.betTable.G47[i] * Model.inst.MachineLine > MyMaxBet)
					break;
				MyStand.Add(PlatformData.instance.betTable.G47[i]);
			}
			int[] MyArray = MyStand.ToArray();


			// Pulls the selected index back into range; if no entry fits, it becomes -1.
			if (ServerModel.inst._BetTypesPin > MyArray.Length - 1)
			{
				ServerModel.inst._BetTypesPin = MyArray.Length - 1;
			}


			ServerModel.inst._BetTypes = MyArray;
		}
		public static string String_InitPlayerItemPipe(string data, int _pin = 1)
		{
			// Returns the given '#'-separated field.
			string[] MyData = data.Split('#');

			return MyData[_pin];
		}

		public void S2C_PlayerItem_Inner(int SID, string ItemPackage)
		{
			// Items are comma-separated "code#count" entries.
			string[] MyTemp = ItemPackage.Trim().Split(',');
			ServerModel.inst._playerItem.LengthTest = MyTemp.Length;
			ServerModel.inst._playerItem.items = ItemPackage;

			// A count resets to 0 when its code is absent from the whole string.
			if (!ItemPackage.Contains("3124"))
			{
				ServerModel.inst._playerItem.KeepCount = 0;
			}

			if (!ItemPackage.Contains("6044"))
			{
				ServerModel.inst._playerItem.SuperKeepCount = 0;
			}

			{
				// Each entry whose code part contains a code sets that count, so "3124#2" gives
				// KeepCount 2.
				for (int i = 0; i < MyTemp.Length; i++)
				{
					int MyKeepCount = pipe.StringToInt(String_InitPlayerItemPipe(MyTemp[i], 1));
					if (String_InitPlayerItemPipe(MyTemp[i], 0).Contains("3124"))
					{
						ServerModel.inst._playerItem.KeepCount = MyKeepCount;
					}
					if (String_InitPlayerItemPipe(MyTemp[i], 0).Contains("6044"))
					{
						ServerModel.inst._playerItem.SuperKeepCount = MyKeepCount;
					}
				}
			}
		}

		public void S2C_RunBAR_Inner(int[] BarNo, int[] LineSymbols, int[] LineCount, int[] LineWin, double WinPoint, double NowPoint, int Mode)
		{
			// Both handshake flags are cleared before the board and win lines are processed.
			ServerModel.inst._machineBonus.WinPoint = 0;
			isCheckWinLine = false;
			isGetReelTimes = false;
			// Win lines must be built before BarNoPipe, because it starts DoBarNoPipe, which waits
			// for isCheckWinLine.
			CheckWinLine(BarNo, LineSymbols, LineCount, LineWin);
			BarNoPipe(BarNo);
			// StartCoroutine runs DoBarNoPipe up to its first yield, so spin times are set before
			// these point fields are written.
			ServerModel.inst._machineBonus.LastPoint = (long)NowPoint;
			ServerModel.inst._machineBonus.RealNowPoint = (long)NowPoint;
			ServerModel.inst._machineBonus.RealWinPoint = (long)WinPoint;

			Debuger.Log("Runbar WinMode = " + Mode);

			// Modes 30 to 45 all become WildBurst, so 35 maps to WildBurst while 29 and 46 are
			// cast directly.
			if (Mode > 29 && Mode < 46)
			{
				Model.inst.WinMode = WinModeDef.WildBurst;
			}
			else
			{
				Model.inst.WinMode = (WinModeDef)Mode;
			}

			//手動關閉Auto
			if (ServerModel.inst._Auto.AutoSpinTimes > 0 && !ServerModel.inst._Auto.isAuto)
			{
				// Counted auto, not endless auto, uses up one spin per reply.
				ServerModel.inst._Auto.AutoSpinTimes -= 1;
				MainGameAutoHud();
			}
		}

		private void CheckWinLine(int[] BarNo, int[] LineSymbols, int[] LineCount, int[] LineWin)
		{
			// Clearing the lines and resetting the counter comes first, so only this spin's lines
			// and slices remain.
			Model.inst._WinLine.Clear();
			NewWinGold();
            
			int all2 = 0;
			for (int i = 0; i < LineSymbols.Length; i++)
			{
				WinLine ONE = new WinLine();
				// The server's 255 becomes -1 in place, which also changes the caller's array.
				LineSymbols[i] = LineSymbols[i] == 255 ? -1 : LineSymbols[i];

				ONE.Symbol = (PrizeNo)LineSymbols[i];
				ONE.LineSymbols = LineSymbols[i];
				// A line wins when its LineCount is above 0; LineCount and LineWin must be at
				// least as long as LineSymbols.
				ONE.isWinLine = LineCount[i] > 0;
				ONE.LineCount = LineCount[i];
				ONE.LineWin = LineWin[i];
				Model.inst._WinLine.Add(ONE);
			}
			for (int i = 0; i < LineCount.Length; i++)
			{
				all2 += (int)LineCount[i];
			}

			#region  
			// Outside free spins each winning line adds a slice; DoSuperSpin_Couroutine adds
			// per-round totals instead.
			if (!isFreeSpinNow)
			{
				for (int i = 0; i < Model.inst._WinLine.Count; i++)
				{
					long vLineWin = Model.inst._WinLine[i].LineWin;
					if (vLineWin > 0)
					{
						ServerModel.inst._machineBonus.WinPointSlice.Add(vLineWin);
					}
				}
			}
			#endregion
			Model.inst.isWinLine = all2 > 0;
			isCheckWinLine = true;
		}

		private void BarNoPipe(int[] BarNo)
		{
			#region  BarNo Translate
			for (int i = 0; i < BarNo.Length; i++)
			{
				// BarNo is row-major with one value per reel in each row, and rows are stored
				// reversed: with five reels, index 7 is row 1, reel 2, written to ServerReel[1].
				int PIN1 = i / Model.inst._ReelList.Length;
				int PIN2 = i % Model.inst._ReelList.Length;
				Model.inst._ReelList[PIN2].ServerReel[2 - PIN1] = (PrizeNo)BarNo[i];
			}


			// Records each reel's stacked symbol before the wild-burst check reads it.
			for (int i = 0; i < Model.inst._ReelList.Length; i++)
			{
				CheckReelSamePrize(i);
			}

			// Hidden faces are cleared first; only CheckWildBurst fills them again.
			ResetRealReel();
			if (!isFreeSpinNow)
			{
				CheckWildBurst();
			}
			#endregion
			StopCoroutine("DoBarNoPipe");
			StartCoroutine("DoBarNoPipe");
		}

		private IEnumerator DoBarNoPipe()
		{   //BarNo Borad

			// Reel spin lengths and random strips are computed before stopping.
			GetReelTimes();

			// Both handshake flags must be set before the reels may stop.
			while (!isCheckWinLine)
			{
				yield return null;
			}  //SlotBodyRotate = BarNo is ready

			while (!isGetReelTimes)
			{
				yield return null;
			}

			SlotGet();
		}

		private void ResetRealReel()
		{
			for (int i = 0; i < Model.inst._ReelList.Length; i++)
			{
				// An empty RealReel means the reel has no hidden face.
				Model.inst._ReelList[i].RealReel = new PrizeNo[0];
			}
		}

		private void CheckWildBurst()
		{
			// A burst happens only when the last reel is fully wild.
			Model.inst.WildBurst = isReelSamePrize(4, PrizeNo.Wild);
			if (!(isReelSamePrize(4, PrizeNo.Wild)))
			{
				return;
			}

			// Reels 0 to 3 that are also fully wild keep their real face in RealReel, and their
			// ServerReel is filled with random symbols from pipe.GetRandomPrize.
			for (int ii = 0; ii < Model.inst._ReelList.Length - 1; ii++)
			{
				if (isReelSamePrize(ii, PrizeNo.Wild))
				{
					Model.inst._ReelList[ii].RealReel = new PrizeNo[Model.inst._ReelList[ii].ServerReel.Length];
					for (int jj = 0; jj < Model.inst._ReelList[ii].ServerReel.Length; jj++)
					{
						Model.inst._ReelList[ii].RealReel[jj] = Model.inst._ReelList[ii].ServerReel[jj];
					}
					for (int jj = 0; jj < Model.inst._ReelList[ii].ServerReel.Length; jj++)
					{
						Model.inst._ReelList[ii].ServerReel[jj] = (PrizeNo)pipe.GetRandomPrize();
					}
				}
			}
		}

		private bool isReelSamePrize(int ReelNo, PrizeNo _PrizeNo)
		{
			// Compares with the stacked-symbol record from CheckReelSamePrize.
			return Model.inst.ReelSamePrize[ReelNo] == _PrizeNo;
		}

		private void CheckReelSamePrize(int ReelNo)
		{
			int all3 = 0;
			PrizeNo[] ServerReel = Model.inst._ReelList[ReelNo].ServerReel;
			// Counts adjacent mismatches; [Wild, Wild, Wild] records Wild and any mismatch records
			// Null.
			for (int i2 = 0; i2 < ServerReel.Length - 1; i2++)
			{
				all3 += ServerReel[i2] == ServerReel[i2 + 1] ? 0 : 1;
			}
			if (all3 >= 1)
			{
				Model.inst.ReelSamePrize[ReelNo] = PrizeNo.Null;
			}
			else
			{
				Model.inst.ReelSamePrize[ReelNo] = ServerReel[0];
			}
		}

		private void GetReelTimes()
		{
			// Computes every reel's spin length, then sets the handshake flag.
			for (int Pin = 0; Pin < Model.inst._ReelList.Length; Pin++)
			{
				DoGetReelTimes(Pin);
			}
			isGetReelTimes = true;
		}

		private void ReelModel()
		{
			// Rebuilds every reel's question strip from the current spin lengths.
			for (int Pin = 0; Pin < Model.inst._ReelList.Length; Pin++)
			{
				DoReelModel(Pin);
			}
		}

		public bool isBonusAnticipation(int ReelNo)
		{
			//bonus anticipation
			//1. 4 reel, previous 2 reels has bonus

			if (ReelNo == 4)
			{
				// Reads ServerReel, so the result is known before the reels stop.
				ReelBonus_Check();
				if (isBonus[ReelNo - 2] && isBonus[ReelNo - 4])
				{
					return true;
				}
			}
			return false;
		}

		//Jackpot Anticipation
		//1. 3 reel, 2 previous reels has jPs
		//2. random remains index(min is at least 1)
		public bool isJackpotAnticipation(int ReelNo)
		{
			// Anticipation starts when stopped jackpots plus one reach three, so at least two JP
			// cells on the reels before ReelNo; reel 0 never qualifies.
			int jPCountToTriggerAnticipation = 3;
			int minRemindSymbolCount = 1;

			int stoppedJPCount = getStoppedReelJackPotCount(ReelNo);
			if (stoppedJPCount + minRemindSymbolCount >= jPCountToTriggerAnticipation)
			{
				return true;
			}

			return false;
		}

		private void DoGetReelTimes(int ReelNo)
		{
			// Starts from the reel's base spin length and adds 42 steps for each anticipation
			// effect; with base 30 and both effects, 114.
			int MyTime = Model.inst.SlotBodyRotate[ReelNo];
			int StopReelBonusPlayTimes = 42;
			//Bonus特殊Symbol特效
			if (isBonusAnticipation(ReelNo))
			{
				MyTime += StopReelBonusPlayTimes;
			}


			//JP特殊Symbol特效
			if (isJackpotAnticipation(ReelNo))
			{
				MyTime += StopReelBonusPlayTimes;
			}

			//免費遊戲
			if (isFreeSpinNow)
			{
				// In a free spin the length is fixed: 48 for reels 0 and 1, 72 for the rest.
				if (ReelNo == 0 || ReelNo == 1)
				{
					MyTime = 48;
				}
				else
				{
					MyTime = 72;
				}
			}

			ServerModel.inst._States.SlotRotateTime[ReelNo] = MyTime;

			if (isFreeSpinNow)
			{

				// The random strip is as long as the spin time, from the super-spin symbol set in
				// free spins.
				Model.inst._ReelList[ReelNo].RandomReel = symbolFuc.SuperSpinRandomSymbol(MyTime, ReelNo);
			}
			else
			{
				Model.inst._ReelList[ReelNo].RandomReel = symbolFuc.RandomSymbol(MyTime, ReelNo);
			}


			DoReelModel(ReelNo);
		}

		private void DoReelModel(int ReelNo)
		{
			//前面的Model
			bool[] vRandomReel = new bool[ServerModel.inst._States.SlotRotateTime[ReelNo]];
			// The strip is false everywhere except its last three steps, which copy the reel's
			// question markers in order; for length 50, steps 47, 48 and 49 take markers 0, 1 and
			// 2.
			bool[] vServerReelQuestion = Model.inst._ReelList[ReelNo].ServerReelQuestion;
			for (int k = 0; k < vRandomReel.Length; k++)
			{
				if (k < vRandomReel.Length - 3)
				{
					vRandomReel[k] = false;
				}
				else
				{
					int kk = 2 - (vRandomReel.Length - k - 1);
					vRandomReel[k] = vServerReelQuestion[kk];
				}
			}

			Model.inst._ReelList[ReelNo].QuestionReel = vRandomReel;
		}

		//SuperSpin
		public void S2C_SuperSpin(int[] BarNo, int[] LineSymbols, int[] LineCount, int[] LineWin, double WinPoint, double NowPoint, int Mode)
		{
			// The server's 255 becomes -1, as in CheckWinLine.
			for (int i = 0; i < LineSymbols.Length; i++)
			{
				LineSymbols[i] = LineSymbols[i] == 255 ? -1 : LineSymbols[i];
			}

			FreeSpin ONE = new FreeSpin();
			ONE.BarNo = BarNo;
			ONE.LineCount = LineCount;
			ONE.LineWin = LineWin;
			ONE.WinPoint = (long)WinPoint;
			ONE.NowPoint = (long)NowPoint;
			ONE.Mode = Mode;
			ONE.LineSymbols = LineSymbols;
			// Queues one round; the arrays are stored as received and read later by DoFreeSpin.
			Model.inst._FreeSpin.Add(ONE);

			Debuger.Log("SuperSpinCount = " + Model.inst._FreeSpin.Count);
		}

		public void S2C_SomeoneGetLinkBonus_Inner(int TableType, int TableNo, string ID, string Name, int BonusType, double Point)
		{
			string MyID = ServerModel.inst._playerInfo.ID;
		}
		public void S2C_SubGame1RunBAR_Inner(double WinPoint, double NowPoint)
		{
			// Sets shown points and the sub-game win from the server.
			ServerModel.inst._machineBonus.NowPoint = (long)NowPoint;
			ServerModel.inst._machineBonus.MyFreeGame1_WinPoint = (long)WinPoint;
		}
		public void S2C_SubGame2RunBAR_Inner(string luckySpinResult, double WinPoint, double NowPoint)
		{
			// Groups are '#'-separated lists of ','-separated integers; "1,2#3,4#" gives
			// [1,2,3,4].
			string[] swStr = luckySpinResult.Split('#');
			ArrayList MyLuckySpin = new ArrayList();
			for (int ii = 0; ii < swStr.Length; ii++)
			{
				string[] wStr = swStr[ii].Split(',');
				// Stops at the first group with one field or fewer, such as the empty text after a
				// trailing '#'.
				if (wStr.Length <= 1)
				{
					break;
				}
				for (int jj = 0; jj < wStr.Length; jj++)
				{
					MyLuckySpin.Add(int.Parse(wStr[jj]));
				}
			}

			ServerModel.inst._machineBonus.NowPoint = (long)NowPoint;
			ServerModel.inst._machineBonus.MyFreeGame2_WinPoint = (long)WinPoint;
			ServerModel.inst._machineBonus.LuckySpinResult = MyLuckySpin;
		}

		public void S2C_SysMessage(string msg)
		{
			ServerModel.inst._ServerMessage.LastSysMessage = ServerModel.inst._ServerMessage.SysMessage;
			ServerModel.inst._ServerMessage.SysMessage = msg;
			// A running system message restarts only while the MainGameScene level is loaded.
			if (Application.loadedLevelName == "MainGameScene")
			{
				StopCoroutine("DoSysMessage");
				StartCoroutine("DoSysMessage");
			}
		}

		public void S2C_setTableList_Inner(int Type, string data)
		{
			ServerModel.inst._TableList.MyType = Type;
			ServerModel.inst._TableList.MyData = data;

			// The list holds 60 tables of 11 lines each, with field lines V1 to V8 at offsets 2 to
			// 9.
			int AllTables = 60;
			int Fields = 8;
			int NowDetectTable = 0;
			int NowDetectRow = 0;

			int SpaceTime = 11;

			// All spaces are removed and CRLF is normalized before splitting lines.
			data = data.Replace(" ", string.Empty);
			data = data.Replace("\r\n", "\n");
			string[] MyData_pipe = data.Split('\n');

			for (var i = 0; i < AllTables; i++)
			{
				var MyTableNo = MyData_pipe[2 + SpaceTime * i].Replace("V1=", string.Empty);
				var MyID = MyData_pipe[3 + SpaceTime * i].Replace("V2=", string.Empty);
				var MyNickname = MyData_pipe[4 + SpaceTime * i].Replace("V3=", string.Empty);
				var MyTAblePW = MyData_pipe[5 + SpaceTime * i].Replace("V4=", string.Empty);
				var KeepTime = MyData_pipe[6 + SpaceTime * i].Replace("V5=", string.Empty);
				var RemainPromotion = MyData_pipe[7 + SpaceTime * i].Replace("V6=", string.Empty);
				var Player1 = MyData_pipe[8 + SpaceTime * i].Replace("V7=", string.Empty);
				var Player2 = MyData_pipe[9 + SpaceTime * i].Replace("V8=", string.Empty);

				// The parsed table number picks the slot, so the list's order does not matter.
				int ii = pipe.StringToInt(MyTableNo);
				ServerModel.inst._TableList._data[ii].TableNo = pipe.StringToInt(MyTableNo);
				ServerModel.inst._TableList._data[ii].ID = MyID;
				ServerModel.inst._TableList._data[ii].Nickname = MyNickname;
				ServerModel.inst._TableList._data[ii].TablePW = MyTAblePW;
				// Keep time arrives in milliseconds and is converted to seconds, then split into
				// hours, minutes and seconds.
				string KeepTimeStr = KeepTimePipe(KeepTime);
				ServerModel.inst._TableList._data[ii].KeepTime = KeepTimeStr;
				ServerModel.inst._TableList._data[ii].MyHour = pipe.GetTimeFromMS(KeepTimeStr, 1);
				ServerModel.inst._TableList._data[ii].MyMin = pipe.GetTimeFromMS(KeepTimeStr, 2);
				ServerModel.inst._TableList._data[ii].MySec = pipe.GetTimeFromMS(KeepTimeStr, 3);
			}

			SetBarList();
		}



		public string KeepTimePipe(string KeepTime)
		{
			string vOut;
			// Divides by 1000, so "90000" becomes 90.
			float MyTime = pipe.StringToFloat(KeepTime) / 1000;
			vOut = pipe.GetStringFromFloat(MyTime);

			return vOut;
		}

		private void SetBarList()
		{
			// Restarted by name so only one lobby refresh runs at a time.
			StopCoroutine("SceneGoLobby");
			StartCoroutine("SceneGoLobby");
		}

		private IEnumerator SceneGoLobby()
		{
			int TableCount = Model.inst.MachinePerPage;
			int ShowPage = ServerModel.inst._TableList.ShowPage;
			int TotalPage = ServerModel.inst._TableList.TotalPage;

			// Returns to the lobby unless a table was just entered, marked by SetTokenTime 5, then
			// waits for the lobby root.
			if (GameObject.Find("Lobby") == null && ServerModel.inst._States.SetTokenTime != 5)
			{
				ServerModel.inst._States.SetTokenTime = 3;
				FSM.Enter("Lobby");
				while (GameObject.Find("Lobby") == null)
				{
					yield return null;
				}
			}

			if (GameObject.Find("Lobby") != null)
			{
				// Waits until the view reports its machine slots can be set up.
				if (!View.inst.isLobbyMachineNeedSetup())
				{
					while (!View.inst.isLobbyMachineNeedSetup())
					{
						yield return null;
					}
				}

				// Fills the current page, then shows the page number.
				SetBarlist2View();
				LobbyPageShow(ShowPage, TotalPage);
			}
		}

		private void SetBarlist2View()
		{
			int TableCount = Model.inst.MachinePerPage;
			int ShowPage = ServerModel.inst._TableList.ShowPage;
			int TotalPage = ServerModel.inst._TableList.TotalPage;
			for (int i = 0; i < TableCount; i++)
			{
				// Slot i on page p shows entry i + p * per-page, so with 10 per page, slot 3 on
				// page 2 shows entry 23.
				SHTableListData _data = ServerModel.inst._TableList._data[i + ShowPage * TableCount];
				int TableNo = _data.TableNo + 1;
				string Nickname = _data.Nickname;
				int MyHour = _data.MyHour;
				int MyMin = _data.MyMin;
				int MySec = _data.MySec;

				int MyPlayerState = 0;
				// State 2 when any keep time remains, 1 when only a nickname is set, 0 otherwise.
				if (MyHour == 0 && MyMin == 0 && MySec == 0)
				{
					if (Nickname.Length >= 1)
					{
						MyPlayerState = 1;
					}
					else
					{
						MyPlayerState = 0;
					}
				}
				else
				{
					MyPlayerState = 2;
				}
				
				View.inst.LobbyTable(i, MyPlayerState, TableNo.ToString(), Nickname, MyHour, MyMin, MySec);
			}
		}

		private void LobbyPage(int ShowPage)
		{
			// Only stores the page and requests the list; the display updates when the reply
			// arrives.
			ServerModel.inst._TableList.ShowPage = ShowPage;
			Network.inst.C2S_getBARList();
		}

		private void LobbyPageArrow(string MyArrow = "last")
		{
			int TotalPage = ServerModel.inst._TableList.TotalPage;
			int ShowPage = ServerModel.inst._TableList.ShowPage;
			// Wraps both ways: with 6 pages, last from page 0 goes to page 5 and next from page 5
			// goes to page 0.
			ShowPage = MyArrow == "last" ? ShowPage - 1 : ShowPage + 1;
			if (ShowPage < 0)
			{
				ShowPage = TotalPage - 1;
			}
			if (ShowPage >= TotalPage)
			{
				ShowPage = 0;
			}
			LobbyPage(ShowPage);
		}

		private void LobbyPageShow(int ShowPage, int TotalPage)
		{
			// Pages are stored 0-based and shown 1-based.
			string MyShowPage = (ShowPage + 1).ToString();
			string MyTotalPage = TotalPage.ToString();
			View.inst.LobbyPage(MyShowPage, MyTotalPage);
		}
		#endregion
	}
}
