/*
 * Runs the client side of a game session as a Unity component reachable through the static inst.
 * Login goes through GameNet: Btn_EngineerLogin copies host, port and game type from PlatformData
 * and waits for the connection. SetToken then sends the token (1001), Do_C2S_LoadingPos sends
 * 1002, and C2S_getBARList asks for the table list. Outgoing commands are ArrayLists of positional
 * arguments passed to net.c2sCommand with a numeric ID, and incoming handlers cast fields out of a
 * Hashtable keyed from 1 and hand them to Control.inst. ServerModel.inst._States.SetTokenTime
 * serves as a shared stage counter that the login chain raises and the loading bar waits on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beebyte.Obfuscator;
using SimpleJson;
using STRIPPER;


namespace STRIPPER
{
public class Network : MonoBehaviour {
	/// <summary>
	/// GameNet.instance, cached in Start; the login and every outgoing command use it, so none of
	/// them can run before Start.
	/// </summary>
	private GameNet net;
	internal string token{get;private set;}
	public static Network inst;
	public bool isSetPackage;
	public bool isConnect;
	public bool isEncrypt = true;
	/// <summary>
	/// Built once in Awake and used by StandaloneConnect, ConnectToServer and the quit path, apart
	/// from the GameNet connection that the login uses.
	/// </summary>
	private IConnector conn;
	private IEncryptor encryptor;
	/// <summary>
	/// Chooses the login command in GetToken and the connector kind in Awake; Awake reads it only
	/// once, so changing it later does not swap the connector.
	/// </summary>
	public NetworkType _NetworkType = NetworkType.EngineerLogin;
	#region G47CommandTable
	/// <summary>
	/// Maps each command ID to the ordered field types of its payload; the trailing comments name
	/// each ID. Btn_EngineerLogin hands it to GameNet together with a fresh G47Encryptor, which is
	/// separate from the encryptor given to conn.
	/// </summary>
	private readonly Dictionary< int, ArrayList > G47CommandTable = new Dictionary< int, ArrayList >{
		{ 1000, new ArrayList(){ GenericDataParser.dataTypeSequence.StringType  } }, // C2S_EngineerLogin
		{ 1001, new ArrayList(){ GenericDataParser.dataTypeSequence.StringType  } }, // C2S_LoginFinish

		{ 1008, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType  } }, // C2S_SetPlayerInfo
		{ 1005, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } }, // C2S_SetPlayerItem
		{ 1009, new ArrayList(){ GenericDataParser.dataTypeSequence.StringType  } }, // C2S_SetTableList

		{ 1012, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } }, // S2C_setTableList
		{ 1013, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } }, // S2C_IntoTableRet
		{ 1014, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType } }, // S2C_ConfirmTable
		{ 1016, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType } }, // S2C_ExitTableRet

		{ 1018, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType } }, // C2S_RunBar
		{ 1029, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType } }, // S2C_RunBAR
		{ 1026, new ArrayList(){ GenericDataParser.dataTypeSequence.ArrayType, GenericDataParser.dataTypeSequence.ArrayType, GenericDataParser.dataTypeSequence.ArrayType, GenericDataParser.dataTypeSequence.IntArrayType, GenericDataParser.dataTypeSequence.DoubleType, GenericDataParser.dataTypeSequence.DoubleType, GenericDataParser.dataTypeSequence.IntType } }, // S2C_ShowBar
		{ 1023, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.DoubleType } }, // S2C_SomeoneGetLinkBonus
		{ 1030, new ArrayList(){ GenericDataParser.dataTypeSequence.DoubleType } }, // S2C_SubGame1RunBAR
		{ 1020, new ArrayList(){ GenericDataParser.dataTypeSequence.DoubleType } }, // S2C_SubGame2RunBAR
		{ 1021, new ArrayList(){ GenericDataParser.dataTypeSequence.DoubleType } }, // S2C_SubGame3RunBAR
		{ 1022, new ArrayList(){ GenericDataParser.dataTypeSequence.DoubleType } }, // S2C_GetReward
		{ 1027, new ArrayList(){ GenericDataParser.dataTypeSequence.ArrayType, GenericDataParser.dataTypeSequence.ArrayType, GenericDataParser.dataTypeSequence.ArrayType, GenericDataParser.dataTypeSequence.IntArrayType, GenericDataParser.dataTypeSequence.DoubleType, GenericDataParser.dataTypeSequence.DoubleType, GenericDataParser.dataTypeSequence.IntType } }, // S2C_SuperSpin
		{ 1031, new ArrayList(){ GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.DoubleType } }, // S2C_GetLinkBonus
	};
	#endregion
	public bool isNoNetwork() {
		return _NetworkType == NetworkType.NoNetwork;
	}

	public bool isEngineerLogin() {
		return _NetworkType == NetworkType.EngineerLogin;
	}

	public bool isWebSocket() {
		return _NetworkType == NetworkType.WebSocket;
	}

	public bool isStandalone() {
		return _NetworkType == NetworkType.Standalone;
	}

	public bool isAPK() {
		return _NetworkType == NetworkType.APK;
	}

	/// <summary>
	/// A token of exactly "0" counts as a failed login. It still passes bool_isToken because its
	/// length is 1, so GetToken checks both.
	/// </summary>
	public bool isWrongPass() {
		return ServerModel.inst.Token == "0";
	}

	/// <summary>
	/// Sets inst first so other components can reach this one. runInBackground keeps the player,
	/// and with it the polling below, running while the window has no focus. With isEncrypt off,
	/// encryptor stays null and conn is given null.
	/// </summary>
	private void Awake() {
		inst = this;
		Application.runInBackground = true;
		if(isEncrypt) {
			encryptor = new G47Encryptor();
		}
		if(isNoNetwork() == true) {
			conn = new MockConnector("10.10.50.59", 20001, 10);
		} else {
			conn = new GenericConnector("10.10.50.59", 20001, 10, 0);
		}
		conn.setEncryptor(encryptor);
	}

	/// <summary>
	/// Caches GameNet and subscribes to its disconnect event before starting the login, so a drop
	/// during login is reported.
	/// </summary>
	void Start () {
		net = GameNet.instance;
		net.onGameNetDisconnet += Info_Disconnected;
		DoEngineerLogin();
	}

	void Update () {

	}

	/// <summary>
	/// Removes the handler added in Start so the event no longer calls into this destroyed
	/// component.
	/// </summary>
	void OnDestroy () {
		GameNet.instance.onGameNetDisconnet -= Info_Disconnected;
	}

	/// <summary>
	/// Reads ip, port and token from the command line, connects through conn, then starts the token
	/// step.
	/// </summary>
	internal IEnumerator StandaloneConnect() {
		// Index 0 is the program path, so the three values sit at 1 to 3; with 3 or fewer entries
		// one of them is missing and the coroutine ends without connecting.
		string[] StandaloneParam = Environment.GetCommandLineArgs();
		if(StandaloneParam.Length <= 3) {
			Debug.Log("Environment Failed");
			yield break;
		}
		Debug.Log("Environment Succeed");
		ServerModel.inst.ip 	= StandaloneParam[1];
		ServerModel.inst.port  	= StandaloneParam[2];
		ServerModel.inst.Token 	= StandaloneParam[3];
		
		
		ConnectToServer(ServerModel.inst.ip, ServerModel.inst.port);
		// Polled once per frame with no timeout, so a connect that never succeeds leaves this
		// coroutine waiting for good.
		while(conn.isNotConnected == true) {
			yield return null;
		}
		// Coroutines here are started by name so that StopCoroutine with the same name can end an
		// earlier run first, which keeps a single SetToken running.
		StopCoroutine("SetToken");
		StartCoroutine("SetToken");
	}

	private IEnumerator OpenLoginBox() {
		while(Alert.inst == null) {
			yield return null;
		}
		Alert.inst.AlertEmbed("Panel_LoginBox", true);
	}

	private IEnumerator WebsocketLoginBox() {
		while(Alert.inst == null) {
			yield return null;
		}
		Alert.inst.AlertEmbed("Panel_LoginBox_Websocket", true);
	}

	private IEnumerator IDLogin() {
		while(Alert.inst == null) {
			yield return null;
		}
		Alert.inst.AlertEmbed("Panel_IDLogin", true);
	}
	/// <summary>
	/// Restarts Btn_EngineerLogin, so calling this twice leaves only one login coroutine running.
	/// </summary>
	public void DoEngineerLogin() {
		StopCoroutine("Btn_EngineerLogin");
		StartCoroutine("Btn_EngineerLogin");
	}

	/// <summary>
	/// Copies host, port and type from PlatformData into GameNet before connecting with the command
	/// table, waits each frame for isConnect, then takes the token from PlatformData and starts
	/// SetToken.
	/// </summary>
	public IEnumerator Btn_EngineerLogin() {
		net.m_gameHost	= PlatformData.instance.gameHost;
		net.m_gamePort	= PlatformData.instance.gamePort;
		net.m_gameType 	= PlatformData.instance.gameType;
		net.setGameConnet(G47CommandTable, new G47Encryptor());
		while(net.isConnect == false) {
			yield return null;
		}
		ServerModel.inst.Token = PlatformData.instance.gameToken;
		StopCoroutine("SetToken");
		StartCoroutine("SetToken");
	}

	/// <summary>
	/// Sends the login that matches _NetworkType; Standalone and NoNetwork send nothing here. It
	/// then waits for a token and either starts SetToken or reports the failure through Alert.
	/// </summary>
	private IEnumerator GetToken() {
		if(isEngineerLogin()) {
			DoLogin();
		} else if(isWebSocket()) {
			DoLogin();
		} else if(isAPK()) {
			DoIDLogin();
		}

		// Waits each frame until Token is non-empty, which S2C_EngineerLogin_Inner sets from the
		// server reply.
		while(bool_isToken()==false) {
			yield return null;
		}
		if(isWrongPass()==false) {
			StopCoroutine("SetToken");
			StartCoroutine("SetToken");
		} else {
			Debuger.Log("帳號密碼錯誤");
			Alert.inst.WrongNumber();
		}
	}

	[SkipRename]
	public void DoLogin() {
		// Sends only the ID as command 1000, whose table entry is a single string.
		ArrayList data = new ArrayList();
		data.Add(ServerModel.inst._IDLogin.ID);
		net.c2sCommand(1000, data);
	}

	//APK only
	[SkipRename]
	public void DoIDLogin () {
		// Sends the ID together with pipe.Md5Sum of the password as command 1016, so the plain
		// password is not placed in the payload.
		ArrayList data = new ArrayList();
		data.Add( ServerModel.inst._IDLogin.ID );
		data.Add( pipe.Md5Sum( ServerModel.inst._IDLogin.PW ) );
		net.c2sCommand(1016, data);
	}
	/// <summary>
	/// First step of the chain: sends the token as 1001, marks stage 1, waits two seconds and
	/// starts Do_C2S_LoadingPos.
	/// </summary>
	private IEnumerator SetToken() {
		ArrayList data = new ArrayList();
		data.Add(ServerModel.inst.Token);
		net.c2sCommand(1001, data);

		ServerModel.inst._States.SetTokenTime = 1;
		while(ServerModel.inst._States.SetTokenTime < 1) {
			yield return null;
		}

		yield return new WaitForSeconds(2);
		StopCoroutine("Do_C2S_LoadingPos");
		StartCoroutine("Do_C2S_LoadingPos");
	}

	/// <summary>
	/// Second step: sends 1002 with no arguments and marks stage 2, the stage CheckConnected
	/// requires before it will quit. It then requests the table list.
	/// </summary>
	private IEnumerator Do_C2S_LoadingPos() {
		net.c2sCommand(1002, new ArrayList());
		ServerModel.inst._States.SetTokenTime = 2;
		while(ServerModel.inst._States.SetTokenTime < 2) {
			yield return null;
		}
		C2S_getBARList();
	}

	/// <summary>
	/// Skipped when there is no token or the player is already at a table. NodeB is an integer
	/// division of the shown page by MachineMagnify: page 7 with MachineMagnify 3 sends 2, and
	/// MachineMagnify 0 throws DivideByZeroException.
	/// </summary>
	public void C2S_getBARList() {
		if(bool_isToken() == true && ServerModel.inst._TableList.isInTable == false) {
			int NodeA = 0,
				NodeB = ServerModel.inst._TableList.ShowPage / Model.inst.MachineMagnify,
				NodeC = ServerModel.inst._TableList.Code;

			ArrayList data = new ArrayList();
			data.Add(NodeA);
			data.Add(NodeB);
			data.Add(NodeC);
			net.c2sCommand(1009, data);
		}
	}

	/// <summary>
	/// Requests table GoTable with password PW as 1010. AutoTable sends the same command with -1
	/// and String.Empty in those two places.
	/// </summary>
	public void C2S_IntoBAR() {
		var NodeA = 0;
		var NodeB = ServerModel.inst._TableList.GoTable;
		var NodeC = ServerModel.inst._TableList.PW;

		ArrayList data = new ArrayList();
		data.Add(NodeA);
		data.Add(NodeB);
		data.Add(NodeC);
		net.c2sCommand(1010, data);
	}
	/// <summary>
	/// isIn sends 0 and KeepTable, otherwise 1 and GoTable. So (true) sends the same payload as
	/// intoKeepTable, and (false) the same as intoNewTable.
	/// </summary>
	public void C2S_ConfirmTable(bool isIn = true, bool isAutoPick = false) {
		var NodeA = (isIn)? 0 : 1;
		var NodeB = 0;
		var NodeC = ServerModel.inst._TableList.GoTable;
		var NodeD = ServerModel.inst._TableList.KeepTable;

		var TriData = (isIn)? NodeD : NodeC;
		ArrayList data = new ArrayList();
		data.Add(NodeA);
		data.Add(NodeB);
		data.Add(TriData);
		net.c2sCommand(1015, data);
	}

	public void intoKeepTable() {
		var GoKeepTableNo = ServerModel.inst._TableList.KeepTable;
		ArrayList data = new ArrayList();
		data.Add(0);
		data.Add(0);
		data.Add(GoKeepTableNo);
		net.c2sCommand(1015, data);
	}
	public void intoNewTable() {
		var GoNewTableNo = ServerModel.inst._TableList.GoTable;
		ArrayList data = new ArrayList();
		data.Add(1);
		data.Add(0);
		data.Add(GoNewTableNo);
		net.c2sCommand(1015, data);
	}

	[SkipRename]
	public void AutoTable() {
		var NodeA = 0;
		var NodeB = -1;
		var NodeC = String.Empty;
		ArrayList data = new ArrayList();
		data.Add(NodeA);
		data.Add(NodeB);
		data.Add(NodeC);
		net.c2sCommand(1010, data);
	}

	/// <summary>
	/// The payload is positional, in the order Keep, PW, KeepCount, SuperKeepCount, so reordering
	/// these lines changes what command 1011 carries.
	/// </summary>
	public void C2S_ExitTable() {
		var Keep 			= ServerModel.inst._TableList.Keep;
		var PW 				= ServerModel.inst._TableList.PW;
		var KeepCount 		= ServerModel.inst._TableList.KeepCount;
		var SuperKeepCount 	= ServerModel.inst._TableList.SuperKeepCount;

		ArrayList data = new ArrayList();
		data.Add(Keep);
		data.Add(PW);
		data.Add(KeepCount);
		data.Add(SuperKeepCount);
		net.c2sCommand(1011, data);
	}

	/// <summary>
	/// Copies TotalBet into LastTotalBet before the spin is sent, which keeps the bet the spin was
	/// made with. It then sends the line count and the per-line bet as 1012.
	/// </summary>
	public void C2S_RunBar() {
		int lines 	= Model.inst.MachineLine;
		int bet		= ServerModel.inst._machineBonus.LineBet;

		ServerModel.inst._machineBonus.LastTotalBet = ServerModel.inst._machineBonus.TotalBet;

		ArrayList data = new ArrayList();
		data.Add(lines);
		data.Add(bet);
		net.c2sCommand(1012, data);
	}

	public bool bool_isToken() {
		return ServerModel.inst.Token.Length >= 1;
	}

	// *************************************** Network **************************************
	public void ConnectToServer(string ip, string port) {
		if(isWebSocket() == true) {
			StartCoroutine("DoConnectToServer");
		} else {
			conn.Connect(ip, port);
			StartRecieve();
		}
	}

	/// <summary>
	/// Steps the connector's enumerator by hand and yields each value to Unity so that any wait
	/// objects it returns take effect. Receiving starts only after the enumerator finishes.
	/// </summary>
	private IEnumerator DoConnectToServer() {
		var it = conn.Connect(ServerModel.inst.ip, ServerModel.inst.port);
		while(it.MoveNext()) {
			yield return it.Current;
		}
		StartRecieve();
	}

	/// <summary>
	/// These methods are invoked by name, so renaming them stops the polling. Cancelling first
	/// keeps a second connect from doubling the repeats. RecievingPackage starts after 0.5 s and
	/// repeats every 0.1 s; SingleSend repeats every 5 s.
	/// </summary>
	private void StartRecieve() {
		CancelInvoke("RecievingPackage");
		CancelInvoke("SingleSend");
		InvokeRepeating("RecievingPackage", 0.5f, 0.1f);
		InvokeRepeating("SingleSend", 0.5f, 5f);
	}

	/// <summary>
	/// Quits only when the flag says not connected, a real network is in use and the chain has
	/// reached stage 2.
	/// </summary>
	private void CheckConnected() {
		if(isConnect == false && isNoNetwork() == false && ServerModel.inst._States.SetTokenTime >= 2) {
			DoCheckConnected();
		}
	}

	[SkipRename]
	public void DoCheckConnected() {
		conn.Quit();
	}

	/// <summary>
	/// Raised by GameNet's disconnect event and by StillAliveCheck; it shows the alert, then quits
	/// conn.
	/// </summary>
	internal void Info_Disconnected() {
		Alert.inst.Disconnected();
		DoCheckConnected();
	}

	private void SetPackage() {
		conn.Set_Package();
	}

	public void AccelAliveChecker() {
		ServerModel.inst._States.AliveCheck++;
	}

	public void AliveStart() {
		StartCoroutine("StillAliveCheck");
	}

	public void AliveStop() {
		StopCoroutine("StillAliveCheck");
	}

	/// <summary>
	/// Resets the counter after 10 s. If AliveStop does not end this coroutine within 30 s more (40
	/// s after AliveStart), the session is treated as lost, unless Global.inst.isDebug is true.
	/// </summary>
	private IEnumerator StillAliveCheck() {
		yield return new WaitForSeconds(10);
		ServerModel.inst._States.AliveCheck = 0;

		yield return new WaitForSeconds(30);
		if(Global.inst.isDebug == false) {
			Info_Disconnected();
		}
	}

	// *************************************** Receive **************************************
	public void S2C_EngineerLogin_Inner(Hashtable serverData) {
		// Stores the first field as the session token; a value of "0" makes isWrongPass true.
		ServerModel.inst.Token = (string)serverData[1];
	}

	public void S2C_SysMessage_Inner(Hashtable serverData) {
		var SysMsg = (string)serverData[1];
		Control.inst.S2C_SysMessage(SysMsg);
	}

	public void S2C_InitGame_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (string)serverData[2];
		var NodeC = (string)serverData[3];
		Control.inst.S2C_InitGame_Inner(NodeA, NodeB, NodeC);
	}

	public void S2C_StartUp_Inner(Hashtable serverData) {
		Debug.Log("S2C_StartUp_Inner  : " + serverData[1]);
		var MachineSetup = (string)serverData[1];
	}

	public void S2C_LinkPlayerInfo_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (int)serverData[2];
		var NodeC = (string)serverData[3];
		Control.inst.S2C_LinkPlayerInfo_Inner(NodeA, NodeB, NodeC);
	}

	public void S2C_PlayerInfo_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (string)serverData[2];
	}

	public void S2C_PlayerItem_Inner(Hashtable serverData) {
		var GoldInt = (int)serverData[1];
		var BonusInt = (string)serverData[2];
		Control.inst.S2C_PlayerItem_Inner(GoldInt, BonusInt);
	}

	/// <summary>
	/// The bonus number comes from the caller, not from the payload; only the amount at position 1
	/// is read.
	/// </summary>
	public void S2C_LinkBonus_Inner(int LinkBonusNo, Hashtable serverData) {
		var BonusMoney = (double)serverData[1];
		Control.inst.S2C_LinkBonus_Inner(LinkBonusNo, BonusMoney);
	}

	public void S2C_setTableList_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (string)serverData[2];
		
		Control.inst.S2C_setTableList_Inner(NodeA, NodeB);
	}

	public void S2C_IntoTableRet_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (int)serverData[2];
		var NodeC = (int)serverData[3];

		Control.inst.S2C_IntoTableRet_Inner(NodeA, NodeB, NodeC);
	}

	public void S2C_ConfirmTable(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (int)serverData[2];
		var NodeC = (int)serverData[3];
		var NodeD = (int)serverData[4];

		Control.inst.S2C_ConfirmTable(NodeA, NodeB, NodeC, NodeD);
	}

	public void S2C_ExitTableRet_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (int)serverData[2];
		var NodeC = (int)serverData[3];

		Control.inst.S2C_ExitTableRet_Inner(NodeA, NodeB, NodeC);
	}

	/// <summary>
	/// Positions 1 to 4 are int arrays, 5 and 6 are doubles, and 7 is an int; S2C_SuperSpin reads
	/// the same layout.
	/// </summary>
	public void S2C_RunBAR_Inner(Hashtable serverData) {
		var NodeA = (int[])serverData[1];
		var NodeB = (int[])serverData[2];
		var NodeC = (int[])serverData[3];
		var NodeD = (int[])serverData[4];
		var NodeE = (double)serverData[5];
		var NodeF = (double)serverData[6];
		var NodeG = (int)serverData[7];

		Control.inst.S2C_RunBAR_Inner(NodeA, NodeB, NodeC, NodeD, NodeE, NodeF, NodeG);
	}

	public void S2C_SomeoneGetLinkBonus_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (int)serverData[2];
		var NodeC = (string)serverData[3];
		var NodeD = (string)serverData[4];
		var NodeE = (int)serverData[5];
		var NodeF = (double)serverData[6];

		Control.inst.S2C_SomeoneGetLinkBonus_Inner(NodeA, NodeB, NodeC, NodeD, NodeE, NodeF);
	}

	public void S2C_SubGame1RunBAR_Inner(Hashtable serverData) {
		var NodeA = (double)serverData[1];
		var NodeB = (double)serverData[2];

		Control.inst.S2C_SubGame1RunBAR_Inner(NodeA, NodeB);
	}

	public void S2C_SubGame2RunBAR_Inner(Hashtable serverData) {
		var NodeA = (string)serverData[1];
		var NodeB = (double)serverData[2];
		var NodeC = (double)serverData[3];

		Control.inst.S2C_SubGame2RunBAR_Inner(NodeA, NodeB, NodeC);
	}

	public void S2C_SuperSpin(Hashtable serverData) {
		var NodeA = (int[])serverData[1];
		var NodeB = (int[])serverData[2];
		var NodeC = (int[])serverData[3];
		var NodeD = (int[])serverData[4];
		var NodeE = (double)serverData[5];
		var NodeF = (double)serverData[6];
		var NodeG = (int)serverData[7];

		Control.inst.S2C_SuperSpin(NodeA, NodeB, NodeC, NodeD, NodeE, NodeF, NodeG);
	}


	/// <summary>
	/// Only the double at position 2 reaches Control. Position 1 is still cast, so it must be an
	/// int.
	/// </summary>
	public void S2C_GetLinkBonus_Inner(Hashtable serverData) {
		var NodeA = (int)serverData[1];
		var NodeB = (double)serverData[2];

		Control.inst.S2C_GetLinkBonus_Inner(NodeB);
	}
	// *************************************** loading **************************************
	public bool loadingYet;
	public void LoadingPa() {
		StopCoroutine("Coroutine_LoadingPa");
		StartCoroutine("Coroutine_LoadingPa");
	}

	/// <summary>
	/// Loading progress in whole percent, 0 to 100; the bar is given _LoadingPa * 0.01.
	/// </summary>
	public int _LoadingPa;
	/// <summary>
	/// Fills the bar in four stages, each waiting for a condition first. Connected fills to 25, a
	/// token longer than one character to 55, player info to 75, and after one second plus stage 3
	/// it reaches 100.
	/// </summary>
	private IEnumerator Coroutine_LoadingPa() {

		loadingYet	= false;
		_LoadingPa 	= 0;

		while(net.isConnect == false) {
			yield return null;
		}
		for(int i = 0; i < 25; i ++) {
			_LoadingPa++;
			P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
			yield return new WaitForSeconds(0.01f);
		}

		while(ServerModel.inst.Token.Length <= 1) {
			yield return null;
		}
		// Each loop starts from the current value, so a stage fills only its own gap: from 25 this
		// one runs 30 steps to 55. Every step waits at least 0.01 s, in practice usually one
		// frame.
		for(int i = _LoadingPa; i < 55; i ++) {
			_LoadingPa++;
			P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
			yield return new WaitForSeconds(0.01f);
		}

		while(ServerModel.inst._playerInfo.GetPlayerInfo == false) {
			yield return null;
		}
		for(int i = _LoadingPa; i < 75; i ++) {
			_LoadingPa++;
			P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
			yield return new WaitForSeconds(0.01f);
		}

		yield return new WaitForSeconds(1);
		while(ServerModel.inst._States.SetTokenTime < 3) {
			yield return null;
		}
		for(int i = _LoadingPa; i < 100; i ++) {
			_LoadingPa++;
			P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
			yield return new WaitForSeconds(0.01f);
		}

		loadingYet = true;
	}
}

}
