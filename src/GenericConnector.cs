/*
 * Holds one TCP connection to a server and turns its byte stream into calls on the client's UI and
 * data singletons. Connect starts an asynchronous connect whose callback marks the connector as
 * connected and makes the socket non-blocking. Receive_GameData then pulls whatever bytes are
 * waiting, decrypts them when an encryptor is set, and appends them to a shared byte list.
 * Set_Package hands that list to the data parser and looks up the parsed command number in
 * commandPop, which setCommandPop fills for the platform, the chat server or one game. C2S_Command
 * packs, optionally encrypts and sends outgoing commands, and gameType decides the cipher variant,
 * keep-alive timer and disconnect notice.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Timers;

using STRIPPER;
using G49;

/// <summary>
/// One instance serves one connection. Receive_GameData and C2S_Command read encryptor at each
/// call, so setEncryptor affects only bytes handled after it. Set_Package dispatches through
/// whatever commandPop holds at that moment, so packages that arrive before setCommandPop runs are
/// parsed and then dropped.
/// </summary>
internal class GenericConnector : IConnector
{

    #region 连接器初始化
    /// <summary>
    /// Stored from the constructor; Connect connects to its own arguments and does not read this
    /// field.
    /// </summary>
    private string ip;
    private string password;

    /// <summary>
    /// Null until setEncryptor is called; while null, both directions carry raw bytes.
    /// </summary>
    private IEncryptor encryptor;
    private IServerDataParser serverDataParser;
    private IDataPacker dataPacker;

    /// <summary>
    /// Besides picking the singleton that hears about drops and keep-alives, the value -1 selects
    /// the chat cipher pair in both Receive_GameData and C2S_Command. setCommandPop overwrites the
    /// constructor's value.
    /// </summary>
    private int gameType;
    private int port;
    private int timeout;

    /// <summary>
    /// Holds the socket and the receive buffer shared by the methods here; the socket stays null
    /// until Connect creates one.
    /// </summary>
    internal AsycRequest conn { get; private set; }

    /// <summary>
    /// Runs when the collector reclaims the connector, so a socket the owner never closed is still
    /// shut down.
    /// </summary>
    ~GenericConnector()
    {
        Quit();
    }

    /// <summary>
	/// 资料分析器初始化
	/// </summary>
	/// <param name=_ip></param>
	public GenericConnector( string _ip = "10.10.50.59",int _port = 20001, int _timeout = 10, int _gameType = 0)
	{
		// Created before anything else, so Quit can test conn.socket even when Connect never ran.
		conn = new AsycRequest();

        gameType = _gameType;
        port = _port;
		ip = _ip;
		// Only this line and ConnectCallback write the flag, so it stays true until a connect
		// attempt completes without an exception.
		isNotConnected = true;
		timeout = _timeout;
		serverDataParser = new GenericDataParser();
		// Packer that frames every outgoing command in C2S_Command.
		dataPacker = new GenericDataPacker( 19 );
	}

    public static Hashtable GF_data = new Hashtable(5);

    /// <summary>
    /// Forwards the table to the parser that Set_Package calls to decode incoming packages.
    /// </summary>
    public void setCommandTables(Dictionary<int, ArrayList> _mCommandTable)
    {
        serverDataParser.setCommandTable(_mCommandTable);
    }


    /// <summary>
    /// Returns null rather than an enumerator, so it does no per-frame work; the connection
    /// completes later in ConnectCallback. Both strings must parse: a malformed address or port
    /// throws inside the try, is written to the console, and leaves isNotConnected true. The socket
    /// is InterNetwork, so _ip must be an IPv4 address.
    /// </summary>
    public IEnumerator Connect(string _ip, string _port)
    {
        try
        {
            // Establish the remote endpoint for the socket. 
            IPAddress ipAddress = IPAddress.Parse(_ip);
            // int.Parse throws FormatException for text such as "20001a"; the catch below absorbs
            // it.
            IPEndPoint remoteEP = new IPEndPoint(ipAddress, int.Parse(_port));
            // Create a TCP/IP socket. 
            conn.socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Returns at once; ConnectCallback later receives the socket through AsyncState, not
            // through conn.
            IAsyncResult result = conn.socket.BeginConnect(remoteEP,
                new AsyncCallback(ConnectCallback), conn.socket);
        }
        catch (Exception e)
        {
            Console.WriteLine(e.ToString());
        }
        return null;
    }

    /// <summary>
    /// Runs when the attempt finishes, possibly on a worker thread rather than the caller's.
    /// EndConnect throws if the attempt failed, so the flag change and the switch to non-blocking
    /// are both skipped on failure.
    /// </summary>
    private void ConnectCallback(IAsyncResult aR)
    {
        try
        {
            Socket err = (Socket)aR.AsyncState;
            // Complete the connection.  
            err.EndConnect(aR);

            // The {0} is not a format slot here; the address is simply appended after it.
            Debuger.Log("Socket connected to {0}" + err.RemoteEndPoint.ToString());
            isNotConnected = false;

            Debuger.Log( " ConnectCallbackting!");
            // After this, Receive on a socket with no data throws a WouldBlock SocketException
            // instead of waiting. Receive_GameData catches that, so polling it every frame does
            // not stall the caller.
            conn.socket.Blocking = false;
        }
        catch (Exception e)
        {
            Debuger.Log("catch = " + e.ToString());
            Console.WriteLine(e.ToString());
        }
    }
    #endregion

    #region 接收解析
    /// <summary>
    /// 接收遊戲資料
    /// </summary>
	public void Receive_GameData()
	{
        // Reads at most one buffer's worth per call and only appends; parsing happens in
        // Set_Package. With no data waiting, the non-blocking Receive throws and the catch only
        // checks whether the link dropped.
        Socket client = conn.socket;
		try
		{
			
			// bytesRead bounds every branch below, so stale bytes left in the buffer from an
			// earlier, longer read are never appended. A read of 0 appends nothing.
			int bytesRead =  client.Receive(conn.recievingBuffer);   
			
			// The disconnect notice does not end the method, so any bytes read in this same call
			// are still appended below.
			if(!client.Connected)
			{
				Info_Disconnected();
			}
			// The cipher is chosen per call: raw when there is no encryptor, ChatDecrypt for
			// gameType -1, Decrypt otherwise. For example, a 12-byte read with no encryptor
			// appends exactly those 12 bytes.
			if(encryptor == null)
            {
				recieved_bytes_buffer.AddRange(new ArraySegment<byte>(conn.recievingBuffer, 0, bytesRead));
			}
			else if(gameType == -1)
            {
				recieved_bytes_buffer.AddRange(encryptor.ChatDecrypt(
                    conn.recievingBuffer, bytesRead));
			}
			else
            {
				recieved_bytes_buffer.AddRange(
                    encryptor.Decrypt(conn.recievingBuffer, bytesRead));
			}
			
		}
		catch (SocketException)
        {
			// A WouldBlock from an idle socket leaves Connected true and is ignored; only a socket
			// that reports itself disconnected raises the notice.
			if(!client.Connected)
			{
				Info_Disconnected();
			}
		}
	}

    /// <summary>
    /// 依連線種類通知斷線 (0 平台, -1 聊天, 其他為遊戲)
    /// </summary>
    void Info_Disconnected()
    {
        // Routing follows the current gameType, so after setCommandPop(47) a drop is reported to
        // GameNet rather than Network.
        if(this.gameType == 0)
        {
            Network.instance.Info_Disconnected();
        }
        else if(this.gameType == -1)
        {
            ChatNetwork.instance.Info_Disconnected();
        }
        else
        {
            GameNet.instance.Info_Disconnected();
        }
    }
    #endregion


    #region 發送及結束功能
    /// <summary>
    /// 發送資料
    /// </summary>
    /// <param name="client"></param>
    /// <param name="data"></param>
    private void Send(Socket client, String data)
    {
        // Convert the string data to byte data using ASCII encoding.  
        byteData = Encoding.ASCII.GetBytes(data);

        // Begin sending the data to the remote device.  
        conn.socket.BeginSend(byteData, 0, byteData.Length, 0,
            new AsyncCallback(SendCallback), conn.socket);
    }


    /// <summary>
    /// Completes a BeginSend started by Send. Any error, including a closed socket, is only logged,
    /// and no disconnect notice is raised from here.
    /// </summary>
    private void SendCallback(IAsyncResult ar)
    {
        try
        {
            // Retrieve the socket from the state object.  
            Socket client = (Socket)ar.AsyncState;

            // Complete sending the data to the remote device.  
            int bytesSent = client.EndSend(ar);
            Debuger.Log("Sent {0} bytes to server." + bytesSent);
        }
        catch (Exception e)
        {
            Debuger.Log(e.ToString());
        }
    }

    /// <summary>
    /// 关闭连接
    /// </summary>
    public void Quit()
	{
        // A connector whose Connect never created a socket has nothing to close.
        if (conn.socket == null)
            return;
        try { conn.socket.Shutdown(SocketShutdown.Both); }
        catch (SocketException) { }         // 連線已中斷 (被重置或未曾連上)
        catch (ObjectDisposedException) { } // 先前的 Quit 已關閉 (解構時會再呼叫一次)
        // Close runs even when Shutdown threw, so the socket handle is released either way.
        conn.socket.Close();
	}

    /// <summary>
    /// Callers poll this for the connect result; ConnectCallback may set it from a worker thread.
    /// </summary>
    public bool isNotConnected { get; private set; }
    #endregion

    #region 資料打包和解析


    /// <summary>
    /// Takes effect on the next receive and the next send; passing null returns both directions to
    /// raw bytes.
    /// </summary>
    public void setEncryptor(IEncryptor value)
    {
        this.encryptor = value;
    }

    /// <summary>
    /// 遊戲端送出指令給 Server
    /// </summary>
    /// <param name="cmmd_num"></param>
    /// <param name="parameters"></param>
    public void C2S_Command(int cmmd_num, ArrayList parameters)
    {
        // Packs, encrypts and sends one command on the calling thread. The packer runs before any
        // socket check, so an unpackable parameter list throws here regardless of connection
        // state.
        Debuger.Log (" 送出的  cmmd_num  :" + cmmd_num);
		// A null list becomes an empty one, so the packer always receives a list.
		byte[] outputData = dataPacker.PackingPackage(cmmd_num, parameters ?? new ArrayList());

        if (this.encryptor != null)
        {
			
			// Chat connections use the chat cipher here, matching ChatDecrypt in Receive_GameData;
			// every other connection uses Encrypt, matching Decrypt.
			if(gameType == -1)
            {
				outputData = encryptor.ChatEncrypt(outputData,outputData.Length);
            }else{
				outputData = encryptor.Encrypt(outputData,outputData.Length);
			}
		}
			
		try
		{
			int bytesSent = conn.socket.Send(outputData,0,outputData.Length,SocketFlags.None);
		}
		catch (SocketException)//發送失敗，同接收判定斷線
		{
			// As in Receive_GameData, a send failure counts as a drop only when the socket no
			// longer reports Connected.
			if(!conn.socket.Connected)
			{
				Info_Disconnected();
			}
		}
	
    }
    /// <summary>
    /// Maps the command number at key 0 of a parsed package to its handler. Every set*CommandPop
    /// method writes into this same dictionary, so switching tables overwrites the shared keys but
    /// keeps any key the new table does not define.
    /// </summary>
    public Dictionary<int, func> commandPop = new Dictionary<int, func>();
    #endregion

    public string realtimeStatesBuffer = string.Empty;
    string response = string.Empty;

    //傳送的資訊
    private int current_pakage_num = 0;
    /// <summary>
    /// Holds the last string encoded by Send while its BeginSend is in flight.
    /// </summary>
    private byte[] byteData = null;
    /// <summary>
    /// Decrypted bytes waiting to be parsed. Receive_GameData appends to it, and Set_Package passes
    /// the whole list to the parser.
    /// </summary>
    List<byte> recieved_bytes_buffer = new List<byte>();



    /// <summary>
    /// Dispatches at most one package per call, so several packages that arrived together need
    /// repeated calls. Handlers unbox fields with exact types. A field boxed as a different type
    /// throws InvalidCastException, a missing key unboxed to a value type throws
    /// NullReferenceException, and neither is caught here.
    /// </summary>
    public void Set_Package()
    {
        // Returns before the keep-alive timers are touched, so an idle connection lets them run
        // down.
        if (recieved_bytes_buffer.Count == 0)
            return;

        // Any buffered bytes restart the keep-alive timer for the connection type, even when they
        // do not yet form a full package.
        if (gameType == 0)
        {
            Network.instance.AliveStop();
            Network.instance.AliveStart();
        }
        else if (gameType == -1)
        {
            ChatNetwork.instance.AliveStop();
            ChatNetwork.instance.AliveStart();
        }
        else
        {
            GameNet.instance.AliveStop();
            GameNet.instance.AliveStart();
        }

        // In the returned table, key 0 is the command number and keys 1 upward are the command's
        // fields in order.
        Hashtable package = serverDataParser.S2C_Command(recieved_bytes_buffer);
        // Null means no package came out of the current bytes, and nothing is dispatched.
        if(package == null)
        {   
            return;
        }
        int cmd = (int)package[0];
        // A number with no registered handler is dropped without any message.
        if (commandPop.ContainsKey((int)package[0]))
        {
            commandPop[cmd].Invoke(package);
        }
    }
    //遊戲類型
    public Dictionary<int, s2cCommandSet> commandSet = new Dictionary<int, s2cCommandSet>();
    /// <summary>
    /// Rebuilds the six-entry commandSet map on every call, then runs the entry for gametype. The
    /// keys are 0 (platform), 40, 47, 49, 50 and -1 (chat). Any other value throws
    /// KeyNotFoundException before gameType changes. For example, setCommandPop(49) installs the SP
    /// handlers and sets gameType to 49, so later drops and keep-alives go to GameNet and
    /// Encrypt/Decrypt are used.
    /// </summary>
    public void setCommandPop(int gametype)
    {
        commandSet[0] = (s2cCommandSet)setCommandDict;
        commandSet[40] = (s2cCommandSet)setSHCommandPop;
        commandSet[47] = (s2cCommandSet)setG47CommandPop;
        commandSet[49] = (s2cCommandSet)setSPCommandPop;
        commandSet[50] = (s2cCommandSet)setG50CommandPop;

        commandSet[-1] = (s2cCommandSet)setChatCommandPop;

       
        commandSet[gametype]();


        // Assigned after the table is installed, so from here on it overrides the constructor's
        // value for routing and cipher choice.
        this.gameType = gametype;
    }


    #region
    /// <summary>
    /// Platform table. It writes every key from 1000 to 1029, so after a game table has been
    /// installed only G50's 1030 and G47's 1031 handlers survive alongside these.
    /// </summary>
    public void setCommandDict()
    {  
        commandPop[1000] = new func(S2C_com);
        commandPop[1001] = new func(S2C_Retlogin);
        commandPop[1002] = new func(S2C_RetOpenGame);
        commandPop[1003] = new func(S2C_RetJoinGame);
        commandPop[1004] = new func(S2C_RetCancelGame);
        commandPop[1005] = new func(S2C_GameBegin);
        commandPop[1006] = new func(S2C_GameEnd);
        commandPop[1007] = new func(S2C_SomeoneTalking);
        commandPop[1008] = new func(S2C_OpenGameGroup);
        commandPop[1009] = new func(S2C_OpenLobby);
        commandPop[1010] = new func(S2C_RenewGameList);
        commandPop[1011] = new func(S2C_UserList);
        commandPop[1012] = new func(S2C_PlayerInfo);
        commandPop[1013] = new func(S2C_PlayerData);
        commandPop[1014] = new func(S2C_PlayerModel);
        commandPop[1015] = new func(S2C_SetADText);
        commandPop[1016] = new func(S2C_SystemMessage);
        commandPop[1017] = new func(S2C_SendMessage);
        commandPop[1018] = new func(S2C_Ping);
        commandPop[1019] = new func(S2C_FriendList);
        commandPop[1020] = new func(S2C_CancelGame);
        commandPop[1021] = new func(S2C_GPointRemitConfirm);
        commandPop[1022] = new func(S2C_GM_PlayerTalk);
        commandPop[1023] = new func(S2C_OpenGGBar);
        commandPop[1024] = new func(S2C_RunGGBar);
        commandPop[1025] = new func(S2C_UpdatePlayerInfo);
        commandPop[1026] = new func(S2C_AUTHORITY);
        commandPop[1027] = new func(S2C_Remit2U);
        commandPop[1028] = new func(S2C_YouHaveMessage);
        commandPop[1029] = new func(S2C_GetMessage);
        commandPop[1037] = new func(S2C_Synchronize);
        commandPop[1051] = new func(S2C_PlayerItem);
        commandPop[1057] = new func(S2C_OpenEditForm1);
        commandPop[1064] = new func(S2C_ChatServerInfo_Inner);
        commandPop[1063] = new func(S2C_RetEventValue);
        commandPop[1065] = new func(S2C_RetVIPExpLog);
    }

    /// <summary>
    /// Key 1 is a sub-code chosen by the switch and key 2 its payload, passed on as text; unknown
    /// codes do nothing. Codes 205 and 360 both ask the platform for fresh data.
    /// </summary>
    private void S2C_com(Hashtable serverData)
    {
        Debug.Log("S2C_com  : " +serverData[0] +"  "+ serverData[1] +"  "+serverData[2]);
       
        int id = (int)serverData[1];
       
        switch (id)
        {
            case 205:
                Network.instance.C2S_GetData();
                break;
            case 328:
                P_GameCtrl.instance.openCatView(serverData[2].ToString());
                break;
            case 325:
                P_GameCtrl.instance.prayResult(serverData[2].ToString());
                break;
            case 360:
                Network.instance.C2S_GetData();
                break;
            // A payload that is not an integer throws FormatException. When the flag is 1, event
            // 200001 is sent with a sub-event made from the local four-digit year and the
            // two-digit month, so month 3 gives a string ending in 03.
            case 1:
                PlatformData.instance.isCheckDailySingin = int.Parse(serverData[2].ToString());
                if (PlatformData.instance.isCheckDailySingin == 1)
                {
                    string subeventId = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00");
                    Network.instance.C2S_TriggerEvent(200001,99, subeventId); 
                }
                break;
            case 2:
                Debug.Log("簽到簿回傳 2");
                PlatformData.instance.setDailySiginData(serverData[2].ToString());
                break;
            case 3:
                P_GameCtrl.instance.setGiftUIData(serverData[2].ToString());
                break;
            case 203:
                P_GameCtrl.instance.closeEnterNumberView();
                break;
            case 21000:
                P_GameCtrl.instance.setPlayerUICash(serverData[2].ToString());
                break;
            case 21001:
                Debug.Log("儲值成功回傳    : " + serverData[2].ToString());
                break;
            case 10009:
                P_GameCtrl.instance.getTainCodeServerReport(serverData[2].ToString());
                break;
            case 10010:
                P_GameCtrl.instance.setSelfTainCode(serverData[2].ToString());
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Key 1 is the result code. 0, 1 and 2 all count as success and load the Lobby scene, and -1
    /// and -2 get fixed messages. Any other code is shown as a number, so -5 displays 登入失敗 :-5. Key
    /// 2 is unboxed, so it must be an int even though nothing reads it.
    /// </summary>
    private void S2C_Retlogin(Hashtable serverData)
    {
        Debug.Log("S2C_Retlogin  : " + serverData[1] + "  " + serverData[2]);

        int type = (int)serverData[1];
        int num = (int)serverData[2];

        if(type == 0  || type == 1  || type == 2)
        {
            P_GameCtrl.instance.loginSucceed();
            P_GameCtrl.instance.ChangeScene("Lobby");
        }
        else if (type == -1)
        {
            P_GameCtrl.instance.setMessageBox(  "登入失敗 : 帳號密碼有誤。" , false,false);
        }
        else if (type == -2)
        {
            P_GameCtrl.instance.setMessageBox("登入失敗 : 帳號重複登入。", false, false);
        }
        else
        {
            P_GameCtrl.instance.setMessageBox("登入失敗 :"+ type , false, false);
        }
    }

    private void S2C_RetOpenGame(Hashtable serverData)
    {

    }
    private void S2C_RetJoinGame(Hashtable serverData)
    {

    }
    private void S2C_RetCancelGame(Hashtable serverData)
    {

    }

    /// <summary>
    /// All five fields are unboxed before any state changes, so a malformed package leaves
    /// PlatformData untouched. The host in key 2 is read, but gameHost is taken from
    /// ServerModel.inst.ip; port, type and token come from the package.
    /// </summary>
    private void S2C_GameBegin(Hashtable serverData)
    {
        int type =  (int)serverData[1];
        string host =  serverData[2].ToString();
        string port =  serverData[3].ToString();
        string token =  serverData[4].ToString();
        int v5 =  (int)serverData[5];

        PlatformData.instance.gameHost = ServerModel.inst.ip;
        PlatformData.instance.gamePort = port;
        PlatformData.instance.gameType = type;
        PlatformData.instance.gameToken = token;

        // The scene name comes from PlatformData.gameScene, which this handler does not set.
        P_GameCtrl.instance.loadLevel(PlatformData.instance.gameScene);

        P_GameCtrl.instance.state = P_GameCtrl.PlatformState.inGame;
    }
    private void S2C_GameEnd(Hashtable serverData)
    {

    }
    private void S2C_SomeoneTalking(Hashtable serverData)
    {

    }
    private void S2C_OpenGameGroup(Hashtable serverData)
    {

    }
    private void S2C_OpenLobby(Hashtable serverData)
    {

    }
    private void S2C_RenewGameList(Hashtable serverData)
    {

    }
    /// <summary>
    /// Keys 1–4 must be boxed ints and key 5 a string, in the order setFriendList takes them.
    /// </summary>
    private void S2C_UserList(Hashtable serverData)
    {
        Debug.Log("S2C_UserList   :"+ serverData[1]+"     "+ serverData[2] + "     "+ serverData[3] + "     "+ serverData[4]);
        Debug.Log(serverData[5]);
        P_GameCtrl.instance.setFriendList((int)serverData[1], (int)serverData[2], (int)serverData[3], (int)serverData[4], ((string)serverData[5]));
    }

    private void S2C_PlayerInfo(Hashtable serverData)
    {
        Debug.Log("1012  : " + serverData[1]);
        // A null key 1 passes the cast as null; only a non-string value throws.
        string s  =(string)  serverData[1];

        PlatformData.instance.updateData(s);
    }
    private void S2C_PlayerData(Hashtable serverData)
    {

    }
    private void S2C_PlayerModel(Hashtable serverData)
    {

    }
    private void S2C_SetADText(Hashtable serverData)
    {

    }
    /// <summary>
    /// Only key 2 is used; key 1 is ignored.
    /// </summary>
    private void S2C_SystemMessage(Hashtable serverData)
    {
        P_GameCtrl.instance.setMailMessage(
            (string)serverData[2]
            );
    }
    private void S2C_SendMessage(Hashtable serverData)
    {
        P_GameCtrl.instance.sendMessage(
            (string)serverData[1] , (string)serverData[2], (string)serverData[3]
            );
    }
    private void S2C_Ping(Hashtable serverData)
    {

    }
    /// <summary>
    /// The stored list is updated before the UI is notified, so the callback already sees the new
    /// list.
    /// </summary>
    private void S2C_FriendList(Hashtable serverData)
    {
        PlatformData.instance.updateFriendList(
            (string)serverData[1],
            (string)serverData[2]
            );
        P_GameCtrl.instance.onSucceedAddOrDeletePlayer();
    }
    private void S2C_CancelGame(Hashtable serverData)
    {

    }
    private void S2C_GPointRemitConfirm(Hashtable serverData)
    {

    }
    private void S2C_GM_PlayerTalk(Hashtable serverData)
    {

    }
    private void S2C_OpenGGBar(Hashtable serverData)
    {

    }
    private void S2C_RunGGBar(Hashtable serverData)
    {

    }
    /// <summary>
    /// An empty string sets isPlayerInfo to false but is still passed to updateData: "" gives false
    /// and "x" gives true.
    /// </summary>
    private void S2C_UpdatePlayerInfo(Hashtable serverData)
    {
        string s = (string)serverData[1];

        PlatformData.instance.isPlayerInfo = s.Length >= 1;

        PlatformData.instance.updateData(s);
    }
    private void S2C_AUTHORITY(Hashtable serverData)
    {

    }

    /// <summary>
    /// The body joins keys 1, 5, 3 and 4 with #. With a, b, c, d and e at keys 1–5, it is
    /// "a#e#c#d", the sender is b and the title is c. Keys 1, 4 and 5 are concatenated without
    /// casts, so they may hold any type.
    /// </summary>
    private void S2C_Remit2U(Hashtable serverData)
    {
        string _message = serverData[1] +"#"+ serverData[5] +"#"+ serverData[3] + "#" + serverData[4];
        PlatformData.instance.setMessageToMail(
            (string)serverData[2],//from
            (string)serverData[3],//title
            _message,//Data
            (int)3);//type


    }
    private void S2C_YouHaveMessage(Hashtable serverData)
    {
        // Overwrites the count with key 2 rather than adding to it.
        PlatformData.instance.MAIL_COUNT= (int)serverData[2];
    }
    private void S2C_GetMessage(Hashtable serverData)
    {
        P_GameCtrl.instance.setMailMessage(
            (string)serverData[3]
            );
    }
    private void S2C_Synchronize(Hashtable serverData)
    {
        // Key 2 is skipped; key 1 must be an int and key 3 a string.
        P_GameCtrl.instance.UpdateJackPoint((int)serverData[1] , (string)serverData[3]);
    }
    private void S2C_PlayerItem(Hashtable serverData)
    {
        Debuger.Log("S2C_PlayerItem :" + serverData[1]);

        // The test works on ToString(), so an empty-string payload changes nothing, while a null
        // key 1 throws before the test.
        if (!serverData[1].ToString().Equals(string.Empty))
        {
            PlatformData.instance.setPlayerItem(serverData[1].ToString());
        }
    }

    private void S2C_OpenEditForm1(Hashtable serverData)
    {

        Debuger.Log("S2C_OpenEditForm1 :" + serverData[1]);

        P_GameCtrl.instance.openEditorView((int)serverData[1]);
    }
    private void S2C_RetEventValue(Hashtable serverData)
    {

        Debuger.Log("S2C_RetEventValue :" + serverData[1] +"  "+serverData[2]+"   "+serverData[3]);

        int _type = (int)serverData[1];

        // Only event type 200004 is acted on, passing keys 2 and 3; other types are logged and
        // ignored.
        switch (_type)
        {
            case 200004:
                P_GameCtrl.instance.updataVIPGift((int)serverData[2],(int)serverData[3]);
                break;
        }

    }


    private void S2C_ChatServerInfo_Inner(Hashtable serverData)
    {
        // Key 1 is passed on as one string, and key 2 must be a boxed int.
        string Host_Post_Port = (string)serverData[1];
        int Token = (int)serverData[2];
        string name = (string)serverData[3];

        P_GameCtrl.instance.S2C_ChatServerInfo(Host_Post_Port , Token , name);
    }

    private void S2C_RetVIPExpLog(Hashtable serverData)
    {
        Debuger.Log("S2C_RetVIPExpLog :" + serverData[1] + "   " + serverData[2]);
        // Key 1 must be an int and key 2 a string.
        P_GameCtrl.instance.updataVIPLog( (int)serverData[1], (string)serverData[2]);
    }
    #endregion



    #region H50 SH 的function

    /// <summary>
    /// Table for game 40. Each handler unboxes typed fields and calls Control.inst; the three
    /// sub-game handlers also set isInbonusGame. Every key is at or below 1029.
    /// </summary>
    public void setSHCommandPop()
    {
        commandPop[1000] = new func(SH_S2C_EngineerLogin_Inner);
        commandPop[1001] = new func(SH_S2C_SysMessage_Inner);
        commandPop[1005] = new func(SH_S2C_PlayerItem_Inner);
        commandPop[1008] = new func(SH_S2C_InitGame_Inner);
        commandPop[1009] = new func(SH_S2C_StartUp_Inner);
        commandPop[1012] = new func(SH_S2C_LinkPlayerInfo_Inner);

        commandPop[1013] = new func(SH_S2C_PlayerInfo_Inner);

        commandPop[1014] = new func(SH_S2C_setTableList_Inner);
        commandPop[1016] = new func(SH_S2C_IntoTableRet_Inner);
        commandPop[1018] = new func(SH_S2C_ExitTableRet_Inner);
        commandPop[1020] = new func(SH_S2C_LinkBonus_Inner);
        commandPop[1021] = new func(SH_S2C_SomeoneGetLinkBonus_Inner);
        commandPop[1024] = new func(SH_S2C_RunBAR_Inner);
        commandPop[1025] = new func(SH_S2C_SubGame1RunBAR_Inner);
        commandPop[1026] = new func(SH_S2C_SubGame2RunBAR_Inner);
        commandPop[1027] = new func(SH_S2C_SubGame3RunBAR_Inner);
        commandPop[1029] = new func(SH_S2C_ConfirmTable);

    }

    private void SH_S2C_EngineerLogin_Inner(Hashtable serverData)
    {

        SHServerModel.inst.Token = (string)serverData[1];
    }

    private void SH_S2C_SysMessage_Inner(Hashtable serverData)
    {

        string str = (string)serverData[1];

        Control.inst.S2C_SysMessage(str);

    }
    private void SH_S2C_InitGame_Inner(Hashtable serverData)
    {
        int id = (int)serverData[1];
        string balance = (string)serverData[2];
        string tableCount = (string)serverData[3];

        Control.inst.S2C_InitGame_Inner(id, balance, tableCount);
    }

    private void SH_S2C_StartUp_Inner(Hashtable serverData)
    {
        // Unboxes key 1 and forwards nothing, so the only possible effect is an
        // InvalidCastException if key 1 is not a string. The same holds for the 1013 handler
        // below.
        string st = (string)serverData[1];

    }

    private void SH_S2C_LinkPlayerInfo_Inner(Hashtable serverData)
    {
        int point = (int)serverData[1];
        int betTotal = (int)serverData[2];
        string PlayerName = (string)serverData[3];
        Control.inst.S2C_LinkPlayerInfo_Inner(point, betTotal, PlayerName);
    }

    private void SH_S2C_PlayerInfo_Inner(Hashtable serverData)
    {
        int point = (int)serverData[1];
        string PlayerName = (string)serverData[2];
    }


    private void SH_S2C_PlayerItem_Inner(Hashtable serverData)
    {
        int linkInterval = (int)serverData[1];
        string tmp = (string)serverData[2];

        Control.inst.S2C_PlayerItem_Inner(linkInterval, tmp);
    }

    private void SH_S2C_LinkBonus_Inner(Hashtable serverData)
    {
        // Key 1 must be a boxed double; an int there throws InvalidCastException.
        double stable1Bonus = (double)serverData[1];
        Control.inst.S2C_LinkBonus_Inner(stable1Bonus);
    }

    private void SH_S2C_setTableList_Inner(Hashtable serverData)
    {
        int scoreLevel = (int)serverData[1];
        string tableList = (string)serverData[2];

        Control.inst.S2C_setTableList_Inner(scoreLevel, tableList);
    }

    private void SH_S2C_IntoTableRet_Inner(Hashtable serverData)
    {
        int tableNo = (int)serverData[1];
        int praise = (int)serverData[2];
        int pay = (int)serverData[3];

        Control.inst.S2C_IntoTableRet_Inner(tableNo, praise, pay);
    }

    private void SH_S2C_ConfirmTable(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
        int v3 = (int)serverData[3];
        int v4 = (int)serverData[4];
        Control.inst.S2C_ConfirmTable(v1, v2, v3, v4);
    }


    private void SH_S2C_ExitTableRet_Inner(Hashtable serverData)
    {
        int cardID = (int)serverData[1];
        int praise = (int)serverData[2];
        int pay = (int)serverData[3];

        Control.inst.S2C_ExitTableRet_Inner(cardID, praise, pay);

    }

    private void SH_S2C_RunBAR_Inner(Hashtable serverData)
    {
        // Keys 1–4 are int arrays and keys 5–6 doubles, followed by an int, forwarded in the same
        // order.
        int[] v1 = (int[])serverData[1];
        int[] v2 = (int[])serverData[2];
        int[] v3 = (int[])serverData[3];
        int[] v4 = (int[])serverData[4];
        double v5 = (double)serverData[5];
        double v6 = (double)serverData[6];
        int v7 = (int)serverData[7];

        Control.inst.S2C_RunBAR_Inner(v1, v2, v3, v4, v5, v6, v7);
    }


    private void SH_S2C_SomeoneGetLinkBonus_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
        string v3 = (string)serverData[3];
        string v4 = (string)serverData[4];
        int v5 = (int)serverData[5];
        double v6 = (double)serverData[6];

        Control.inst.S2C_SomeoneGetLinkBonus_Inner(v1, v2, v3, v4, v5, v6);

    }


    private void SH_S2C_SubGame1RunBAR_Inner(Hashtable serverData)
    {
        double score = (double)serverData[1];
        double totalbet = (double)serverData[2];

        Control.inst.S2C_SubGame1RunBAR_Inner(score, totalbet);

        // The flag is set only after Control returns, so an exception in that call leaves it
        // unchanged. The same order holds in the two handlers below.
        PlatformData.instance.isInbonusGame = true;
    }
    private void SH_S2C_SubGame2RunBAR_Inner(Hashtable serverData)
    {
        string v1 = (string)serverData[1];
        double v2 = (double)serverData[2];
        double v3 = (double)serverData[3];

        Control.inst.S2C_SubGame2RunBAR_Inner(v1, v2, v3);

        PlatformData.instance.isInbonusGame = true;
    }


    private void SH_S2C_SubGame3RunBAR_Inner(Hashtable serverData)
    {
        int[] v1 = (int[])serverData[1];
        int[] v2 = (int[])serverData[2];
        int[] v3 = (int[])serverData[3];
        int[] v4 = (int[])serverData[4];
        double v5 = (double)serverData[5];
        double v6 = (double)serverData[6];
        int v7 = (int)serverData[7];

        Control.inst.S3C_SubGame3RunBAR_Inner(v1, v2, v3, v4, v5, v6, v7);

        PlatformData.instance.isInbonusGame = true;
    }

    #endregion



    #region 47 funtion
    /// <summary>
    /// Table for game 47. Unlike the other game tables, its handlers pass the whole package to
    /// STRIPPER.Network.inst, which unpacks the fields. Commands 1020, 1021 and 1022 share one
    /// method and pass indices 0, 1 and 2.
    /// </summary>
    public void setG47CommandPop()
    {
        commandPop[1000] = new func(G47_S2C_EngineerLogin_Inner);
        commandPop[1001] = new func(G47_S2C_SysMessage_Inner);
        commandPop[1005] = new func(G47_S2C_PlayerItem_Inner);
        commandPop[1008] = new func(G47_S2C_InitGame_Inner);
        commandPop[1009] = new func(G47_S2C_StartUp_Inner);
        commandPop[1012] = new func(G47_S2C_LinkPlayerInfo_Inner);
        commandPop[1013] = new func(G47_S2C_PlayerInfo_Inner);
        commandPop[1014] = new func(G47_S2C_setTableList_Inner);
        commandPop[1016] = new func(G47_S2C_IntoTableRet_Inner);
        commandPop[1018] = new func(G47_S2C_ExitTableRet_Inner);
        commandPop[1020] = new func(G47_S2C_LinkBonus1_Inner);
        commandPop[1021] = new func(G47_S2C_LinkBonus2_Inner);
        commandPop[1022] = new func(G47_S2C_LinkBonus3_Inner);
        commandPop[1023] = new func(G47_S2C_SomeoneGetLinkBonus_Inner);
        commandPop[1026] = new func(G47_S2C_RunBAR_Inner);
        commandPop[1027] = new func(G47_S2C_SuperSpin);
        commandPop[1029] = new func(G47_S2C_ConfirmTable);
        commandPop[1031] = new func(G47_S2C_GetLinkBonus_Inner);
    }



    public void G47_S2C_EngineerLogin_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_EngineerLogin_Inner(serverData);
    }

    private void G47_S2C_SysMessage_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_SysMessage_Inner(serverData);
    }

    private void G47_S2C_InitGame_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_InitGame_Inner(serverData);
    }

    private void G47_S2C_StartUp_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_StartUp_Inner(serverData);
    }
    private void G47_S2C_LinkPlayerInfo_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_LinkPlayerInfo_Inner(serverData);
    }

    private void G47_S2C_PlayerInfo_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_PlayerInfo_Inner(serverData);

    }

    private void G47_S2C_PlayerItem_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_PlayerItem_Inner(serverData);
    }


    private void G47_S2C_LinkBonus1_Inner(Hashtable serverData)
    {
        // Index 0 for command 1020; the 1021 and 1022 handlers pass 1 and 2.
        STRIPPER.Network.inst.S2C_LinkBonus_Inner(0, serverData);
    }

    private void G47_S2C_LinkBonus2_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_LinkBonus_Inner(1, serverData);
    }

    private void G47_S2C_LinkBonus3_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_LinkBonus_Inner(2, serverData);
    }


    private void G47_S2C_setTableList_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_setTableList_Inner(serverData);
    }

    private void G47_S2C_IntoTableRet_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_IntoTableRet_Inner(serverData);
    }
    private void G47_S2C_ConfirmTable(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_ConfirmTable(serverData);
    }

    private void G47_S2C_ExitTableRet_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_ExitTableRet_Inner(serverData);
    }

    private void G47_S2C_RunBAR_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_RunBAR_Inner(serverData);
    }


    private void G47_S2C_SomeoneGetLinkBonus_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_SomeoneGetLinkBonus_Inner(serverData);
    }

    private void G47_S2C_SubGame1RunBAR_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_SubGame1RunBAR_Inner(serverData);
    }

    private void G47_S2C_SubGame2RunBAR_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_SubGame2RunBAR_Inner(serverData);
    }


    private void G47_S2C_SuperSpin(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_SuperSpin(serverData);
        // The only game 47 handler that flags a bonus game, and it does so after STRIPPER has
        // handled the package.
        PlatformData.instance.isInbonusGame = true;

    }
    private void G47_S2C_GetLinkBonus_Inner(Hashtable serverData)
    {
        STRIPPER.Network.inst.S2C_GetLinkBonus_Inner(serverData);
    }

    #endregion



    #region
    /// <summary>
    /// Chat table, used with gameType -1 and keys 1000–1012. Handlers 1002 to 1005 reach playerUI,
    /// and 1000 does so only for result 0. The rest unbox their fields and stop.
    /// </summary>
    public void setChatCommandPop()
    {
        commandPop[1000] = new func(S2C_COMMAND_Inner);
        commandPop[1001] = new func(S2C_LoginChatRet_Inner);
        commandPop[1002] = new func(S2C_PostMessage_Inner);
        commandPop[1003] = new func(S2C_BroadCast_Inner);
        commandPop[1004] = new func(S2C_Whisper_Inner);
        commandPop[1005] = new func(S2C_GetFriendRet_Inner);
        commandPop[1006] = new func(S2C_SystemMessage_Inner);
        commandPop[1007] = new func(S2C_QueryItemCountRet_Inner);
        commandPop[1008] = new func(S2C_UpdatePointInfo_Inner);
        commandPop[1009] = new func(S2C_RetAccountType_Inner);
        commandPop[1010] = new func(S2C_RetEventList_Inner);
        commandPop[1011] = new func(S2C_RetValueNoList_Inner);
        commandPop[1012] = new func(S2C_UpdateEventValue_Inner);
    }


    public void S2C_COMMAND_Inner(Hashtable serverData)
    {
        // Key 2 is unboxed too, so both keys must be ints before the result check runs.
        int ret = (int)serverData[1];
     
        int cliID = (int)serverData[2];
        if (ret == 0)  //自己斷線
        {
            P_GameCtrl.instance.playerUI.playerOffLien();
        }
     
    }

    public void S2C_LoginChatRet_Inner(Hashtable serverData)
    {
        int ret = (int)serverData[1];  
    }


    public void S2C_PostMessage_Inner(Hashtable serverData)
    {
        // Same layout as the broadcast handler: name, text, then an int level.
        string userName = (string)serverData[1];
        string msg = (string)serverData[2];
        int vip = (int)serverData[3];
        Debuger.Log ("v1: "+ serverData[1]);
        Debuger.Log("v2: " + serverData[2]);
        Debuger.Log("v3: " + serverData[3]);

        P_GameCtrl.instance.playerUI.showChatMsg(userName,msg,vip);

    }

    public void S2C_BroadCast_Inner(Hashtable serverData)
    {
        string userName = (string)serverData[1];
        string msg = (string)serverData[2];
        int vip = (int)serverData[3];
        P_GameCtrl.instance.playerUI.showChatMsg(userName, msg, vip);
    }

    public void S2C_Whisper_Inner(Hashtable serverData)
    {
       string toMe = (string)serverData[1];
       string fromI = (string)serverData[2];
       string msg = (string)serverData[3];

        // Keys 1 and 2 are forwarded in their package order, followed by false.
        P_GameCtrl.instance.playerUI.S2C_Whisper(toMe, fromI, msg , false);
    }


    public void S2C_GetFriendRet_Inner(Hashtable serverData)
    {
        string friendName = (string)serverData[1];
       P_GameCtrl.instance.playerUI.showFriendList(friendName);
    }


    public void S2C_SystemMessage_Inner(Hashtable serverData)
    {
        // Unboxes the fields without forwarding them, as the handlers down to 1012 also do.
        int type = (int)serverData[1];
        string msg = (string)serverData[2];
    }

    public void S2C_QueryItemCountRet_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
    }

    public void S2C_UpdatePointInfo_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
    }

    public void S2C_RetAccountType_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
    }

    public void S2C_RetEventList_Inner(Hashtable serverData)
    {
        string v1 = (string)serverData[1];
    }

    public void S2C_RetValueNoList_Inner(Hashtable serverData)
    {
        string v1 = (string)serverData[1];
    }

    public void S2C_UpdateEventValue_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        string v2 = (string)serverData[2];
    }
    #endregion



    #region SP50
    /// <summary>
    /// Table for game 49. It has the same keys as the game 40 table, but its handlers call
    /// G49.Control.inst and its three sub-game layouts differ.
    /// </summary>
    public void setSPCommandPop()
    {
        commandPop[1000] = new func(SP_S2C_EngineerLogin_Inner);
        commandPop[1001] = new func(SP_S2C_SysMessage_Inner);
        commandPop[1005] = new func(SP_S2C_PlayerItem_Inner);
        commandPop[1008] = new func(SP_S2C_InitGame_Inner);
        commandPop[1009] = new func(SP_S2C_StartUp_Inner);
        commandPop[1012] = new func(SP_S2C_LinkPlayerInfo_Inner);

        commandPop[1013] = new func(SP_S2C_PlayerInfo_Inner);

        commandPop[1014] = new func(SP_S2C_setTableList_Inner);
        commandPop[1016] = new func(SP_S2C_IntoTableRet_Inner);
        commandPop[1018] = new func(SP_S2C_ExitTableRet_Inner);
        commandPop[1020] = new func(SP_S2C_LinkBonus_Inner);
        commandPop[1021] = new func(SP_S2C_SomeoneGetLinkBonus_Inner);
        commandPop[1024] = new func(SP_S2C_RunBAR_Inner);
        commandPop[1025] = new func(SP_S2C_SubGame1RunBAR_Inner);
        commandPop[1026] = new func(SP_S2C_SubGame2RunBAR_Inner);
        commandPop[1027] = new func(SP_S2C_SubGame3RunBAR_Inner);
        commandPop[1029] = new func(SP_S2C_ConfirmTable);
    }


    //登入後回應
    private void SP_S2C_EngineerLogin_Inner(Hashtable serverData)
    {
        SPServerModel.inst.Token = (string)serverData[1];
    }
    //系統訊息
    private void SP_S2C_SysMessage_Inner(Hashtable serverData)
    {
        string str = (string)serverData[1];
        
        G49.Control.inst.S2C_SysMessage(str);

    }
    //遊戲初始化
    private void SP_S2C_InitGame_Inner(Hashtable serverData)
    {
        int id = (int)serverData[1];
        string balance = (string)serverData[2];
        string tableCount = (string)serverData[3];

        G49.Control.inst.S2C_InitGame_Inner(id, balance, tableCount);
    }

    private void SP_S2C_StartUp_Inner(Hashtable serverData)
    {
        string st = (string)serverData[1];

    }

    private void SP_S2C_LinkPlayerInfo_Inner(Hashtable serverData)
    {
        int point = (int)serverData[1];
        int betTotal = (int)serverData[2];
        string PlayerName = (string)serverData[3];

        G49.Control.inst.S2C_LinkPlayerInfo_Inner(point, betTotal, PlayerName);
    }

    private void SP_S2C_PlayerInfo_Inner(Hashtable serverData)
    {
        int point = (int)serverData[1];
        string PlayerName = (string)serverData[2];

        // Passes 0 first and the point second, the position the 1012 handler fills with betTotal,
        // so point 500 for name n becomes (0, 500, n).
        G49.Control.inst.S2C_LinkPlayerInfo_Inner(0, point, PlayerName);
    }


    private void SP_S2C_PlayerItem_Inner(Hashtable serverData)
    {
        int linkInterval = (int)serverData[1];
        string tmp = (string)serverData[2];

        G49.Control.inst.S2C_PlayerItem_Inner(linkInterval, tmp);
    }

    private void SP_S2C_LinkBonus_Inner(Hashtable serverData)
    {
        double stable1Bonus = (double)serverData[1];
        G49.Control.inst.S2C_LinkBonus_Inner(stable1Bonus);
    }

    private void SP_S2C_setTableList_Inner(Hashtable serverData)
    {
        int scoreLevel = (int)serverData[1];
        string tableList = (string)serverData[2];

        G49.Control.inst.S2C_setTableList_Inner(scoreLevel, tableList);
    }

    private void SP_S2C_IntoTableRet_Inner(Hashtable serverData)
    {
        int tableNo = (int)serverData[1];
        int praise = (int)serverData[2];
        int pay = (int)serverData[3];

        G49.Control.inst.S2C_IntoTableRet_Inner(tableNo, praise, pay);
    }

    private void SP_S2C_ConfirmTable(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
        int v3 = (int)serverData[3];
        int v4 = (int)serverData[4];
        G49.Control.inst.S2C_ConfirmTable(v1, v2, v3, v4);
        // After Control handles the values, keys 2 and 4 are also kept on the table list, so (1,
        // 7, 0, 3) stores GoTable 7 and KeepTable 3.
        SPServerModel.inst._TableList.GoTable = v2;
        SPServerModel.inst._TableList.KeepTable = v4;
    }

    //離開桌子回應
    private void SP_S2C_ExitTableRet_Inner(Hashtable serverData)
    {
        int cardID = (int)serverData[1];
        int praise = (int)serverData[2];
        int pay = (int)serverData[3];

        G49.Control.inst.S2C_ExitTableRet_Inner(cardID, praise, pay);

    }

    //一般遊戲開獎結果
    private void SP_S2C_RunBAR_Inner(Hashtable serverData)
    {
        int[] v1 = (int[])serverData[1];
        int[] v2 = (int[])serverData[2];
        int[] v3 = (int[])serverData[3];
        int[] v4 = (int[])serverData[4];
        double v5 = (double)serverData[5];
        double v6 = (double)serverData[6];
        int v7 = (int)serverData[7];

        G49.Control.inst.S2C_RunBAR_Inner(v1, v2, v3, v4, v5, v6, v7);
    }

    //有人中連線獎通知
    private void SP_S2C_SomeoneGetLinkBonus_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
        string v3 = (string)serverData[3];
        string v4 = (string)serverData[4];
        int v5 = (int)serverData[5];
        double v6 = (double)serverData[6];

        G49.Control.inst.S2C_SomeoneGetLinkBonus_Inner(v1, v2, v3, v4, v5, v6);

    }

    //轉輪超進獎遊戲
    private void SP_S2C_SubGame1RunBAR_Inner(Hashtable serverData)
    {
        double score = (double)serverData[1];
        double totalbet = (double)serverData[2];

        G49.Control.inst.S2C_SubGame1RunBAR_Inner(score, totalbet);

        PlatformData.instance.isInbonusGame = true;
    }

    //神豬救地球
    private void SP_S2C_SubGame2RunBAR_Inner(Hashtable serverData)
    {
        // Six fields rather than RunBAR's seven: four int arrays and two doubles.
        int[] v1 = (int[])serverData[1];
        int[] v2 = (int[])serverData[2];
        int[] v3 = (int[])serverData[3];
        int[] v4 = (int[])serverData[4];
        double v5 = (double)serverData[5];
        double v6 = (double)serverData[6];

        G49.Control.inst.S2C_SubGame2RunBAR_Inner(v1, v2, v3, v4, v5, v6);

        PlatformData.instance.isInbonusGame = true;
    }

    //火火龍
    private void SP_S2C_SubGame3RunBAR_Inner(Hashtable serverData)
    {
        // Only three fields: one int array and two doubles.
        int[] v1 = (int[])serverData[1];
        double v2 = (double)serverData[2];
        double v3 = (double)serverData[3];

        G49.Control.inst.S2C_SubGame3RunBAR_Inner(v1, v2, v3);

        PlatformData.instance.isInbonusGame = true;
    }
    #endregion



    #region G50
    /// <summary>
    /// Table for game 50. Registration order does not matter in the dictionary, so 1023 listed late
    /// is fine. Keys 1023, 1026 and 1028 map to empty handlers, so those packages are parsed and
    /// discarded.
    /// </summary>
    public void setG50CommandPop()
    {
        commandPop[1000] = new func(G50_S2C_EngineerLogin_Inner);
        commandPop[1001] = new func(G50_S2C_SysMessage_Inner);
        commandPop[1005] = new func(G50_S2C_PlayerItem_Inner);
        commandPop[1008] = new func(G50_S2C_InitGame_Inner);
        commandPop[1009] = new func(G50_S2C_StartUp_Inner);
        commandPop[1012] = new func(G50_S2C_LinkPlayerInfo_Inner);
        commandPop[1013] = new func(G50_S2C_PlayerInfo_Inner);
        commandPop[1014] = new func(G50_S2C_setTableList_Inner);
        commandPop[1016] = new func(G50_S2C_IntoTableRet_Inner);
        commandPop[1018] = new func(G50_S2C_ExitTableRet_Inner);
        commandPop[1020] = new func(G50_S2C_LinkBonus_Inner);
        commandPop[1021] = new func(G50_S2C_SomeoneGetLinkBonus_Inner);
        commandPop[1024] = new func(G50_S2C_RunBAR_Inner);
        commandPop[1025] = new func(G50_S2C_SubGameRunBAR_Inner);
        commandPop[1026] = new func(G50_S2C_AwardMessage_Inner);
        commandPop[1027] = new func(G50_S2C_ConfirmTable);
        commandPop[1028] = new func(G50_S2C_TodayBet_Inner);
        commandPop[1023] = new func(G50_S2C_LEDMessage_Inner);
        commandPop[1029] = new func(G50_S2C_LastBonusHistory_Inner);
        commandPop[1030] = new func(G50_S2C_SetWebCheck);
    }

    //登入後回應
    private void G50_S2C_EngineerLogin_Inner(Hashtable serverData)
    {
        G50.G50ServerModel.inst.Token = (string)serverData[1];
    }

    //系統訊息
    private void G50_S2C_SysMessage_Inner(Hashtable serverData)
    {
        string str = (string)serverData[1];

        G50.Control.inst.S2C_SysMessage(str);
    }

    //遊戲初始化
    private void G50_S2C_InitGame_Inner(Hashtable serverData)
    {
        int id = (int)serverData[1];
        string balance = (string)serverData[2];
        string tableCount = (string)serverData[3];

        G50.Control.inst.S2C_InitGame_Inner(id, balance, tableCount);
    }

    private void G50_S2C_StartUp_Inner(Hashtable serverData)
    {
        string st = (string)serverData[1];
    }

    private void G50_S2C_LinkPlayerInfo_Inner(Hashtable serverData)
    {
        int point = (int)serverData[1];
        int betTotal = (int)serverData[2];
        string PlayerName = (string)serverData[3];

        G50.Control.inst.S2C_LinkPlayerInfo_Inner(point, betTotal, PlayerName);
    }

    private void G50_S2C_PlayerInfo_Inner(Hashtable serverData)
    {
        int point = (int)serverData[1];
        string PlayerName = (string)serverData[2];

        // Same placement as the game 49 handler: the point goes into the second argument after a
        // 0.
        G50.Control.inst.S2C_LinkPlayerInfo_Inner(0, point, PlayerName);
    }

    private void G50_S2C_PlayerItem_Inner(Hashtable serverData)
    {
        int linkInterval = (int)serverData[1];
        string tmp = (string)serverData[2];

        G50.Control.inst.S2C_PlayerItem_Inner(linkInterval, tmp);
    }

    private void G50_S2C_LinkBonus_Inner(Hashtable serverData)
    {
        double stable1Bonus = (double)serverData[1];
        G50.Control.inst.S2C_LinkBonus_Inner(stable1Bonus);
    }

    private void G50_S2C_setTableList_Inner(Hashtable serverData)
    {
        int scoreLevel = (int)serverData[1];
        string tableList = (string)serverData[2];

        G50.Control.inst.S2C_setTableList_Inner(scoreLevel, tableList);
    }

    private void G50_S2C_IntoTableRet_Inner(Hashtable serverData)
    {
        int tableNo = (int)serverData[1];
        int praise = (int)serverData[2];
        int pay = (int)serverData[3];

        G50.Control.inst.S2C_IntoTableRet_Inner(tableNo, praise, pay);
    }

    private void G50_S2C_ConfirmTable(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
        int v3 = (int)serverData[3];
        int v4 = (int)serverData[4];
        G50.Control.inst.S2C_ConfirmTable(v1, v2, v3, v4);
        // As in the game 49 table, keys 2 and 4 are also kept as GoTable and KeepTable.
        G50.G50ServerModel.inst._TableList.GoTable = v2;
        G50.G50ServerModel.inst._TableList.KeepTable = v4;
    }

    //離開桌子回應
    private void G50_S2C_ExitTableRet_Inner(Hashtable serverData)
    {
        int cardID = (int)serverData[1];
        int praise = (int)serverData[2];
        int pay = (int)serverData[3];

        G50.Control.inst.S2C_ExitTableRet_Inner(cardID, praise, pay);
    }

    //有人中連線獎通知
    private void G50_S2C_SomeoneGetLinkBonus_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int v2 = (int)serverData[2];
        string v3 = (string)serverData[3];
        string v4 = (string)serverData[4];
        int v5 = (int)serverData[5];
        double v6 = (double)serverData[6];

        G50.Control.inst.S2C_SomeoneGetLinkBonus_Inner(v1, v2, v3, v4, v5, v6);
    }

    //一般遊戲開獎結果
    private void G50_S2C_RunBAR_Inner(Hashtable serverData)
    {
        // The game 50 layout differs from the other games: two doubles, two ints and two strings.
        double v1 = (double)serverData[1];
        double v2 = (double)serverData[2];
        int v3 = (int)serverData[3];
        int v4 = (int)serverData[4];
        string v5 = (string)serverData[5];
        string v6 = (string)serverData[6];

        G50.Control.inst.S2C_RunBAR_Inner(v1, v2, v3, v4, v5, v6);
    }

    private void G50_S2C_SubGameRunBAR_Inner(Hashtable serverData)
    {
        double v1 = (double)serverData[1];
        double v2 = (double)serverData[2];
        int v3 = (int)serverData[3];
        string v4 = (string)serverData[4];
        string v5 = (string)serverData[5];

        G50.Control.inst.S2C_SubGameRunBAR_Inner(v1, v2, v3, v4, v5);
    }

    private void G50_S2C_LastBonusHistory_Inner(Hashtable serverData)
    {
        int v1 = (int)serverData[1];
        int[] v2 = (int[])serverData[2];

        // History is forwarded only while the current scene is MainGame; otherwise it is dropped,
        // not queued.
        if (G50.G50FakeSceneMgr.instance.sceneName == "MainGame")
        {
            G50.Control.inst.G50_S2C_LastBonusHistory_Inner(v1, v2);
        }
    }

    private void G50_S2C_SetWebCheck(Hashtable serverData)
    {
        string urlToken = (string)serverData[1];
        // The token is stored before MainGameUrl runs, so anything that call reads from
        // G50ServerModel already sees the new value.
        G50.G50ServerModel.inst.UrlToken = urlToken;
        G50.Control.inst.MainGameUrl("race");
    }

    /// <summary>
    /// Empty body for 1023: the package is consumed and nothing changes.
    /// </summary>
    private void G50_S2C_LEDMessage_Inner(Hashtable serverData)
    {

    }

    /// <summary>
    /// Empty body for 1026, with the same effect.
    /// </summary>
    private void G50_S2C_AwardMessage_Inner(Hashtable serverData)
    {

    }

    /// <summary>
    /// Empty body for 1028, with the same effect.
    /// </summary>
    private void G50_S2C_TodayBet_Inner(Hashtable serverData)
    {

    }
    #endregion

}
