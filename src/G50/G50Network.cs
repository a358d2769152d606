/*
 * Drives the connection and login sequence and wraps every client-to-server command. Start picks a
 * connector and launches Btn_EngineerLogin, which connects through GameNet, takes the token and
 * starts the chain SetToken, then Do_C2S_LoadingPos, then C2S_getBARList. Coroutine_LoadingPa runs
 * alongside and fills the loading bar in stages gated on the connection, the token, player info
 * and SetTokenTime, then enters the lobby. The table and spin methods read their arguments from
 * G50ServerModel.inst._TableList and _machineBonus.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace G50
{
    public class G50Network : MonoBehaviour
	{
		/// <summary>
		/// Loading progress in whole percent, raised one step at a time by Coroutine_LoadingPa and
		/// passed to the bar as _LoadingPa*0.01.
		/// </summary>
		public int _LoadingPa ;
		/// <summary>
		/// False while Coroutine_LoadingPa is running; it becomes true only after the lobby has
		/// been entered.
		/// </summary>
		public bool loadingYet = false;
		public static G50Network instance ;
		private GameNet net;
        public bool isSetPackage = false;

		public bool 	isConnect = false ;
		public bool 	isEncrypt = true; //是否有加密
		internal string token{ get; private set; }

        /// <summary>
        /// Both are built in Awake and Start; the encryptor stays null when isEncrypt is false, and
        /// conn.setEncryptor then receives that null.
        /// </summary>
        private IConnector conn;
        private IEncryptor encryptor;

        /// <summary>
        /// For each command code, this lists the field types in the order GenericDataParser handles
        /// them. The whole table is handed to GameNet in Btn_EngineerLogin, so adding or reordering
        /// a type changes how that message is read or written.
        /// </summary>
        private Dictionary<int, ArrayList> g50CommandTable = new Dictionary<int, ArrayList>() {
			// 1000 : (0) 客戶端傳登入帳號
			{1000, new ArrayList(){GenericDataParser.dataTypeSequence.StringType}},
			// 1001 : (0) 客戶端傳登入 Token
			{1001, new ArrayList(){GenericDataParser.dataTypeSequence.StringType}},
			// 1008 : (0) 客戶端發起 Socket 請求, 更改最高機台賠付 (0: 501)
			{1008, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.StringType}},
			{1005, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType}},
			{1009, new ArrayList(){GenericDataParser.dataTypeSequence.StringType}},

			// 1002 : (1) 設置客戶端本地的加載頁面進度
			{1002, new ArrayList(){GenericDataParser.dataTypeSequence.IntType}},
			// 1025 : (1) 登入成功
			{1025, new ArrayList(){
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.StringType}},
			// 1012 : (1) 開始遊戲
			{1012, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType}},
			// 1013 : (1) 設置電腦便捷點選
			{1013, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType}},
			// 1014 : (1) 服務端驗證進入那個房間，對應台桌代碼
			{1014, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType}},
			// 1016 : (1) 設置用戶端Auto將Auto次數帶回
			{1016, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType}},
			// 1018 : (1) 設置用戶端Auto增加Auto次數帶回
			{1018, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType}},
			// 1020 : (1) 設置用戶端玩家贏的錢
			{1020, new ArrayList(){GenericDataParser.dataTypeSequence.DoubleType}},
			// 1027 : (1) 設置用戶端房間引數
			{1027, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType}},
			// 1024 : (1) 設置用戶端遊戲基本資訊
			{1024, new ArrayList(){
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.DoubleType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.StringType}},
			// 1021 : (1) 設置用戶段遊戲局
			{1021, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
				GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.DoubleType}},
			// 1023 : (1) 設置用戶端子趴中間個別趴位
			{1023, new ArrayList(){
                GenericDataParser.dataTypeSequence.StringType,
                GenericDataParser.dataTypeSequence.IntType}},
			// 1029 : (1) 設置用戶端BonusGame結果
			{1029, new ArrayList(){
                GenericDataParser.dataTypeSequence.IntType,
                GenericDataParser.dataTypeSequence.IntArrayType}},
			// 1030 : (1) 斷線提醒
			{1030, new ArrayList(){GenericDataParser.dataTypeSequence.StringType}},
		};

		void Awake()
		{
			instance = this;
            // Global.Awake sets targetFrameRate to its own setFPS, and Unity fixes no Awake order
            // between objects unless a script execution order is set, so whichever Awake runs last
            // decides the rate. runInBackground keeps the coroutines and updates running while the
            // app is out of focus.
            Application.targetFrameRate = 25;
            Application.runInBackground = true;
            if (isEncrypt)
            {
                encryptor = new G50Encryptor();
            }
        }

        void Start()
        {
            // NoNetwork mode gets a MockConnector and every other mode a GenericConnector, both
            // built with the same address and port.
            conn = isNoNetwork() ? 
                (IConnector) new MockConnector("10.10.50.59", 20001, 10) : 
                new GenericConnector("10.10.50.59", 20001, 10, 0);
            conn.setEncryptor(encryptor);
            net = GameNet.instance;
			net.onGameNetDisconnet += GameNetDisconnet;
			// Login starts here for every network type; StandaloneConnect and GetToken are
			// separate entry points that Start does not call.
			DoEngineerLogin();
		}

		void Update()
		{
		}

		/// <summary>
		/// Standalone entry: command-line arguments 1, 2 and 3 are the host, port and token,
		/// because argument 0 is the executable path. With three or fewer arguments it logs the
		/// failure and stops. Once connected it restarts SetToken.
		/// </summary>
		internal IEnumerator StandaloneConnect()
		{
			string[] StandaloneParam = System.Environment.GetCommandLineArgs();

			if(StandaloneParam.Length <= 3){
				Debug.Log("Environment Failed");
				yield break;
			}

			Debug.Log("Environment Succeed");

			GameNet.instance.m_gameHost = StandaloneParam[1];
			GameNet.instance.m_gamePort = StandaloneParam[2];
			G50ServerModel.inst.Token = StandaloneParam[3];

			// Copies the address actually used into the model, so code that reads G50ServerModel
			// sees the same values.
			G50ServerModel.inst.ip = GameNet.instance.m_gameHost;
			G50ServerModel.inst.port = GameNet.instance.m_gamePort;
			net.ConnectToServer(G50ServerModel.inst.ip,G50ServerModel.inst.port);

			while(!GameNet.instance.isConnect)
            {
                yield return null;
            }

			StopCoroutine("SetToken");
			StartCoroutine("SetToken");
		}

		/// <summary>
		/// Waits frame by frame until Alert.inst exists, because Alert may not have run its Awake
		/// yet, and then shows the login box.
		/// </summary>
		IEnumerator OpenLoginBox()
		{
			while(Alert.inst == null)yield return null;

			Alert.inst.AlertEmbed( Alert.msgTyp.Login , true , Alert.msgTxet.Null );

		}

		/// <summary>
		/// Uses the same wait for Alert.inst, then shows the ID login box.
		/// </summary>
		IEnumerator IDLogin()
		{
			while(Alert.inst == null)yield return null;
			Alert.inst.AlertEmbed( Alert.msgTyp.IDLogin , true , Alert.msgTxet.Null );
        }

		/// <summary>
		/// Restarts Coroutine_LoadingPa by name. Unity's StopCoroutine(string) stops only
		/// coroutines that were started with the string overload, which is why both calls use the
		/// name. IntroScene.OnEnter calls this.
		/// </summary>
		public void LoadingPa()
		{
			StopCoroutine("Coroutine_LoadingPa");
			StartCoroutine("Coroutine_LoadingPa");
		}

		/// <summary>
		/// Fills the bar in three stages: up to 55 once connected with a token of at least two
		/// characters, up to 75 once player info has arrived, and then to the end once SetTokenTime
		/// reaches 3. Each step waits 0.01 s, so going from 0 to 55 takes at least 0.55 s.
		/// </summary>
		IEnumerator Coroutine_LoadingPa ()
		{
			loadingYet = false;
			_LoadingPa = 0;

			while(!net.isConnect)
			{
				yield return null;
			}
            
			// This needs a length of two or more, which is stricter than the one that bool_isToken
			// needs; a one-character token such as the rejected "0" keeps the bar waiting here.
			while(G50ServerModel.inst.Token.Length <= 1)
			{
				yield return null;
			}

			for(int i = _LoadingPa;i < 55;i++)
			{
				_LoadingPa++;
				P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa*0.01f);
				yield return new WaitForSeconds( 0.01f );
			}
			
			while(!G50ServerModel.inst._playerInfo.GetPlayerInfo)
			{
				yield return null;
			}

			for(int i = _LoadingPa ; i < 75 ;i++)
			{
				_LoadingPa++;
				P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa*0.01f);
				yield return new WaitForSeconds( 0.01f );
			}
			
			yield return new WaitForSeconds( 1 );
			// SetToken sets SetTokenTime to 1 and Do_C2S_LoadingPos sets it to 2; this stage
			// passes only when the value reaches 3.
			while(G50ServerModel.inst._States.SetTokenTime < 3)
			{
				yield return null;
			}
			
			for(int i = _LoadingPa ; i <= 100 ;i++)
			{
				_LoadingPa++;
				P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa*0.01f);
				yield return new WaitForSeconds( 0.01f );
			}
			G50ServerModel.inst._States.SetTokenTime = 3;
			// The lobby is entered through Control.inst.FSM, not through the FSM held by
			// State_Manager.
			Control.inst.FSM.Enter("Lobby");
			loadingYet = true;
		}

		/// <summary>
		/// These mode checks read G50ServerModel.inst._NetworkType, so G50ServerModel must have run
		/// its Awake before any of them is called.
		/// </summary>
		public bool isNoNetwork()          { return G50ServerModel.inst._NetworkType == NetworkType.NoNetwork; }
		public bool isEngineerLogin()  { return G50ServerModel.inst._NetworkType == NetworkType.EngineerLogin; }
		public bool isStandalone() { return G50ServerModel.inst._NetworkType == NetworkType.Standalone; }
		public bool isAPK()        { return G50ServerModel.inst._NetworkType == NetworkType.APK; }

		/// <summary>
		/// A token of exactly "0" is how a rejected login is recognised; GetToken shows the
		/// wrong-number alert for it.
		/// </summary>
		public bool isWrongPass()
		{
			return G50ServerModel.inst.Token == "0";
		}

		public void DoEngineerLogin()
		{   
			Debug.Log("DoEngineerLogin!!!!!!!!!!!!!!!!!!!");

			StopCoroutine("Btn_EngineerLogin");
			StartCoroutine("Btn_EngineerLogin");
		}

        /// <summary>
        /// Copies host, port and game type from PlatformData into GameNet and registers the command
        /// table with a new G50Encryptor. It then waits for the socket, takes the token from
        /// PlatformData and restarts SetToken.
        /// </summary>
        public IEnumerator Btn_EngineerLogin()
        {
            net.m_gameHost = PlatformData.instance.gameHost;
            net.m_gamePort = PlatformData.instance.gamePort;
            net.m_gameType = PlatformData.instance.gameType;

            net.setGameConnet(this.g50CommandTable, new G50Encryptor());
            while (!net.isConnect)
            {
                yield return null;
            }

            G50ServerModel.inst.Token = PlatformData.instance.gameToken;
            StopCoroutine("SetToken");
            StartCoroutine("SetToken");
        }

        /// <summary>
        /// Chooses the login path by mode: EngineerLogin sends the account ID under 1000, APK sends
        /// an empty 1016, and other modes send nothing and only wait. It then waits for any token
        /// and either restarts SetToken or, for a token of "0", shows the wrong-password alert.
        /// </summary>
        IEnumerator GetToken()
		{
			if(isEngineerLogin())
			{
				DoLogin();
			}
			else if(isAPK())
			{
				DoIDLogin();
			}

			while(!bool_isToken())
			{
				yield return null;
			}
			if(!isWrongPass())
			{
				StopCoroutine("SetToken");
				StartCoroutine("SetToken");
			}
			else
			{
				Debuger.Log("帳號密碼錯誤");
				Alert.inst.WrongNumber();
			}
		}

		public void DoLogin()
		{
			Debug.Log("DoLogin~~~~~~~~~~~~~~~~~~~~~~~~" + G50ServerModel.inst._IDLogin.ID);
			ArrayList param = new ArrayList();
			param.Add(G50ServerModel.inst._IDLogin.ID);
			net.c2sCommand(1000,param);
		}

		public void DoIDLogin()
		{
			ArrayList param = new ArrayList();
			net.c2sCommand(1016,param);
		}

		/// <summary>
		/// Sends the token under 1001, marks stage 1 in SetTokenTime, waits two seconds and then
		/// restarts Do_C2S_LoadingPos.
		/// </summary>
		IEnumerator SetToken()
		{
			ArrayList param = new ArrayList();
			param.Add(G50ServerModel.inst.Token);
			
			net.c2sCommand(1001,param);
			
			G50ServerModel.inst._States.SetTokenTime = 1;

			while(G50ServerModel.inst._States.SetTokenTime < 1)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds(2);

			StopCoroutine("Do_C2S_LoadingPos");
			StartCoroutine("Do_C2S_LoadingPos");
		}

		/// <summary>
		/// Reports loading position 0 under 1002, marks stage 2, and then asks for the machine
		/// list.
		/// </summary>
		IEnumerator Do_C2S_LoadingPos()
		{
			ArrayList param = new ArrayList();
				param.Add(0);
            net.c2sCommand(1002,param);
			
			G50ServerModel.inst._States.SetTokenTime = 2;
			
			while(G50ServerModel.inst._States.SetTokenTime < 2)
			{
				yield return null;
			}
			
			C2S_getBARList();
		}

		public void C2S_getBARList()
		{
			// Skipped until a token exists and whenever the player is inside a table, so the list
			// is fetched only from the lobby.
			if(bool_isToken() && !G50ServerModel.inst._TableList.isInTable)
			{
				ArrayList param = new ArrayList();
				// Integer division turns the shown page into the server page: for example,
				// ShowPage 7 with MachineMagnify 3 sends page 2.
				int Page = G50ServerModel.inst._TableList.ShowPage / Model.inst.MachineMagnify;
                int code = G50ServerModel.inst._TableList.Code;
                // The fields go out in the order 0, page, then Code.
                param.Add(0);
                param.Add(Page);
                param.Add(code);
                net.c2sCommand(1009, param);
            }
		}

        /// <summary>
        /// Asks to enter GoTable with its password under 1010.
        /// </summary>
        public void C2S_IntoTable()
        {
            ArrayList param = new ArrayList();
            param.Add((int)MachineBarTag.InitTag.Normal);
            param.Add(G50ServerModel.inst._TableList.GoTable);
            param.Add(G50ServerModel.inst._TableList.PW);
            net.c2sCommand(1010, param);
        }

        /// <summary>
        /// With isIn true it re-enters KeepTable with KeepTag.Normal; with false it goes to GoTable
        /// with KeepTag.Flesh. AutoPick is always Normal. intoKeepTable and intoNewTable send the
        /// same two messages.
        /// </summary>
        public void C2S_ConfirmTable(bool isIn = true, bool isAutoPick = false)
		{
			int keepGo = (isIn == true) ? (int)MachineBarTag.KeepTag.Normal : (int)MachineBarTag.KeepTag.Flesh;
            int autoPick = (int)MachineBarTag.AutoPick.Normal;
            int newBar = G50ServerModel.inst._TableList.GoTable;
            int keepBar = G50ServerModel.inst._TableList.KeepTable;
			int intoBar = (isIn == true) ? keepBar : newBar;
            
			ArrayList param = new ArrayList();
			param.Add(keepGo);
            param.Add(autoPick);
			param.Add(intoBar);
			net.c2sCommand(1015, param);
		}

		public void intoKeepTable()
		{
            int intoBar = G50ServerModel.inst._TableList.KeepTable;
            ArrayList param = new ArrayList();
            param.Add((int)MachineBarTag.KeepTag.Normal);
			param.Add((int)MachineBarTag.AutoPick.Normal);
            param.Add(intoBar);
            net.c2sCommand(1015, param);
		}

		public void intoNewTable()
		{
			int intoBar = G50ServerModel.inst._TableList.GoTable;
			ArrayList param = new ArrayList();
			param.Add((int)MachineBarTag.KeepTag.Flesh);
            param.Add((int)MachineBarTag.AutoPick.Normal);
            param.Add(intoBar);
			net.c2sCommand(1015, param);
		}

        /// <summary>
        /// Sends the same 1010 request as C2S_IntoTable, but with -1 in place of a table number.
        /// </summary>
        public void AutoTable()
        {
            ArrayList param = new ArrayList();
            param.Add((int)MachineBarTag.InitTag.Normal);
            param.Add(-1);
            param.Add(G50ServerModel.inst._TableList.PW);
            net.c2sCommand(1010, param);
        }

        /// <summary>
        /// Leaves the current table under 1011, sending Keep, PW, KeepCount and SuperKeepCount from
        /// the table list in that order.
        /// </summary>
        public void C2S_ExitTable()
		{
			int keep = G50ServerModel.inst._TableList.Keep;
			string pw = G50ServerModel.inst._TableList.PW;
			int keepCount = G50ServerModel.inst._TableList.KeepCount;
            int superKeepCount = G50ServerModel.inst._TableList.SuperKeepCount;

			ArrayList param = new ArrayList();
			param.Add(keep);
			param.Add(pw);
			param.Add(keepCount);
            param.Add(superKeepCount);
            net.c2sCommand(1011, param);
        }

		/// <summary>
		/// Requests a spin under 1012, carrying only the per-line bet.
		/// </summary>
		public void C2S_RunBar()
		{
            ArrayList param = new ArrayList();
            int bet = G50ServerModel.inst._machineBonus.LineBet;
            param.Add(bet);
            // TotalBet is copied to LastTotalBet before the request goes out, so this spin's total
            // is kept even if TotalBet is changed later.
            G50ServerModel.inst._machineBonus.LastTotalBet = G50ServerModel.inst._machineBonus.TotalBet;
			net.c2sCommand(1012, param);
		}

        /// <summary>
        /// Sends 1017 with no fields.
        /// </summary>
        public void C2S_SetWebCheck() {
            ArrayList param = new ArrayList();
            net.c2sCommand(1017, param);
        }

		/// <summary>
		/// Any non-empty token counts; Token must not be null, because reading Length on null
		/// throws.
		/// </summary>
		public bool bool_isToken()
		{
			return G50ServerModel.inst.Token.Length >= 1;
		}

		/// <summary>
		/// Subscribed to GameNet.onGameNetDisconnet in Start; it shows the disconnect alert.
		/// </summary>
		private void GameNetDisconnet()
		{
			Alert.inst.Disconnected();
		}
	}
}
