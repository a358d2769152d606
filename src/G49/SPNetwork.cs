/*
 * Connects game 49's client to its game server through GameNet and sends each client-to-server
 * command as a command id plus an ArrayList of fields. Start reads GameNet.instance and starts a
 * chain of coroutines: Btn_EngineerLogin connects with PlatformData's host, port and type, the
 * command table and an SPEncryptor; SetToken then sends the token; two seconds later
 * Do_C2S_LoadingPos sends the lobby entry and asks for the table list.
 * SPServerModel.inst._States.SetTokenTime records how far that chain has got. Coroutine_LoadingPa,
 * started on its own through LoadingPa, waits on the same connection, token, player info and
 * SetTokenTime to drive P_GameCtrl's loading bar, then enters the Lobby state. The remaining
 * methods build the lobby, seating, exit and spin commands from SPServerModel and Model.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace G49
{
    /// <summary>
    /// 遊戲連線(49)：經 GameNet 連線、登入(Token)、載入進度，並送出所有 C2S 指令。
    /// </summary>
    public class SPNetwork : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last SPNetwork to wake is the one other classes reach.
        /// </summary>
        public static SPNetwork instance;
        GameNet net;

        /// <summary>
        /// Loading progress in whole percent; P_GameCtrl receives it times 0.01, so 55 shows as
        /// 0.55.
        /// </summary>
        public int _LoadingPa;
        /// <summary>
        /// False while Coroutine_LoadingPa runs and true only after it has entered the Lobby state.
        /// </summary>
        public bool loadingYet;

        /// <summary>伺服器列表：每個指令的欄位型別(依 GenericConnector.setSPCommandPop 的處理順序)。</summary>
        private Dictionary<int, ArrayList> spCommandTable = new Dictionary<int, ArrayList>
        {
            // S2C_EngineerLogin_Inner
            { 1000, new ArrayList { GenericDataParser.dataTypeSequence.StringType } },
            // S2C_SysMessage_Inner
            { 1001, new ArrayList { GenericDataParser.dataTypeSequence.StringType } },
            // S2C_PlayerItem_Inner
            { 1005, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType } },
            // S2C_InitGame_Inner
            { 1008, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.StringType } },
            // S2C_StartUp_Inner
            { 1009, new ArrayList { GenericDataParser.dataTypeSequence.StringType } },
            // S2C_LinkPlayerInfo_Inner
            { 1012, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType } },
            // S2C_PlayerInfo_Inner
            { 1013, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType } },
            // S2C_setTableList_Inner
            { 1014, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType } },
            // S2C_IntoTableRet_Inner
            { 1016, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType } },
            // S2C_ExitTableRet_Inner
            { 1018, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType } },
            // S2C_LinkBonus_Inner
            { 1020, new ArrayList { GenericDataParser.dataTypeSequence.DoubleType } },
            // S2C_SomeoneGetLinkBonus_Inner
            { 1021, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.DoubleType } },
            // S2C_RunBAR_Inner: BarNo, LineSymbols, LineCount, LineWin, WinPoint, NowPoint, Mode
            { 1024, new ArrayList {
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.IntArrayType,
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.IntType } },
            // S2C_SubGame1RunBAR_Inner: winPoint, nowPoint
            { 1025, new ArrayList {
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.DoubleType } },
            // S2C_SubGame2RunBAR_Inner: barNo, lineSymbols, lineCount, lineWin, winPoint, nowPoint
            { 1026, new ArrayList {
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.IntArrayType,
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.DoubleType } },
            // S2C_SubGame3RunBAR_Inner: cardsList, winPoint, nowPoint
            { 1027, new ArrayList {
                GenericDataParser.dataTypeSequence.ArrayType,
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.DoubleType } },
            // S2C_ConfirmTable: NewType, NewTable, OldType, OldTable
            { 1029, new ArrayList {
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType } },
        };

        void Awake()
        {
            instance = this;
        }

        void Start()
        {
            // GameNet.instance is read in Start rather than Awake, after every Awake in the loaded
            // scene has run, and the login chain starts straight after.
            net = GameNet.instance;
            net.onGameNetDisconnet += GameNetDisconnet;
            DoEngineerLogin();
        }

        public void LoadingPa()
        {
            // Coroutines started by name can be stopped by name, so calling LoadingPa again
            // restarts the progress from 0 instead of running two bars at once.
            StopCoroutine("Coroutine_LoadingPa");
            StartCoroutine("Coroutine_LoadingPa");
        }

        /// <summary>
        /// 載入進度：連線並取得Token到55，取得玩家資料到75，收到大廳列表(SetTokenTime 3)到100，再進大廳。
        /// </summary>
        IEnumerator Coroutine_LoadingPa()
        {
            loadingYet = false;
            _LoadingPa = 0;

            while (!net.isConnect)
            {
                yield return null;
            }

            // Waits for a token longer than one character; Btn_EngineerLogin copies it from
            // PlatformData once the socket is up.
            while (SPServerModel.inst.Token.Length <= 1)
            {
                yield return null;
            }

            // The loop starts at the current _LoadingPa, so from 0 it takes 55 steps of 10 ms to
            // reach 55, and if the counter were already at 55 it would add nothing.
            for (int i = _LoadingPa; i < 55; i++)
            {
                _LoadingPa++;
                P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
                yield return new WaitForSeconds(0.01f);
            }

            while (!SPServerModel.inst._playerInfo.GetPlayerInfo)
            {
                yield return null;
            }

            // From 55 this takes 20 more steps to 75.
            for (int i = _LoadingPa; i < 75; i++)
            {
                _LoadingPa++;
                P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
                yield return new WaitForSeconds(0.01f);
            }

            yield return new WaitForSeconds(1);

            // SetToken sets this to 1 and Do_C2S_LoadingPos sets it to 2; the wait ends only once
            // it reaches 3, a value this class does not set.
            while (SPServerModel.inst._States.SetTokenTime < 3)
            {
                yield return null;
            }

            for (int i = _LoadingPa; i <= 100; i++)
            {
                _LoadingPa++;
                P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
                yield return new WaitForSeconds(0.01f);
            }
            // The state change comes before loadingYet is set, so code in the Lobby state's
            // OnEnter still sees loadingYet as false.
            Control.inst.FSM.Enter("Lobby");
            loadingYet = true;
        }

        /// <summary>
        /// 是否無網路。
        /// </summary>
        public bool isNoNetwork()
        {
            return SPServerModel.inst._NetworkType == NetworkType.NoNetwork;
        }

        /// <summary>
        /// 連接伺服器(直接登入進入大廳)。
        /// </summary>
        public void DoEngineerLogin()
        {
            StopCoroutine("Btn_EngineerLogin");
            StartCoroutine("Btn_EngineerLogin");
        }

        /// <summary>
        /// 連接伺服器：位址、埠號、遊戲類型取自 PlatformData，連上後用平台的 Token 登入。
        /// </summary>
        IEnumerator Btn_EngineerLogin()
        {
            // The connection target and game type come from PlatformData, so they must be filled
            // before Start runs this.
            net.m_gameHost = PlatformData.instance.gameHost;
            net.m_gamePort = PlatformData.instance.gamePort;
            net.m_gameType = PlatformData.instance.gameType;

            // The table of field types goes to GameNet with the encryptor, so replies are parsed
            // and decrypted with these two.
            net.setGameConnet(spCommandTable, new SPEncryptor());
            while (!net.isConnect)
            {
                yield return null;
            }

            // The token is stored only after the socket is up, which is what Coroutine_LoadingPa's
            // token wait depends on.
            SPServerModel.inst.Token = PlatformData.instance.gameToken;
            StopCoroutine("SetToken");
            StartCoroutine("SetToken");
        }

        /// <summary>
        /// 送出Token C2S 1001，兩秒後送載入位置。
        /// </summary>
        IEnumerator SetToken()
        {
            ArrayList data = new ArrayList();
            data.Add(SPServerModel.inst.Token);
            // Command 1001 carries only the token string.
            net.c2sCommand(1001, data);
            SPServerModel.inst._States.SetTokenTime = 1;

            // The two-second wait keeps 1002 from being sent right behind the token login.
            yield return new WaitForSeconds(2f);
            StopCoroutine("Do_C2S_LoadingPos");
            StartCoroutine("Do_C2S_LoadingPos");
        }

        /// <summary>
        /// 進入大廳 C2S 1002(送管家Pos值)，再要大廳資料。
        /// </summary>
        IEnumerator Do_C2S_LoadingPos()
        {
            ArrayList data = new ArrayList();
            data.Add(0);    //送管家
            net.c2sCommand(1002, data);
            // Marks that the lobby entry has been sent; the table-list request follows at once.
            SPServerModel.inst._States.SetTokenTime = 2;

            C2S_getBARList();
            yield break;
        }

        /// <summary>
        /// C2S要求遊戲大廳資料。
        /// </summary>
        public void C2S_getBARList()
        {
            // Nothing is sent without a token or while the player sits at a table, so the call is
            // safe to repeat from the lobby at any time.
            if (bool_isToken() && !SPServerModel.inst._TableList.isInTable)
            {
                // Page 除以二 是來因為老虎機的數目*兩個一頁。
                int Page = SPServerModel.inst._TableList.ShowPage / Model.inst.MachineMagnify;
                // Page uses integer division, for example ShowPage 5 with MachineMagnify 2 sends
                // page 2, as does ShowPage 4.
                int Code = SPServerModel.inst._TableList.Code;

                ArrayList data = new ArrayList();
                data.Add(0);
                data.Add(Page);
                data.Add(Code); //大廳類型。
                net.c2sCommand(1009, data);
            }
        }

        /// <summary>
        /// 送出先行入座。
        /// </summary>
        public void C2S_IntoBAR()
        {
            ArrayList data = new ArrayList();
            data.Add(0);
            data.Add(SPServerModel.inst._TableList.GoTable);    // 目標台號。
            data.Add(SPServerModel.inst._TableList.PW);         // 輸入密碼。
            // GoTable and PW are read at send time, so both must be set before this is called; an
            // empty PW goes out as an empty string.
            net.c2sCommand(1010, data);
        }

        /// <summary>
        /// 返回保留台。
        /// </summary>
        public void intoKeepTable()
        {
            ArrayList data = new ArrayList();
            data.Add(0);        //0或1
            data.Add(0);        // <0 表示大廳 , 傳0
            data.Add(SPServerModel.inst._TableList.KeepTable);  // 棋桌  編號
            // Command 1015 is also sent by intoNewTable; the first field is 0 here to return to
            // the kept table, whose number goes third.
            net.c2sCommand(1015, data);
        }

        /// <summary>
        /// 前往新台。
        /// </summary>
        public void intoNewTable()
        {
            ArrayList data = new ArrayList();
            data.Add(1);        //0或1
            data.Add(0);        // <0 表示大廳 , 傳0
            data.Add(SPServerModel.inst._TableList.GoTable);    // 棋桌  編號
            // Same command as intoKeepTable, with 1 as the first field and GoTable as the third.
            net.c2sCommand(1015, data);
        }

        /// <summary>
        /// 自動挑選遊戲台加入。
        /// </summary>
        public void AutoTable()
        {
            ArrayList data = new ArrayList();
            data.Add(0);
            data.Add(-1);               // 不指定台號。
            data.Add(string.Empty);     // 無密碼。
            // Uses the same command 1010 as C2S_IntoBAR, but with -1 for the table and an empty
            // password instead of GoTable and PW.
            net.c2sCommand(1010, data);
        }

        /// <summary>
        /// 離開座位回到大廳(保留與否、密碼、保留次數、超級保留次數)。
        /// </summary>
        public void C2S_ExitTable()
        {
            ArrayList data = new ArrayList();
            data.Add(SPServerModel.inst._TableList.Keep);   // 0=不保留 ,1=保留
            data.Add(SPServerModel.inst._TableList.PW);     // 玩家台密碼
            data.Add(SPServerModel.inst._TableList.KeepCount);
            data.Add(SPServerModel.inst._TableList.SuperKeepCount);
            // Command 1011 sends the keep flag, the password and both keep counts as they stand in
            // SPServerModel at the moment of the call.
            net.c2sCommand(1011, data);
        }

        /// <summary>
        /// 拉霸機開始旋轉(線數、單線押注)。
        /// </summary>
        public void C2S_RunBar()
        {
            // The bet of this spin is copied into LastTotalBet before 1012 is sent, so it is kept
            // when TotalBet changes later.
            SPServerModel.inst._machineBonus.LastTotalBet = SPServerModel.inst._machineBonus.TotalBet;

            ArrayList data = new ArrayList();
            data.Add(Model.inst.MachineLine);
            data.Add(SPServerModel.inst._machineBonus.LineBet);
            // Command 1012 carries the line count from Model and the per-line bet from
            // SPServerModel.
            net.c2sCommand(1012, data);
        }

        public bool bool_isToken()
        {
            // True for any token of one character or more, while Coroutine_LoadingPa waits for
            // more than one.
            return SPServerModel.inst.Token.Length >= 1;
        }

        void GameNetDisconnet()
        {
            // Runs through GameNet's onGameNetDisconnet event, subscribed in Start, and shows
            // Alert's disconnect dialog.
            Alert.inst.Disconnected();
        }
    }
}
