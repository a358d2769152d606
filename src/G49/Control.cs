/*
 * Drives a slot game's lobby and main-game screens as a Unity MonoBehaviour singleton. Awake
 * stores the instance in the static inst and registers the finite-state-machine states, with Intro
 * as the entry point; Update then ticks that machine every frame. Button names and keys are routed
 * by the current fake scene name into lobby or main-game handlers. Those handlers change bet and
 * auto-spin state held in SPServerModel and send requests through SPNetwork. The S2C_* callbacks
 * write server results back into the model and the View. Coroutines are started and stopped by
 * string name so each can be restarted cleanly, and the marquee and system-message loops hand
 * control to each other.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System;
using EventSystem;

namespace G49
{
  public class Control : MonoBehaviour
  {
    /// <summary>
    /// Ticked once per frame from Update. Its states are registered in FSM_Register, and keepTable,
    /// noKeepTable and the server callbacks call Enter on it by state name.
    /// </summary>
    public FiniteStateMachine FSM = new FiniteStateMachine();
    /// <summary>
    /// Set in Awake to the most recently awakened Control. keepTable and noKeepTable reach the
    /// state machine through it.
    /// </summary>
    public static Control inst;
    public ClearInvoke _Clear;
    public CreateClone _Create;

    /// <summary>
    /// Delegate shapes that match the parameter lists of DoClear and DoCreate. A default value on a
    /// delegate parameter does not affect which methods can be assigned to it.
    /// </summary>
    public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
    public delegate void CreateClone(GameObject _clone, Transform _parent, string _cloneName = "clone");

    public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();
    void Awake()
    {
      // inst is assigned before FSM_Register, so any state that starts while EntryPoint runs can
      // already reach this instance through Control.inst.
      inst = this;
      DefaultSet();
      FSM_Register();
    }

    void Start()
    {

    }
    public void Update()
    {
      // All per-frame behaviour goes through the current FSM state. This class has no update logic
      // of its own outside it.
      FSM.Update();
    }

    /// <summary>
    /// Receives a button's name as a string. The two checks are independent, so a name is only
    /// handled by the handler that belongs to the scene currently named by SPFakeSceneMgr.
    /// </summary>
    public void BTNsListener(string BTN_Name)
    {
      if (SPFakeSceneMgr.instance.sceneName == "Lobby")
        BTN_ChooseMachine(BTN_Name);
      if (SPFakeSceneMgr.instance.sceneName == "MainGame")
        BTN_MainGame(BTN_Name);
    }

    void InfoBtn()
    {
      Alert.inst.AlertEmbed(Alert.msgTyp.Info, true, Alert.msgTxet.Null);
      Audio.inst.BTN_Click();
      // When auto-spin is on, opening the info panel goes through MainGameStopBtn. That leads to
      // StopRunBar and SlotStop, which stop the reels and switch auto off.
      if (SPServerModel.inst._Auto.isAuto) MainGameStopBtn();

    }

    public void DoClear(GameObject _clone, float WaitTime)
    {
      // The clone is hidden and destroyed after WaitTime seconds, on a coroutine that runs on this
      // component.
      StartCoroutine(CloneClear(_clone, WaitTime));
    }




    IEnumerator CloneClear(GameObject _clone, float WaitTime)
    {
      // The wait only happens for a live object. The later checks repeat the null test because a
      // Unity object destroyed elsewhere during the wait compares equal to null.
      if (_clone != null) { yield return new WaitForSeconds(WaitTime); }
      // Deactivating first hides the object at once, because Destroy only takes effect at the end
      // of the frame.
      if (_clone != null) _clone.SetActive(false);
      if (_clone != null) Destroy(_clone);
    }

    public void DoOpenOriImage(GameObject OriOBJ, float WaitTime)
    {
      StartCoroutine(OpenOriImage(OriOBJ, WaitTime));
    }

    IEnumerator OpenOriImage(GameObject OriOBJ, float WaitTime)
    {
      yield return new WaitForSeconds(WaitTime);
      // GetComponent returns null when the object has no Image, so the next line needs an Image
      // component to be present.
      Image MyImage = OriOBJ.GetComponent<Image>();
      MyImage.enabled = true;
    }

    public void DoCreate(GameObject _clone, Transform _parent, string _cloneName)
    {
      // The new copy is placed under _parent with worldPositionStays false, so its local layout is
      // kept relative to the new parent, as UI elements expect. It is then renamed to _cloneName.
      GameObject go = Instantiate(_clone) as GameObject;
      go.transform.SetParent(_parent, false);
      go.transform.name = _cloneName;
      go.SetActive((bool)go);
    }

    //連線大廳
    public void LoginBox()
    {
      Alert.inst.AlertEmbed(Alert.msgTyp.Login, true, Alert.msgTxet.Null);
    }

    public void LobbyAwake()
    {
      // The scene name is switched first, because LobbyUpdate and BTNsListener both test it. The
      // shared player UI's home and info buttons are then rebound to the lobby handlers.
      SPFakeSceneMgr.instance.changeScene("Lobby");
      Audio.inst.Lobby();
      P_GameCtrl.instance.playerUI.homeRegister(LobbyExitBtn);
      P_GameCtrl.instance.playerUI.infoRegister(InfoBtn);
    }

    IEnumerator DoLobbyAwake()
    {
      // Loads the lobby scene asynchronously. The music starts only after the load operation
      // completes.
      AsyncOperation loadPA = Application.LoadLevelAsync("LobbyScene");
      yield return loadPA;
      Audio.inst.Lobby();
    }

    public void LobbyUpdate()
    {
      // Guarded by scene name, so the arrow keys and lobby counters only act while the lobby is
      // showing.
      if (SPFakeSceneMgr.instance.sceneName == "Lobby")
      {
        LobbyKeyBlinding();
        LobbyLinkBonus();
        LobbyNowPoint();
      }
    }

    void LobbyLinkBonus()
    {
      View.inst.LobbyLinkBonus(pipe.GetStringFromNumber(SPServerModel.inst._machineBonus.LinkBonus));
    }

    void LobbyNowPoint()
    {
      View.inst.LobbyNowPoint(pipe.GetStringFromNumber(SPServerModel.inst._machineBonus.NowPoint));
    }

    void LobbyKeyBlinding()
    {
      // The left and right arrow keys do the same as the page buttons. Paging wraps around in
      // LobbyPageArrow.
      if (Input.GetKeyDown("left")) LobbyPageArrow("last");
      if (Input.GetKeyDown("right")) LobbyPageArrow("next");
    }



    void BTN_ChooseMachine(string BTN_Name)
    {
      // Any button whose name contains "LobbyMachine" is a table tile. The switch below still runs
      // afterwards, but such names match none of its cases.
      if (BTN_Name.IndexOf("LobbyMachine") != -1)
      {
        GameObject Obj = GameObject.Find(BTN_Name);
        if (Obj)
        {
          // The tile shows a 1-based table number in its child "NO" Text, and it is turned into a
          // 0-based index. For example, text "7" selects table 6. int.Parse throws if that text is
          // not an integer.
          Func_ChooseMachine(int.Parse(Obj.transform.FindChild("NO").GetComponent<Text>().text) - 1);
          Audio.inst.BTN_Click();
        }
      }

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
          SPNetwork.instance.AutoTable();
          Audio.inst.BTN_Click();
          break;
        case "LobbyExitBtn":
          Audio.inst.BTN_Click();
          Alert.inst.Exit();
          break;
        case "LobbyRaceBtn":
          MainGameUrl("race");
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
      }
    }

    void Func_ChooseMachine(int No)
    {
      // GoTable is stored before the into-bar request is sent, so the table choice is in the model
      // when the request goes out.
      SPServerModel.inst._TableList.GoTable = No;
      SPNetwork.instance.C2S_IntoBAR();
    }

    void LobbyExitBtn()
    {
      Audio.inst.BTN_Click();
      // Bound to the player UI's home button by LobbyAwake.
      P_GameCtrl.instance.ChangeScene("Lobby");
    }



    public void MainGameUpdate()
    {
      MainGameAlwaysUpdate();
    }

    public void MainGameAlwaysUpdate()
    {

      // Runs only while the fake scene is MainGame, and covers bet and auto keys, the space key
      // and the jackpot display.
      if (SPFakeSceneMgr.instance.sceneName == "MainGame")
      {
        MainGameKeyBlinding();
        WholeGameKeyBlinding();
        MainGameLinkBonus();
      }

    }

    public void MainGameStart()
    {
      // The order matters. The scene name is set first so MainGameAlwaysUpdate starts acting.
      // MainGameBet recomputes TotalBet from the current bet pin before the auto display and
      // button bindings are set up.
      SPFakeSceneMgr.instance.changeScene("MainGame");
      View.inst.BetText(false);
      MainGameGold();
      MainGameTableNo();
      MainGameBet();
      MainGameAutoHud();
      Audio.inst.MainGame();
      mainGameBtnRegister();

    }

    void MainGameExit()
    {
      SPNetwork.instance.C2S_ExitTable();
    }

    public void DoAutoRunbar()
    {
      // Any coroutine already waiting is stopped before a new one starts, so at most one pending
      // auto spin exists. Unity can only stop a coroutine by name if it was started by name.
      StopCoroutine("CoroutineAutoRunbar");
      StartCoroutine("CoroutineAutoRunbar");
    }

    IEnumerator CoroutineAutoRunbar()
    {
      while (SPServerModel.inst._States.isCarousel) yield return null;
      RunBar();
    }

    public void MainGameAutoHud()
    {
      // Shows the remaining auto-spin count. If unlimited auto (isAuto) is on, the count is
      // replaced by "@".
      int AutoTimes = SPServerModel.inst._Auto.AutoSpinTimes;
      // Local
      string AutoHud = "";
      AutoHud = pipe.GetStringFromNumber(AutoTimes);
      // Update isAuto
      bool isAuto = SPServerModel.inst._Auto.isAuto;
      if (isAuto) AutoHud = "@";
      View.inst.MainGameDeposit(AutoHud);
    }

    /// <summary>
    /// Moves the auto-spin count in steps of 10 within 0 to 100. For example, 85 rises to 95 and
    /// then to 100. One more add at 100 turns isAuto on. A subtract from 100 gives 90 and turns
    /// isAuto off. A subtract from 7 gives 0.
    /// </summary>
    void MainGameAutoTimes(bool add)
    {
      int MyAutoTimes = SPServerModel.inst._Auto.AutoSpinTimes;
      // Limit Value
      if (add)
      {
        if (MyAutoTimes >= 100)
        {
          SPServerModel.inst._Auto.isAuto = true;
          MyAutoTimes = 100;
        }
        else
        {
          MyAutoTimes = (MyAutoTimes >= 90) ? 100 : MyAutoTimes + 10;
        }
      }
      else
      {
        MyAutoTimes = (MyAutoTimes <= 10) ? 0 : MyAutoTimes - 10;
      }

      // isAuto can only stay on while the count is exactly 100, so any step down clears it.
      if (MyAutoTimes < 100)
      {
        SPServerModel.inst._Auto.isAuto = false;
      }
      SPServerModel.inst._Auto.AutoSpinTimes = MyAutoTimes;

      // Hud
      MainGameAutoHud();
    }

    /// <summary>
    /// A null or unrecognised type opens the base portal page. Each known type replaces it with
    /// that section's page.
    /// </summary>
    void MainGameUrl(string type = null)
    {
      string Url = "http://portal.example";
      if (type == "rank") Url = "http://portal.example/rank/rank_race.php";
      if (type == "race") Url = "http://portal.example/event/event_hot.php";
      if (type == "store") Url = "http://portal.example/value/value_online.php";
      Application.OpenURL(Url);
    }

    void MainGameAuto(bool isStop = false)
    {
      // Flips auto mode. isStop true forces it off whatever its previous value, so
      // MainGameAuto(true) always stops auto.
      SPServerModel.inst._Auto.isAuto = !SPServerModel.inst._Auto.isAuto;
      if (isStop) SPServerModel.inst._Auto.isAuto = false;
      // Whenever auto ends up off, the remaining spin count is cleared as well, so the display
      // shows 0.
      if (SPServerModel.inst._Auto.isAuto == false) SPServerModel.inst._Auto.AutoSpinTimes = 0;
      // Hud
      MainGameAutoHud();
    }

    void MainGameLinkBonus()
    {
      View.inst.MainGameJackpot(pipe.GetStringFromNumber(SPServerModel.inst._machineBonus.LinkBonus));
    }

    void MainGameGold()
    {
      View.inst.MainGamePlayerMoney(pipe.GetStringFromNumber(SPServerModel.inst._machineBonus.NowPoint));
    }

    void MainGameTableNo()
    {
      // The model keeps a 0-based table number, and the display adds 1.
      int tableNo = SPServerModel.inst._machineBonus.TableNo + 1;
      View.inst.MainGameTableNo(tableNo.ToString());
    }

    void MainGameWinPoint()
    {
      long WinPoint = SPServerModel.inst._machineBonus.WinPoint;
      View.inst.setMainGameWinMoney(WinPoint, 0, 0.3f);
    }

    void MainGameTotalBet()
    {
      long TotalBet = SPServerModel.inst._machineBonus.TotalBet;
      View.inst.MainGameTotalBet(pipe.GetStringFromNumber(TotalBet));
    }

    void MainGameBet()
    {
      // Reads the line bet at _BetTypesPin, which must be a valid index into _BetTypes.
      // PlayerBetSetup clamps the pin when it rebuilds the array.
      long LineBet = SPServerModel.inst._BetTypes[SPServerModel.inst._BetTypesPin];
      View.inst.MainGameBets(pipe.GetStringFromNumber(LineBet));
      // LineBet is cast to int, but TotalBet stays long. For example, a line bet of 10 with a
      // MachineLine of 9 gives a TotalBet of 90, which RunBar compares against the player's
      // points.
      SPServerModel.inst._machineBonus.LineBet = (int)LineBet;
      SPServerModel.inst._machineBonus.TotalBet = LineBet * Model.inst.MachineLine;
      MainGameTotalBet();
    }

    void MainGameMaxBet()
    {
      // Jumps straight to the last and largest entry of the bet list, then refreshes the display
      // and TotalBet.
      int MaxBet = SPServerModel.inst._BetTypes.Length - 1;
      SPServerModel.inst._BetTypesPin = MaxBet;
      MainGameBet();
    }

    /// <summary>
    /// Steps the bet pin with wrap-around in both directions. With four bet types (pins 0 to 3),
    /// adding at 3 goes to 0 and subtracting at 0 goes to 3.
    /// </summary>
    void BetChanger(bool isAdd)
    {
      int MyTypes = SPServerModel.inst._BetTypes.Length - 1;
      if (isAdd)
      {
        if (SPServerModel.inst._BetTypesPin >= MyTypes) SPServerModel.inst._BetTypesPin = 0;
        else SPServerModel.inst._BetTypesPin++;
      }
      else
      {
        if (SPServerModel.inst._BetTypesPin == 0) SPServerModel.inst._BetTypesPin = MyTypes;
        else SPServerModel.inst._BetTypesPin--;
      }
      MainGameBet();
    }

    void WholeGameKeyBlinding()
    {
      if (Input.GetKeyDown("space")) onSpaceKey();
    }

    void MainGameKeyBlinding()
    {
      // Each key is ignored unless the reels are idle (isBtnEnable) and no auto spin is playing.
      // "b" toggles auto mode.
      if (Input.GetKeyDown("up") && isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay) BetChanger(true);
      if (Input.GetKeyDown("down") && isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay) BetChanger(false);
      if (Input.GetKeyDown("m") && isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay) MainGameAutoTimes(true);
      if (Input.GetKeyDown("n") && isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay) MainGameAutoTimes(false);
      if (Input.GetKeyDown("b") && isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay) MainGameAuto(false);
    }

    void ExitPanel()
    {
      // Auto is forced off before the exit panel opens. The panel is given keepTable and
      // noKeepTable as its two choices.
      MainGameAuto(true);
      P_GameCtrl.instance.ExitPanel(Alert.inst.Parent, keepTable, noKeepTable);
      Audio.inst.BTN_Click();
    }
    void keepTable()
    {
      Audio.inst.BTN_Click();
      // The Keep flag is written before the exit request. With no network, the request is skipped
      // and the Lobby state is entered directly.
      SPServerModel.inst._TableList.Keep = 1;

      if (!SPNetwork.instance.isNoNetwork())
        SPNetwork.instance.C2S_ExitTable();
      else
        inst.FSM.Enter("Lobby");

    }
    void noKeepTable()
    {
      Audio.inst.BTN_Click();
      SPServerModel.inst._TableList.Keep = 0;
      if (!SPNetwork.instance.isNoNetwork())
        SPNetwork.instance.C2S_ExitTable();
      else
        inst.FSM.Enter("Lobby");
    }

    bool isBtnEnable()
    {
      // FSMState is the string written by StateShow. Buttons are enabled only in the OnSlotStop or
      // MainGameScene states, and only once SPMainGame reports that the slot has finished.
      string MyState = SPServerModel.inst._States.FSMState;
      bool isBtnEnableTemp = (MyState == "OnSlotStop" || MyState == "MainGameScene") ? true : false;
      if (SPMainGame.instance.isSlotOver == false) isBtnEnableTemp = false;
      return isBtnEnableTemp;
    }

    public void BTN_MainGame_Enter(string BTN_Name)
    {
      switch (BTN_Name)
      {
        case "MainGameBetsplusBtn":
          // On hover over the bet-up button, the bet text is shown only while buttons are enabled.
          // BTN_MainGame_Exit always hides it again.
          if (isBtnEnable()) View.inst.BetText(true);
          break;
      }
    }

    public void BTN_MainGame_Exit(string BTN_Name)
    {
      switch (BTN_Name)
      {
        case "MainGameBetsplusBtn":
          View.inst.BetText(false);
          break;
      }
    }

    /// <summary>
    /// Routes main-game button names. Exit and Stop act without checks. The URL buttons need
    /// isBtnEnable. The bet and auto buttons also need no auto spin in progress.
    /// </summary>
    void BTN_MainGame(string BTN_Name)
    {
      switch (BTN_Name)
      {
        case "MainGameExitBtn":
          ExitPanel();
          break;
        case "MainGameDepositBtn":
          if (isBtnEnable())
          {
            MainGameUrl("store");
            Audio.inst.BTN_Click();
          }
          break;
        case "MainGameRankBtn":
          if (isBtnEnable())
          {
            MainGameUrl("rank");
            Audio.inst.BTN_Click();
          }
          break;
        case "MainGameCompetitionBtn":
          if (isBtnEnable())
          {
            MainGameUrl("race");
            Audio.inst.BTN_Click();
          }
          break;
        case "Auto":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            Audio.inst.BTN_Add();
            MainGameAuto();
          }
          break;
        case "MainGameDepositPlusBtn":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            Audio.inst.BTN_Add();
            MainGameAutoTimes(true);
          }
          break;
        case "MainGameDepositMinusBtn":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            Audio.inst.BTN_Remove();
            MainGameAutoTimes(false);
          }
          break;
        case "MaxBets":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            Audio.inst.BTN_Add();
            MainGameMaxBet();
          }
          break;
        case "MainGameBetsplusBtn":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            Audio.inst.BTN_Add();
            BetChanger(true);
          }
          break;
        case "MainGameBetsBetsMinusBtn":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            Audio.inst.BTN_Remove();
            BetChanger(false);
          }
          break;
        case "MainGameSpinBtn":
          // A spin also needs no pending wilds, no feature game and no jackpot in progress.
          if (isBtnEnable() && SPMainGame.instance.totalWildCount == 0 && !SPMainGame.instance.isFretureGame && !SPMainGame.instance.isJackPot) RunBar();
          break;
        case "MainGameStopBtn":
          StopRunBar();
          break;
        case "MainGameDescriptionBtn":
          if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
          {
            // Auto is forced off before the info panel opens.
            MainGameAuto(true);
            InfoBtn();
          }
          break;
      }
    }


    void mainGameBtnRegister()
    {
      // Binds the shared player UI's buttons to the main-game handlers, which replaces the lobby
      // bindings set in LobbyAwake.
      P_GameCtrl.instance.playerUI.homeRegister(ExitPanel);
      P_GameCtrl.instance.playerUI.autoRegister(Auto);
      P_GameCtrl.instance.playerUI.betUpRegister(MainGameBetsplusBtn);
      P_GameCtrl.instance.playerUI.betDownRegister(MainGameBetsBetsMinusBtn);
      P_GameCtrl.instance.playerUI.spinRegister(MainGameSpinBtn);
      P_GameCtrl.instance.playerUI.spinStopRegister(MainGameStopBtn);
    }

    void Auto()
    {
      // This callback has no isBtnEnable or isAutoAndPlay check, unlike the "Auto" case in
      // BTN_MainGame.
      Audio.inst.BTN_Add();
      MainGameAuto();
    }
    void MainGameBetsplusBtn()
    {
      if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
      {
        Audio.inst.BTN_Add();
        BetChanger(true);
      }
    }

    void MainGameBetsBetsMinusBtn()
    {
      if (isBtnEnable() && !SPServerModel.inst._Auto.isAutoAndPlay)
      {
        Audio.inst.BTN_Remove();
        BetChanger(false);
      }
    }
    void MainGameSpinBtn()
    {
      if (isBtnEnable() && SPMainGame.instance.totalWildCount == 0 && !SPMainGame.instance.isFretureGame && !SPMainGame.instance.isJackPot)
        RunBar();
    }

    void MainGameStopBtn()
    {
      StopRunBar();
    }


    void DefaultSet()
    {

    }

    void FSM_Register()
    {
      FSM.Register("Intro", new IntroScene());
      FSM.Register("Lobby", new LobbyScene());
      FSM.Register("MainGame", new Sp_MainGameScene());
      FSM.Register("OnSlotShow", new OnSlotShow());
      // Intro is the first state. The other states are entered later by name, for example "Lobby"
      // and "MainGame".
      FSM.EntryPoint("Intro");
    }

    public void StateShow(string MyState = "")
    {
      // The value stored here is what isBtnEnable compares against.
      SPServerModel.inst._States.FSMState = MyState;
    }

    /// <summary>
    /// One flag per reel, sized for five reels. ReelBonus_Check fills them from the server's reel
    /// results.
    /// </summary>
    bool[] isBonus = new bool[5];
    void isBonusSetDefault()
    {
      for (int i = 0; i < isBonus.Length; i++)
        isBonus[i] = false;
    }

    public void ReelBonus_Check()
    {
      // A reel's flag becomes true if at least one of its ServerReel symbols equals
      // Model.inst.BonusID.
      for (int i = 0; i < Model.inst._ReelList.Length; i++)
      {
        ReelList myReel = Model.inst._ReelList[i];
        int count = 0;
        for (int j = 0; j < myReel.ServerReel.Length; j++)
        {
          int MyNum = myReel.ServerReel[j];
          count += (MyNum == Model.inst.BonusID) ? 1 : 0;
        }
        isBonus[i] = (count >= 1) ? true : false;
      }
    }

    public bool isReelBonusOut(bool isReelNo, int ReelNo = 3)
    {
      ReelBonus_Check();
      // Tests the two reels just before ReelNo, using 0-based flags. The default ReelNo 3 checks
      // isBonus[1] and isBonus[2]. ReelNo must be at least 2, and the caller's isReelNo flag must
      // also be true.
      bool isReelBonusOut = (isBonus[ReelNo - 2] == true && isBonus[ReelNo - 1] == true && isReelNo == true);
      return isReelBonusOut;
    }
    public bool isReelJackPotOut(bool isReelNo, int ReelNo = 0)
    {
      // ReelNo becomes an inclusive count, so ReelNo 2 scans reels 0, 1 and 2. The result is true
      // only when those reels hold between 4 and 7 jackpot symbols.
      ReelNo += 1;
      int count = 0;
      for (int i = 0; i < ReelNo; i++)
      {
        int[] myReel = Model.inst._ReelList[i].ServerReel;
        for (int j = 0; j < myReel.Length; j++)
          count += (myReel[j] == Model.inst.JPID) ? 1 : 0;
      }
      bool isReelJackPotOut = (count >= 4 && count < 8 && isReelNo == true);
      return isReelJackPotOut;
    }
    public void SpinBtn(int type)
    {
      // Spin button state. onSpaceKey spins on 0 and stops on 2. RunBar sets 1 and StopRunBar sets
      // 3.
      SPServerModel.inst._States.SpinState = type;
    }
    void onSpaceKey()
    {
      // The space key does nothing in the other spin states.
      switch (SPServerModel.inst._States.SpinState)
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

    void NotEnoughPoint()
    {
      Alert.inst.NoMoney();
    }



    public void RunBar()
    {
      // Nothing happens while the info alert is open.
      if (Alert.inst.isInfo()) return;
      SPServerModel.inst._Auto.isAutoAndPlay = false;
      SPServerModel.inst._States.isCarousel = false;
      long MyNowPoint = SPServerModel.inst._machineBonus.NowPoint;
      long MyTotalBet = SPServerModel.inst._machineBonus.TotalBet;
      // The spin is allowed when NowPoint plus FPoint covers TotalBet. For example, 80 + 20
      // against 100 passes. 80 + 10 shows the no-money alert, stops auto and resets the buttons.
      if (MyNowPoint + SPServerModel.inst._machineBonus.FPoint < MyTotalBet)
      {
        NotEnoughPoint();
        MainGameAuto(true);
        View.inst.resetBtnState();
        return;
      }
      // isAutoAndPlay marks a spin made under auto. While it is set, the bet and auto buttons and
      // keys are ignored.
      if (SPServerModel.inst._Auto.AutoSpinTimes > 0 || SPServerModel.inst._Auto.isAuto)
        SPServerModel.inst._Auto.isAutoAndPlay = true;
      // RunbarSendTime is raised right after this check, so a repeated call does not send a second
      // request until that counter is reset to 0.
      if (SPServerModel.inst._States.RunbarSendTime == 0)
      {
        View.inst.showLineEffect(false);
        SPServerModel.inst._machineBonus.LastWinPoint = SPServerModel.inst._machineBonus.WinPoint;
        // WinPoint is cleared at spin start because the sub-game callbacks add their wins onto it.
        // The previous values are kept in LastWinPoint and LastPoint.
        SPServerModel.inst._machineBonus.WinPoint = 0;
        SPServerModel.inst._machineBonus.LastPoint = SPServerModel.inst._machineBonus.NowPoint;
        SPServerModel.inst._States.RunbarSendTime++;
        SpinBtn(1);
        if (SPServerModel.inst._Auto.AutoSpinTimes > 0)
        {
          SPServerModel.inst._Auto.AutoSpinTimes--;
          MainGameAutoHud();
        }
        SPNetwork.instance.C2S_RunBar();
        Audio.inst.BTN_Spin();
      }
    }
    public void StopRunBar()
    {
      // Clears auto-play before stopping the reels. SlotStop also forces auto mode off.
      SPServerModel.inst._Auto.isAutoAndPlay = false;
      Audio.inst.BTN_Click();
      SlotStop();
      SpinBtn(3);
    }

    public void SlotStop()
    {
      SPMainGame.instance.stopSlot();
      MainGameAuto(true);
      Debuger.Log("SlotStop");
    }

    public void ReadMarqueeXml()
    {
      // Stops every message coroutine, including the system-message display, and then restarts the
      // marquee download from scratch.
      StopCoroutine("DoSysMessage");
      StopCoroutine("ReadMarqueeXml");
      StopCoroutine("DoReadMarqueeXml");
      StopCoroutine("LoadMarqueeXml");
      StartCoroutine("LoadMarqueeXml");
    }

    IEnumerator LoadMarqueeXml()
    {
      var url = ServerModel.inst.marqueeURL;

      XmlDocument xmlDoc = new XmlDocument();
      XmlReaderSettings settings = new XmlReaderSettings();
      // DTD processing is refused when the downloaded text is read.
      settings.ProhibitDtd = true;
      WWW www = new WWW(url);
      yield return www;
      if (!string.IsNullOrEmpty(www.error))
      {
        // When the download fails, the messages from the last successful load are shown again, if
        // any exist. Otherwise the loop ends here.
        if (SPServerModel.inst._ServerMessage.XmlMessages != null) StartCoroutine("DoReadMarqueeXml");
        yield break;
      }
      using (XmlReader reader = XmlReader.Create(new System.IO.StringReader(www.text), settings)) xmlDoc.Load(reader);
      XmlNodeList xmlNodeLists = xmlDoc.SelectSingleNode("ROOT").ChildNodes;

      Debuger.Log(xmlNodeLists);
      string[] Values = new string[xmlNodeLists.Count];
      int pin = 0;
      // Every child of ROOT is cast to XmlElement, so a child that is not an element, such as a
      // comment, throws InvalidCastException.
      foreach (XmlElement xe in xmlNodeLists)
      {
        Values[pin] = xe.InnerText;
        pin++;
      }
      SPServerModel.inst._ServerMessage.XmlMessages = Values;
      StartCoroutine("DoReadMarqueeXml");
    }

    IEnumerator DoReadMarqueeXml()
    {
      StopCoroutine("DoSysMessage");
      while (SPFakeSceneMgr.instance.sceneName != "MainGame") yield return null;
      while (SPServerModel.inst._ServerMessage.XmlMessages.Length < 2) yield return null;
      string[] vOut = SPServerModel.inst._ServerMessage.XmlMessages;
      View.inst.MainGameLedMessage(vOut);
      yield return new WaitForSeconds(120);
      StartCoroutine("DoReadMarqueeXml");
    }

    /// <summary>
    /// Takes over from the marquee loop, shows the latest system message once the main game is
    /// showing, and after 30 seconds hands back to ReadMarqueeXml, which downloads the marquee
    /// again.
    /// </summary>
    IEnumerator DoSysMessage()
    {
      StopCoroutine("ReadMarqueeXml");
      StopCoroutine("LoadMarqueeXml");
      StopCoroutine("DoReadMarqueeXml");
      while (SPFakeSceneMgr.instance.sceneName != "MainGame") yield return null;
      string vOut = SPServerModel.inst._ServerMessage.SysMessage;
      View.inst.MainGameAwardMessage(vOut);
      yield return new WaitForSeconds(30);
      ReadMarqueeXml();
    }


    public void S2C_ConfirmTable(int NewType, int NewTable, int OldType, int OldTable)
    {
      // The table types are not stored. The new table becomes GoTable and the old one KeepTable
      // before the confirmation alert opens.
      SPServerModel.inst._TableList.GoTable = NewTable;
      SPServerModel.inst._TableList.KeepTable = OldTable;
      DoConfirmTable();
    }

    void DoConfirmTable()
    {
      Alert.inst.AlertEmbed(Alert.msgTyp.IntoTable, true, Alert.msgTxet.Null);
    }



    public void S2C_ExitTableRet_Inner(int Type, int TableNo, int Ret)
    {
      Debuger.Log("Type = " + Type + " ,TableNo = " + TableNo + " ,Ret = " + Ret);
      if (Ret == 1)
      {
        // Token 4 means a table exit succeeded. When the table list arrives, SceneGoLobby sees it
        // and enters the Lobby state.
        SPServerModel.inst._States.SetTokenTime = 4;
        SPNetwork.instance.C2S_getBARList();
      }
    }

    public void S2C_InitGame_Inner(int SID, string ID, string Option)
    {
      SPServerModel.inst._InitGame.SID = SID;
      SPServerModel.inst._InitGame.ID = ID;
      SPServerModel.inst._InitGame.Option = Option;
    }


    public void S2C_IntoTableRet_Inner(int Type, int TableNo, int Ret)
    {
      Debuger.Log("TableNo = " + TableNo + ", Ret = " + Ret + ", Type = " + Type);
      // The table number is stored whatever the result. Codes 1, -1, 0 and -2 are handled below,
      // and any other code does nothing.
      SPServerModel.inst._machineBonus.TableNo = TableNo;

      if (Ret == 1)
      {
        // Token 5 makes SceneGoLobby leave the scene alone when a table list arrives during the
        // main game.
        SPServerModel.inst._States.SetTokenTime = 5;
        FSM.Enter("MainGame");
      }
      else if (Ret == -1)
      { // TablePW
        Debuger.Log("tablePW");
        Alert.inst.TablePW();
      }
      else if (Ret == 0)
      { // TablePlaying
        Alert.inst.TablePlaying();
      }
      else if (Ret == -2)
      { // TableFull
        Alert.inst.TableFull();
      }
    }

    public void S2C_LinkBonus_Inner(double Bonus)
    {
      // The bonus is truncated to long. The displayed value is first set to the previous real
      // value, so any count-up starts from there.
      long MyBonus = (long)Bonus;
      long LastBonus = SPServerModel.inst._machineBonus.RealLinkBonus;
      SPServerModel.inst._machineBonus.LastLinkBonus = LastBonus;
      SPServerModel.inst._machineBonus.RealLinkBonus = MyBonus;
      SPServerModel.inst._machineBonus.LinkBonus = LastBonus;
      // On the first update the new value is shown directly. Later, an increase animates upward, a
      // decrease stops any animation and jumps down, and an equal value just shows that value.
      if (LinkBonusTime < 1)
      {
        SPServerModel.inst._machineBonus.LinkBonus = MyBonus;
        LinkBonusTime = 1;
      }
      else
      {
        if (MyBonus > LastBonus)
        {
          StopCoroutine("Coroutine_LinkBonusUpdate");
          StartCoroutine("Coroutine_LinkBonusUpdate");
        }
        else if (MyBonus < LastBonus)
        {
          StopCoroutine("Coroutine_LinkBonusUpdate");
          SPServerModel.inst._machineBonus.LinkBonus = MyBonus;
        }
      }
    }

    /// <summary>
    /// 0 until the first link-bonus update, then 1. It selects the direct display path in
    /// S2C_LinkBonus_Inner.
    /// </summary>
    int LinkBonusTime = 0;
    IEnumerator Coroutine_LinkBonusUpdate()
    {
      long RealLinkBonus = SPServerModel.inst._machineBonus.RealLinkBonus;
      long LastLinkBonus = SPServerModel.inst._machineBonus.LastLinkBonus;
      long ShowLinkBonus = SPServerModel.inst._machineBonus.LinkBonus;
      long LinkBonusDifference = RealLinkBonus - LastLinkBonus;
      long SpriteCount = Model.inst.CountUpTimes;

      // Integer steps are used. With CountUpTimes 50 and a rise from 1000 to 1200, there are 50
      // steps of 200/50*95/100 = 3, reaching 1150 before the snap to 1200. A rise of 30 gives 15
      // steps of 1.
      if (SpriteCount > Math.Abs(LinkBonusDifference)) SpriteCount = Math.Abs(LinkBonusDifference) / 2;
      if (SpriteCount < 1) SpriteCount = 1;
      // Taking 95% keeps the sum of the steps at or below the difference, so the count-up never
      // passes the real value before the final assignment.
      long MySprite = LinkBonusDifference / SpriteCount * 95 / 100;

      for (int i = 0; i < SpriteCount; i++)
      {
        ShowLinkBonus += MySprite;
        SPServerModel.inst._machineBonus.LinkBonus = ShowLinkBonus;
        yield return new WaitForSeconds(LinkBonusTime < 1 ? 0 : Model.inst.CountUpInterval);
      }
      SPServerModel.inst._machineBonus.LinkBonus = RealLinkBonus;
      LinkBonusTime = 1;
    }

    /// <summary>
    /// Returns the text between the first and second '='. For example, "LEVEL=3" gives "3". Input
    /// with no '=' throws IndexOutOfRangeException.
    /// </summary>
    public static string String_InitPlayerInfoPipe(string data)
    {
      string[] MyPipe = data.Split(new char[] { '=' });
      string value = MyPipe[1];
      return value;
    }

    /// <summary>
    /// Builds a key and value map from "key=value" strings. A repeated key makes Dictionary.Add
    /// throw, and an entry with no '=' throws IndexOutOfRangeException.
    /// </summary>
    public static Dictionary<string, string> ParsePlayerInfoPipe(string[] data)
    {
      Dictionary<string, string> myDic = new Dictionary<string, string>();
      foreach (string eachPipe in data)
      {
        string[] MyPipe = eachPipe.Split(new char[] { '=' });
        string key = MyPipe[0];
        string value = MyPipe[1];
        myDic.Add(key, value);
      }
      return myDic;
    }

    public void S2C_LinkPlayerInfo_Inner(int Pos, int SID, string Option)
    {
      SPServerModel.inst._playerInfo.SID = SID;
      SPServerModel.inst._playerInfo.Option = Option;

      // The tab-separated item count is only recorded. The actual fields come from updateData,
      // which is given the whole Option string.
      string[] Items = Option.Trim().Split(new char[] { '\t' });
      SPServerModel.inst._playerInfo.LengthTest = Items.Length;
      SPServerModel.inst._playerInfo.GetPlayerInfo = Items.Length >= 1;
      SPServerModel.inst._playerInfo.updateData(Option);

      // The bet list is rebuilt from the VIP level only when a LEVEL value was received.
      if (SPServerModel.inst._playerInfo.LEVEL.Length > 0)
      {
        PlayerBetSetup(pipe.StringToInt(SPServerModel.inst._playerInfo.VIPLV));
      }

      long wallet = 0;

      // The wallet shown as NowPoint comes from the point field that matches the current point
      // type. If that field is empty, the wallet is 0.
      if (SPServerModel.inst._PointType == PointType.SPoint && SPServerModel.inst._playerInfo.GPOINT.Length > 0)
      {
        wallet = pipe.GetLongFromString(SPServerModel.inst._playerInfo.GPOINT);
      }
      else if (SPServerModel.inst._PointType == PointType.PPoint && SPServerModel.inst._playerInfo.PPOINT.Length > 0)
      {
        wallet = pipe.GetLongFromString(SPServerModel.inst._playerInfo.PPOINT);
      }
      else if (SPServerModel.inst._PointType == PointType.TPoint && SPServerModel.inst._playerInfo.TPOINT.Length > 0)
      {
        wallet = pipe.GetLongFromString(SPServerModel.inst._playerInfo.TPOINT);
      }

      SPServerModel.inst._machineBonus.NowPoint = wallet;
      // long.Parse throws if FPOINT is empty or not numeric, so FPOINT must always be present in
      // the player info.
      SPServerModel.inst._machineBonus.FPoint = long.Parse(SPServerModel.inst._playerInfo.FPOINT);
      LinkPlayerInfoFirstTime = false;
    }

    bool LinkPlayerInfoFirstTime = true;

    void PlayerBetSetup(int vipLv)
    {
      int vipBetLimit = PlatformData.instance.vipBetLimit.getBetLimit(vipLv);
      List<int> plus = new List<int>();

      for (int i = 0; i < PlatformData.instance.betTable.G49.Count; i++)
      {
        // Bets are taken in table order and the loop stops at the first one whose total exceeds
        // the VIP limit, so the table is expected to be ascending. With bets 1, 5, 10, 50, a
        // MachineLine of 9 and a limit of 100, the totals 9, 45 and 90 pass and 450 stops, giving
        // [1, 5, 10].
        if (PlatformData.instance.betTable.G49[i] * Model.inst.MachineLine > vipBetLimit) break;
        plus.Add(PlatformData.instance.betTable.G49[i]);
      }
      int[] MyArray = plus.ToArray();
      // The bet pin is clamped to the new last index, so MainGameBet still reads a valid entry
      // after the list shrinks.
      if (SPServerModel.inst._BetTypesPin > MyArray.Length - 1) SPServerModel.inst._BetTypesPin = MyArray.Length - 1;
      SPServerModel.inst._BetTypes = MyArray;
    }

    public static string String_InitPlayerItemPipe(string data, int _pin = 1)
    {
      // Returns the '#'-separated part at _pin. For example, "a#3" gives "a" at pin 0 and "3" at
      // pin 1.
      string[] MyPipe = data.Split(new char[] { '#' });
      string value = MyPipe[_pin];
      return value;
    }
    public void S2C_PlayerItem_Inner(int SID, string ItemPackage)
    {

      string[] Items = ItemPackage.Trim().Split(new char[] { ',' });

      SPServerModel.inst._playerItem.LengthTest = Items.Length;
      SPServerModel.inst._playerItem.items = ItemPackage;

      // Clear for Machine load Error.
      if (ItemPackage.Contains("3124") == false) SPServerModel.inst._playerItem.KeepCount = 0;
      if (ItemPackage.Contains("6044") == false) SPServerModel.inst._playerItem.SuperKeepCount = 0;

      for (int i = 0; i < Items.Length; i++)
      {
        // Entries without '#' are skipped. The id test is a substring match on the part before
        // '#'.
        if (Items[i].IndexOf('#') < 0) continue;
        int count = pipe.StringToInt(String_InitPlayerItemPipe(Items[i], 1));
        if (String_InitPlayerItemPipe(Items[i], 0).Contains("3124"))
          SPServerModel.inst._playerItem.KeepCount = count;
        if (String_InitPlayerItemPipe(Items[i], 0).Contains("6044"))
          SPServerModel.inst._playerItem.SuperKeepCount = count;
      }
    }

    public void S2C_RunBAR_Inner(int[] BarNo,
                                 int[] LineSymbols,
                                 int[] LineCount,
                                 int[] LineWin,
                                 double WinPoint,
                                 double NowPoint,
                                 int Mode)
    {
      // The reel presentation runs as a coroutine on this component. The wallet is updated right
      // away, without waiting for it.
      StartCoroutine(SPMainGame.instance.getBet(BarNo, LineSymbols, LineCount, LineWin, WinPoint, NowPoint, Mode));
      long nowPoint = (long)NowPoint;
      if (SPServerModel.inst._PointType == PointType.SPoint)
      {
        // The string field gets the double's ToString form, while the model's NowPoint below gets
        // the truncated long.
        SPServerModel.inst._playerInfo.GPOINT = NowPoint.ToString();
      }
      else if (SPServerModel.inst._PointType == PointType.PPoint)
      {
        SPServerModel.inst._playerInfo.PPOINT = NowPoint.ToString();
      }
      else if (SPServerModel.inst._PointType == PointType.TPoint)
      {
        SPServerModel.inst._playerInfo.TPOINT = NowPoint.ToString();
      }

      SPServerModel.inst._machineBonus.NowPoint = (long)NowPoint;
    }

    private void CheckWinLine(int[] BarNo,
                                    int[] LineSymbols,
                                    int[] LineCount,
                                    int[] LineWin)
    {
    }

    public void S2C_SubGame1RunBAR_Inner(double winPoint, double nowPoint)
    {
      SPServerModel.inst._machineBonus.NowPoint = (long)nowPoint;
      SPServerModel.inst._machineBonus.MyFreeGame1_WinPoint = (long)winPoint;
      SPServerModel.inst._machineBonus.GameType = 1;
      SPServerModel.inst._machineBonus.MyFreeGame1_WinPoint = (long)winPoint;
      SPServerModel.inst._machineBonus.MyFreeGame1_NowPoint = (long)nowPoint;
      // Sub-game wins are added onto WinPoint, which RunBar cleared at the start of the spin.
      SPServerModel.inst._machineBonus.WinPoint += (long)winPoint;//累積贏分//
    }

    public void S2C_SubGame2RunBAR_Inner(int[] barNo,
                                         int[] lineSymbols,
                                         int[] lineCount,
                                         int[] lineWin,
                                         double winPoint,
                                         double nowPoint)
    {
      long win = 0;
      foreach (int amount in lineWin) { win += amount; }
      SPServerModel.inst._machineBonus.MyFreeGame2_WinPoint = (long)winPoint;
      SPServerModel.inst._machineBonus.NowPoint = (long)nowPoint;
      SPServerModel.inst._machineBonus.GameType = 2;
      // The arrays are stored as received, not copied.
      SPServerModel.inst._machineBonus.MyFreeGame2_BarNo = barNo;
      SPServerModel.inst._machineBonus.MyFreeGame2_LineCount = lineCount;
      SPServerModel.inst._machineBonus.MyFreeGame2_LineWin = lineWin;
      SPServerModel.inst._machineBonus.MyFreeGame2_WinPoint = (long)winPoint;
      SPServerModel.inst._machineBonus.MyFreeGame2_NowPoint = (long)nowPoint;
      SPServerModel.inst._machineBonus.WinPoint += (long)winPoint;// 累積贏分//
    }

    public void S2C_SubGame3RunBAR_Inner(int[] cardsList, double winPoint, double nowPoint)   //紅狗
    {
      SPServerModel.inst._machineBonus.GameType = 3;
      SPServerModel.inst._machineBonus.NowPoint = (long)nowPoint;
      SPServerModel.inst._machineBonus.MyFreeGame3_CardList = cardsList;
      SPServerModel.inst._machineBonus.MyFreeGame3_WinPoint = (long)winPoint;
      SPServerModel.inst._machineBonus.MyFreeGame3_NowPoint = (long)nowPoint;
      SPServerModel.inst._machineBonus.WinPoint += (long)winPoint;//累積贏分//
    }

    public void S2C_SomeoneGetLinkBonus_Inner(int TableType, int TableNo, string ID, string Name, int BonusType, double Point)
    {
      string MyID = SPServerModel.inst._playerInfo.ID;
      // Only a bonus won by the local player is recorded and flagged. Other players' wins are
      // ignored.
      if (ID == MyID)
      {
        SPServerModel.inst._machineBonus.MyJP_WinPoint = (long)Point;
        PlatformData.instance.isInbonusGame = true;
      }
    }

    public void S2C_SysMessage(string msg)
    {
      // The previous message is kept, and the display coroutine is restarted so the new text is
      // shown.
      SPServerModel.inst._ServerMessage.LastSysMessage = SPServerModel.inst._ServerMessage.SysMessage;
      SPServerModel.inst._ServerMessage.SysMessage = msg;
      StopCoroutine("DoSysMessage");
      StartCoroutine("DoSysMessage");
    }

    public void S2C_setTableList_Inner(int Type, string data)
    {
      SPServerModel.inst._TableList.MyType = Type;
      SPServerModel.inst._TableList.MyData = data;

      // Data length is Total * (1 + top->0 + value)
      int PipeLength = 60; // Total machine = PipeLength
      int SkipGre = 8;
      int ShowPage = 0,       // Count from one and test
            ReadPin = 0;      // Skip three count
      int Item = 11;
      // All spaces are removed, including those inside nicknames, and CRLF line endings become LF
      // before splitting into lines.
      data = data.Replace(" ", string.Empty);
      data = data.Replace("\r\n", "\n");
      string[] InPipe = data.Split(new char[] { '\n' });
      // Each table record takes 11 lines, and V1 to V8 sit at offsets 2 to 9 within it. Reading 60
      // records needs at least 659 lines, otherwise IndexOutOfRangeException is thrown.
      for (int i = 0; i < PipeLength; i++)
      {
        string V1 = InPipe[2 + (Item * i)].Replace("V1=", string.Empty);
        string V2 = InPipe[3 + (Item * i)].Replace("V2=", string.Empty);
        string V3 = InPipe[4 + (Item * i)].Replace("V3=", string.Empty);
        string V4 = InPipe[5 + (Item * i)].Replace("V4=", string.Empty);
        string V5 = InPipe[6 + (Item * i)].Replace("V5=", string.Empty);
        string V6 = InPipe[7 + (Item * i)].Replace("V6=", string.Empty);
        string V7 = InPipe[8 + (Item * i)].Replace("V7=", string.Empty);
        string V8 = InPipe[9 + (Item * i)].Replace("V8=", string.Empty);

        int TableNo = pipe.StringToInt(V1);           //桌號
        // Records are stored by the table number parsed from V1, not by their position in the
        // data.
        SPServerModel.inst._TableList._data[TableNo].TableNo = pipe.StringToInt(V1);      //桌號
        SPServerModel.inst._TableList._data[TableNo].ID = V2;        //遊戲帳號
        SPServerModel.inst._TableList._data[TableNo].Nickname = V3;      //暱稱
        SPServerModel.inst._TableList._data[TableNo].TablePW = V4;
        // The keep time arrives in milliseconds and is converted to a seconds string before it is
        // split into hours, minutes and seconds.
        string MyKeepTime = KeepTimePipe(V5);
        SPServerModel.inst._TableList._data[TableNo].KeepTime = MyKeepTime;                //KeepTime milliseconds
        SPServerModel.inst._TableList._data[TableNo].MyHour = pipe.GetTimeFromMS(MyKeepTime, 1);  //StringToInt Hour
        SPServerModel.inst._TableList._data[TableNo].MyMin = pipe.GetTimeFromMS(MyKeepTime, 2);   //StringToInt min
        SPServerModel.inst._TableList._data[TableNo].MySec = pipe.GetTimeFromMS(MyKeepTime, 3);   //StringToInt sec
      }
      SetBarList();
    }

    public string KeepTimePipe(string KeepTime)
    {
      string value;
      // Divides milliseconds by 1000. For example, "90500" becomes 90.5 before it is formatted
      // with the "0" pattern.
      float MyKeepTime = pipe.StringToFloat(KeepTime) / 1000;
      value = pipe.GetStringFromFloat(MyKeepTime, "0");
      return value;
    }

    void SetBarList()
    {
      // Any earlier coroutine still waiting for the lobby is stopped before a new one starts.
      StopCoroutine("SceneGoLobby");
      StartCoroutine("SceneGoLobby");
    }

    IEnumerator SceneGoLobby()
    {
      int TableCount = Model.inst.MachinePerPage;
      int ShowPage = SPServerModel.inst._TableList.ShowPage;
      // The page values are read before any waiting, so the page display uses the values from when
      // the list arrived.
      int TotalPage = SPServerModel.inst._TableList.TotalPage;

      if (SPFakeSceneMgr.instance.sceneName != "Lobby")
      {
        // Token 4, set after a successful table exit, moves the FSM to Lobby and waits for the
        // scene switch. Token 5, set on entering a table, skips both steps, so no lobby view
        // update happens. Any other token waits for the lobby to appear by other means.
        if (SPServerModel.inst._States.SetTokenTime == 4)
        {
          SPServerModel.inst._States.SetTokenTime = 3;
          FSM.Enter("Lobby");
          while (SPFakeSceneMgr.instance.sceneName != "Lobby") yield return null;
        }
        else if (SPServerModel.inst._States.SetTokenTime != 5)
        {
          SPServerModel.inst._States.SetTokenTime = 3;
          while (SPFakeSceneMgr.instance.sceneName != "Lobby") yield return null;
        }
      }

      if (SPFakeSceneMgr.instance.sceneName == "Lobby")
      {
        SetBarlist2View();
        LobbyPageShow(ShowPage, TotalPage);
      }
    }

    void SetBarlist2View()
    {
      int TableCount = Model.inst.MachinePerPage;
      int ShowPage = SPServerModel.inst._TableList.ShowPage;
      int TotalPage = SPServerModel.inst._TableList.TotalPage;
      // Fills one page of tiles. Page index ShowPage covers entries ShowPage*TableCount up to the
      // next page. For example, with 12 tables per page, page 2 covers entries 24 to 35.
      for (int i = 0; i < TableCount; i++)
      {
        G50.TableListData TableData = SPServerModel.inst._TableList._data[i + (ShowPage * TableCount)];
        int No = TableData.TableNo + 1;
        string Nickname = TableData.Nickname;
        int hour = TableData.MyHour;
        int min = TableData.MyMin;
        int sec = TableData.MySec;
        int IsPlaying = 0;
        // Status 2 means a keep time is still running. Otherwise status 1 means a nickname is
        // present and 0 means the table is empty.
        if (hour == 0 && min == 0 && sec == 0)
        {
          if (Nickname.Length >= 1) IsPlaying = 1;
          else IsPlaying = 0;
        }
        else IsPlaying = 2;
        View.inst.LobbyTable(i, IsPlaying, No.ToString(), Nickname, hour, min, sec);
      }
    }

    void LobbyPage(int ShowPage)
    {
      SPServerModel.inst._TableList.ShowPage = ShowPage;
      SPNetwork.instance.C2S_getBARList();
    }

    void LobbyPageArrow(string MyArrow = "last")
    {
      int ShowPage = SPServerModel.inst._TableList.ShowPage;
      int TotalPage = SPServerModel.inst._TableList.TotalPage;
      int MyShowPage = ShowPage;
      MyShowPage = (MyArrow == "last") ? MyShowPage - 1 : MyShowPage + 1;
      // Wraps in both directions. With 5 pages, "last" on page 0 goes to 4 and "next" on page 4
      // goes to 0. The new page is only drawn after the server returns the list.
      if (MyShowPage < 0) MyShowPage = TotalPage - 1;
      if (MyShowPage >= TotalPage) MyShowPage = 0;
      LobbyPage(MyShowPage);
    }

    void LobbyPageShow(int ShowPage, int TotalPage)
    {
      // Pages are stored 0-based and shown 1-based.
      string ShowPageTxt = (ShowPage + 1).ToString();
      string TotalPageTxt = TotalPage.ToString();
      View.inst.LobbyPage(ShowPageTxt, TotalPageTxt);
    }
  }
}
