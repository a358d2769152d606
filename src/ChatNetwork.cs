/*
 * Runs the chat connection. The constructor builds a connector and a table of reply layouts, and
 * Awake registers the singleton and gives that table to the connector. LoginChatServer swaps in a
 * fresh connector for the given server, connects, waits for the link and then sends the login
 * token. After connecting, invoked timers poll for received data every 0.1 s and ping every 30 s,
 * while Update flushes outgoing packages and refreshes isConnect each frame. The C2S_ methods put
 * their arguments in an ArrayList and pass it, with a command id, to the shared conn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Handle to send package to Chat network
/// </summary>
public class ChatNetwork :MonoBehaviour
{
	/// <summary>
	/// Last instance to run Awake; other scripts reach the chat client through it.
	/// </summary>
	public static ChatNetwork instance;

	internal string token {
		get;
		private	set;
	}
	public bool isSetPackage;
	public bool isConnect;
	public bool isEncrypt;
	public bool isDebuger;

	/// <summary>
	/// Replaced by LoginChatServer; all later sends, polls and Quit calls go to the newest
	/// connector.
	/// </summary>
	private IConnector conn;
	private IEncryptor encryptor;
	private int tokenTime;
	/// <summary>
	/// Maps each server reply id to the ordered field types of its body; built once in the
	/// constructor and given to every connector.
	/// </summary>
	private Dictionary<int, ArrayList> chatCommandTable;

	public ChatNetwork ()
	{

		isEncrypt = true;
		conn = new GenericConnector("10.10.50.59", 20001, 10, 0);//try connect to server
        // Keys 1000–1012 are the eS2c reply ids, e.g. 1004 (S2C_Whisper_Inner) carries three
        // strings and 1001 (S2C_LoginChatRet_Inner) one int.
        Dictionary<int, ArrayList> cct = new Dictionary<int, ArrayList>();
        cct.Add(1000, new ArrayList() { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1001, new ArrayList() { GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1002, new ArrayList() { GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1003, new ArrayList() { GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1004, new ArrayList() { GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType, GenericDataParser.dataTypeSequence.StringType });
        cct.Add(1005, new ArrayList() { GenericDataParser.dataTypeSequence.StringType });
        cct.Add(1006, new ArrayList() { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType });
        cct.Add(1007, new ArrayList() { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1008, new ArrayList() { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1009, new ArrayList() { GenericDataParser.dataTypeSequence.IntType });
        cct.Add(1010, new ArrayList() { GenericDataParser.dataTypeSequence.StringType });
        cct.Add(1011, new ArrayList() { GenericDataParser.dataTypeSequence.StringType });
        cct.Add(1012, new ArrayList() { GenericDataParser.dataTypeSequence.IntType, GenericDataParser.dataTypeSequence.StringType });
		chatCommandTable = cct;
	}

    ///入自己token  登入聊天室
    public void C2S_LoginChat(string Token)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(Token);
        conn.C2S_Command((int)ChatConnectorEnums.eC2S.C2S_LoginChat, package);
    }

    ///進入指定聊天室
    public void C2S_EnterChannel(int Channel)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(Channel);
    }

    ///離開目前聊天室
    public void C2S_LeaveChannel()
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
    }

    ///送出信息聊天內容給別人
    public void C2S_PostMessage(string Msg)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(Msg);
        conn.C2S_Command((int)ChatConnectorEnums.eC2S.C2S_PostMessage, package);
    }

    ///送出一段廣播訊息 廣播給聊天室中所有人(公共訊息)
    public void C2S_BroadCast(string Msg)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(Msg);
    }

    ///送出一段訊息 密技功能
    public void C2S_Whisper(string Listener, string Msg)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(Listener);
        package.Add(Msg);
        // The package holds the listener first, then the text.
        conn.C2S_Command((int)ChatConnectorEnums.eC2S.C2S_Whisper, package);
    }

    ///請求自己好友
    public void C2S_GetFriend()
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        conn.C2S_Command((int)ChatConnectorEnums.eC2S.C2S_GetFriend, package);
    }

    ///查詢指定道具的數量
    public void C2S_QueryItemCount(int ItemNo)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(ItemNo);

    }

    ///購买道具
    public void C2S_BuyItem(string GPID)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(GPID);
    }

    ///新增 or 刪除 好友
    public void C2S_ModifyFriend(int add, int good, string NickName)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add((char)add);
        package.Add((char)good);
        package.Add(NickName);
        conn.C2S_Command((int)ChatConnectorEnums.eC2S.C2S_ModifyFriend, package);
    }

    ///要求得到這個人的Account1=係正常Account2=迴紋針Account
    public void C2S_GetAccountType()
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
    }

    ///要求取回事件中的所有點數清單狀況
    public void C2S_GetEventList()
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
    }

    //要求取得點數的清單狀態
    public void C2S_GetValueNoList(int EventNo)
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        package.Add(EventNo);
    }
    ///Ping
    public void C2S_DEFPing()
    {   //構成一個傳送的資料封包
        ArrayList package = new ArrayList();
        // Sends id 2, the number of S2C_DEFPing_Inner, with an empty body; SingleSend calls this
        // every 30 seconds.
        conn.C2S_Command((int)ChatConnectorEnums.eS2c.S2C_DEFPing_Inner, package);
    }

	void Awake ()
	{
		instance = this;
		// Keeps the game loop, and so the polling timers, running while the app is out of focus.
		Application.runInBackground = true;
		// With isEncrypt on (the constructor sets it), an encryptor is created here; only
		// connectors built by LoginChatServer are given it.
		if (isEncrypt) {
			encryptor = new ChatEncryptor();//can encrypt
		}
		conn.setCommandPop(-1);
		conn.setCommandTables(chatCommandTable);

	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		SetPackage ();
		// Copies the connector's state every frame so other scripts can read it.
		isConnect = conn.isNotConnected ? false : true;
		CheckConnected ();
	}

	public void LoginChatServer(string Address, int Port, string Token){
		// A new connector for each login, set up with the same encryptor, pop setting and reply
		// table.
		conn.Quit ();
		conn = new GenericConnector(Address, Port, 10, -1);
		conn.setEncryptor (encryptor);
		conn.setCommandPop (-1);
		conn.setCommandTables(chatCommandTable);
		
		StartCoroutine(Btn_EngineerLogin(Address, Port, Token));		
	}

	public IEnumerator Btn_EngineerLogin(string Address,int Port, string Token)
	{
		ConnectToServer (Address, Port.ToString ());
		
		// Checks once per frame, so the login is never sent before the connector reports a link;
		// if the link never comes up, this waits forever and sends no login.
		while (conn.isNotConnected) 
		{
			yield return null;	
		}		
		C2S_LoginChat (Token);
	}
	

	/// <summary>
	/// 連結到server
	/// </summary>
	/// <param name="ip">位置server</param>
	/// <param name="port">開端口</param>
	public void ConnectToServer (string ip, string port)
	{
		conn.Connect (ip, port);	
		StartRecieve ();
	}
	
	/// <summary>
	///  server傳來的簽證 與開始收訊
	/// </summary>
	private void StartRecieve ()
	{
		CancelInvoke ("RecievingPackage");//避免重複執行
		CancelInvoke ("SingleSend");
		InvokeRepeating ("RecievingPackage", 0.5f, 0.1f);//100ms執行一次
		// First ping 0.5 s after connecting, then one every 30 s through SingleSend.
		InvokeRepeating ("SingleSend", 0.5f, 30f);
	}

	private void SingleSend ()
	{
		C2S_DEFPing ();
	}
	private void RecievingPackage ()
	{
		conn.Receive_GameData ();
	}

	/// <summary>
	/// 狀態訊號
	/// </summary>
	private void CheckConnected ()
	{
	}

	/// <summary>
	/// 手動 斷線
	/// </summary>
	public void DoCheckConnected()
	{
		conn.Quit ();
	}

	/// <summary>
	/// Called when the watchdog runs out; it closes the connector through DoCheckConnected.
	/// </summary>
	internal void Info_Disconnected ()
	{
		print ("斷線");
		DoCheckConnected ();
	}
	
	private void SetPackage ()
	{
		conn.Set_Package ();
	}

	public void AliveStart ()
	{	
		// Started by name, so each AliveStart adds another watchdog and AliveStop stops all of
		// them at once.
		StartCoroutine ("StillAliveCheck");
	}
	
	public void AliveStop (){
		StopCoroutine ("StillAliveCheck");
	}
	
	/// <summary>
	/// Watchdog: unless AliveStop runs within 45 seconds of AliveStart, the connection is closed.
	/// </summary>
	private IEnumerator StillAliveCheck ()
	{
		//45秒沒反映 則判定中斷
		yield return new WaitForSeconds (45f);
		Info_Disconnected ();
	}

}
