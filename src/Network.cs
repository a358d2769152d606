/*
 * Connects to the game server, logs the player in, polls for incoming packets, sends keep-alives,
 * and turns server requests into numbered commands sent through one shared connector. Awake sets
 * up the connector and the static instance. Update runs every frame to process packages, copy the
 * connection state into isConnect, and check for a lost connection. connectNetwork starts
 * LobbyLogin, which connects if needed, waits for the connection, then sends the login.
 * ConnectToServer starts timers that receive packets every 0.1 s and send a keep-alive every 30 s.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Net.NetworkInformation;
using UnityEngine;


public class Network : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it is null until this component has woken; the last instance to wake
    /// replaces any earlier one.
    /// </summary>
    public static Network instance;
    public bool isSetPackage = false;
  
    public bool isConnect = false;
    public bool isDebuger = false;
    /// <summary>
    /// Created when the component is constructed, so Awake can configure it before the first Update
    /// reads its state.
    /// </summary>
    private IConnector conn = new GenericConnector("10.10.50.59", 20001, 10,0);
    

    private IEncryptor encryptor;
    internal string token { get; private set; }
    public bool isEncrypt=true;
    /// <summary>
    /// CheckConnected reports a lost connection only once this reaches 2; it starts at 0.
    /// </summary>
    private int tokenTime = 0;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        Debuger.EnableLog = this.isDebuger;

        // Keeps Update and the repeating invokes running while the app is unfocused, so polling
        // and keep-alives continue.
        Application.runInBackground = true;

		if(isEncrypt)
		{
			encryptor = new PlatformEncryptorr ();
		}



        // encryptor stays null when isEncrypt is false, and that null is passed on here.
        conn.setEncryptor(encryptor);
        conn.setCommandPop(0);
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Pending packages are processed before the connection state is read, so this frame's
        // isConnect reflects any work just done.
        SetPackage();

        // isConnect is refreshed every frame; LobbyLogin reads it to decide whether to call
        // ConnectToServer.
        if (conn.isNotConnected == true)
        {
            isConnect = false;
        }
        else
        {
            isConnect = true;
        }
        CheckConnected();
    }

    public void connectNetwork()
    {
        if (ServerModel.inst.isNetwork)
        {
            StartCoroutine("LobbyLogin");
        }
        else
        {
            Debug.Log("未連線");
        }
    }

    



    IEnumerator LobbyLogin()
    {
        if (!isConnect)
        {
            ConnectToServer(ServerModel.inst.ip, ServerModel.inst.port);
        }

        // Yields one frame per pass, and the login below is sent only after the connector stops
        // reporting not connected.
        while (conn.isNotConnected == true)
        {
            yield return null;
        }

        // A zero-second wait still defers the login to a later frame.
        yield return new WaitForSeconds(0f);
        DoLobyLogin();
    }

    void DoLobyLogin()
    {
        ArrayList _comms = new ArrayList();
        string _macaddress = GetMacAddress();

        // Fields are sent by position: uid, password, generated address, an empty string, then the
        // link-type text.
        _comms.Add(ServerModel.inst.uid);
        _comms.Add(ServerModel.inst.pw);
        _comms.Add(_macaddress);
        _comms.Add(string.Empty);
        _comms.Add("LinkType=1");


        // The account flag picks which login command carries the same five values.
        if (ServerModel.inst.isGoldenAccount)
        {
            conn.C2S_Command(1001, _comms);
        }
        else
        {
            conn.C2S_Command(1054, _comms);
        }
    }

    string GetMacAddress()
    {
        var FirstNum = "FF:FF:FF:FF:";
        // Random.Range(0f, 1f) * 230 + 20 lies in 20..250, which truncates to an int that always
        // formats as exactly two hex digits. For example, 0.5 gives 135, which formats as "87".
        // The result looks like "FF:FF:FF:FF:87:3C" and differs on each call.
        float LastNum_1 = (float)UnityEngine.Random.Range(0f, 1f) * 230f + 20f;
        string _Num_1 = string.Format("{0:X}", (int)LastNum_1);

        float LastNum_2 = (float)UnityEngine.Random.Range(0f, 1f) * 230f + 20f;
        string _Num_2 = string.Format("{0:X}", (int)LastNum_2);

        string result = FirstNum + _Num_1 + ":" + _Num_2;
        return result;
    }

    ///---------------------------------------------

    public void ConnectToServer(string ip, string port)
    {
        conn.Connect(ip, port);
        // Polling starts right after Connect is called, without waiting for the connection to
        // finish; LobbyLogin does its own waiting.
        StartRecieve();
    }




    void StartRecieve()
    {
        // Cancelling first keeps a second connect from running two receive loops at once.
        CancelInvoke("RecievingPackage");
        CancelInvoke("SingleSend");
        InvokeRepeating("RecievingPackage", 0.5f, 0.1f);//每0.1秒接收封包
        InvokeRepeating("SingleSend", 0.5f, 30);
    }

    void SingleSend()
    {
        conn.C2S_Command(5, new ArrayList());
    }

    void RecievingPackage()
    {
        conn.Receive_GameData();
    }

    void CheckConnected()
    {
        // Fires only when the link is down, the server model expects a network, and tokenTime has
        // reached its threshold; it is checked every frame.
        if (isConnect == false && ServerModel.inst.isNetwork == true && tokenTime >= 2)
        {
            DoCheckConnected();
        }
    }

    public void DoCheckConnected()
    {
        P_GameCtrl.instance.setMessageBox("網路斷線，請重新啟動遊戲。", true, false);
        // The player is shown the disconnect message box before the connector is shut down.
        conn.Quit();
    }

    internal void Info_Disconnected()
    {
        print("斷線");
        DoCheckConnected();
    }

    void SetPackage()
    {
        conn.Set_Package();
    }

    public void AliveStart()
    {
        StartCoroutine("StillAliveCheck");
    }

    public void AliveStop()
    {
        StopCoroutine("StillAliveCheck");
    }
    
    IEnumerator StillAliveCheck()
    {
        // If AliveStop does not stop this coroutine within 45 seconds, the connection is treated
        // as lost. Callers restart it by name, since it was started by its string name.
        yield return new WaitForSeconds(45);
        Info_Disconnected();
    }



    //==============================================================

    public void C2S_IntoLobby(int LobbyNo, int AreaNo)
    {
        // Values for every request below are sent in list order, so changing the order changes the
        // command's meaning.
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(LobbyNo);
        _ReqValues.Add(AreaNo);
        conn.C2S_Command(1007, _ReqValues);
    }

    public void C2S_CancelGame()
    {
        conn.C2S_Command(1009, null);
    }

    public void C2S_GetMessage()
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(0);
        conn.C2S_Command(1030, _ReqValues); //請求讀取留言訊息
    }

    /// <summary>
    /// 請求取得好友名單
    /// </summary>
    /// <param name="_channel"></param>
    /// <param name="_page"></param>
    public void C2S_GetUserList(int _channel, int _page)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(_channel);
        _ReqValues.Add(_page);
        _ReqValues.Add(0);            //0=名單 ，1=熱門用戶，2=特別關注
        conn.C2S_Command(1008, _ReqValues);
    }

    /// <summary>
    /// 搜尋功能
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_value"></param>
    public void C2S_Search(char _type, string _value)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(_type);
        _ReqValues.Add(_value);
        conn.C2S_Command(1017, _ReqValues);
    }

    /// <summary>
    /// 變更好友數據
    /// </summary>
    /// <param name="_add"></param>
    /// <param name="_good"></param>
    /// <param name="_value"></param>
    public void C2S_ModifyFriend(char _add, char _good, string _value)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(_add);
        _ReqValues.Add(_good);
        _ReqValues.Add(_value);
        conn.C2S_Command(1016, _ReqValues);
    }

    /// <summary>
    /// 請求用戶/ 管理者 /GM/ 發送
    /// </summary>
    /// <param name="_TID"></param>
    /// <param name="_message"></param>
    public void C2S_SendMessage(string _TID, string _message)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(_TID);
        _ReqValues.Add(_message);
        conn.C2S_Command(1014, _ReqValues);
    }

    /// <summary>
    /// 請求交易確認
    /// </summary>
    /// <param name="_NO"></param>
    /// <param name="_Ret"></param>
    public void C2S_RemitRet(int _NO, int _Ret)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(_NO);
        _ReqValues.Add(_Ret);
        conn.C2S_Command(1029, _ReqValues);
    }

    /// <summary>
    /// 請求 JackPot 獎池
    /// </summary>
    public void C2S_GetJackPoint()
    {
        ArrayList _ReqValues = new ArrayList();
        // Command 1000 is shared by several requests: the first value is a sub-code and the second
        // is a string argument, empty when none is needed.
        _ReqValues.Add(10033);
        _ReqValues.Add(string.Empty);
        conn.C2S_Command(1000, _ReqValues);

    }

    /// <summary>
    /// 請求取得公告
    /// </summary>
    public void C2S_GetData()
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(-1);
        conn.C2S_Command(1010, _ReqValues);
    }

    /// <summary>
    /// 請求點選活動效果
    /// </summary>
    public void C2S_TriggerEvent(int _No, int _Comm, string _Option)
    {
        ArrayList _ReqValues = new ArrayList();

        _ReqValues.Add(_No);
        _ReqValues.Add(_Comm);
        _ReqValues.Add(_Option);
        conn.C2S_Command(1035, _ReqValues);
    }

    public void C2S_GetEventValue(int EventNO, int ValueNO)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(EventNO);
        _ReqValues.Add(ValueNO);
        conn.C2S_Command(1059, _ReqValues);
    }

    public void C2S_GetVIPExpLog()
    {
        ArrayList _ReqValues = new ArrayList();
        // Sent with an empty list, not null as in C2S_CancelGame.
        conn.C2S_Command(1060, _ReqValues);
    }

    public void C2S_GGCardAddValue(string _txt)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(_txt);
        conn.C2S_Command(1022, _ReqValues);
    }

    /// <summary>
    /// 取得可以購買的項目 price name
    /// </summary>
    public void C2S_GetCashItem()
    {
        ArrayList _comms = new ArrayList();
        // The argument here is the string "1", not an int, unlike the list-style requests above.
        _comms.Add(21000);
        _comms.Add("1");
        conn.C2S_Command(1000, _comms);
    }

    public void C2S_GetCashToServer(string _data)
    {
        ArrayList _comms = new ArrayList();
        _comms.Add(21001);
        _comms.Add(_data);
        conn.C2S_Command(1000, _comms);
    }


    /// <summary>
    /// 取得推薦碼
    /// </summary>
    public void C2S_GetSelfTainCode()
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(10010);
        _ReqValues.Add(string.Empty);
        conn.C2S_Command(1000, _ReqValues);
    }

    /// <summary>
    /// 輸入推薦碼
    /// </summary>
    /// <param name="_Txt"></param>
    public void C2S_SetTainCode(string _Txt)
    {
        ArrayList _ReqValues = new ArrayList();
        _ReqValues.Add(10009);
        _ReqValues.Add(_Txt);
        conn.C2S_Command(1000, _ReqValues);
    }

    /// <summary>
    /// 請求主帳號編輯基本資料
    /// </summary>
    public void C2S_OpenEditForm()
    {
        ArrayList _comms = new ArrayList();
        // The explicit cast makes the boxed value an int in the ArrayList.
        _comms.Add((int)1);
        conn.C2S_Command(1050, _comms);
    }

    /// <summary>
    /// 請求儲存主帳號基本資料
    /// </summary>
    /// <param name="_nickname"></param>
    /// <param name="_password"></param>
    public void C2S_SaveForm1(string _nickname, string _password)
    {
        ArrayList _comms = new ArrayList();
        _comms.Add(_nickname);
        _comms.Add(_password);
        conn.C2S_Command(1051, _comms);
    }
}
