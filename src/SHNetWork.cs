/*
 * Drives the client's login, lobby and table traffic over the shared GameNet connection. The
 * constructor lists the field types each server command code carries, and Btn_EngineerLogin hands
 * that table and an SHEncryptor to GameNet before waiting for the link. Start begins a chain of
 * coroutines, each of which starts the next: connect, send the token (1001), pause, send the lobby
 * position (1002), then request a lobby page (1009). Session values live in SHServerModel.inst and
 * are read at each send, then packed in a fixed order into ArrayLists for net.c2sCommand.
 * Coroutine_LoadingPa runs alongside the chain and advances a loading bar as each stage's flag
 * appears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SHNetWork : MonoBehaviour
{
    /// <summary>
    /// 遊戲連線。
    /// </summary>
    GameNet net;
    /// <summary>
    /// Set in Awake, which Unity runs before any Start, so other scripts can use it from their
    /// Start onward.
    /// </summary>
    public static SHNetWork inst;

    /// <summary>
    /// _LoadingPa is the loading percent that Coroutine_LoadingPa raises. loadingYet turns true
    /// only after the last stage passes 100.
    /// </summary>
    public int _LoadingPa;
    public bool loadingYet;

    /// <summary>伺服器列表名稱空間。</summary>
    private Dictionary<int, ArrayList> shCommandTable;

    /// <summary>
    /// 建構。列出所有跟伺服器索取的的資料
    /// (每個特徵碼，索取資料的一種可能)。
    /// </summary>
    public SHNetWork()
    {
        // Each key is a command code, and its list gives that command's field types in order. The
        // whole table goes to GameNet through setGameConnet in Btn_EngineerLogin, together with
        // the encryptor. The note above each entry names the reply it describes.
        shCommandTable = new Dictionary<int, ArrayList>
        {
            // S2C_login*
              {
                1000,
                new ArrayList { GenericDataParser.dataTypeSequence.StringType }
            },
            // S2C_getToken*
              {
                1001,
                new ArrayList { GenericDataParser.dataTypeSequence.StringType }
            },
              // S2C_lobbyInit*
              {
              1008,
              new ArrayList { 
                  GenericDataParser.dataTypeSequence.IntType ,
                  GenericDataParser.dataTypeSequence.StringType ,
                  GenericDataParser.dataTypeSequence.StringType
              }
            },
            // S2C_viewLobbyCheck
              {
                1005,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.IntType, 
                    GenericDataParser.dataTypeSequence.StringType 
                }
            },
            // S2C_viewLobbyCheckA
              {
                1009,
                new ArrayList { GenericDataParser.dataTypeSequence.StringType }
            },
             // s2cTableNoPlayer
              {
                1012,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.IntType, 
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.StringType
                }
            },
            // S2C_viewLoginA
              {
                1013,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.IntType, 
                    GenericDataParser.dataTypeSequence.StringType 
                }
            },
            // S2C_isSucceedOut
              {
                1014,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.StringType 
                }
            },
            // S2C_TableCheckCounty
              {
                1016,
                new ArrayList {
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType
                }
            },
            // s2cChangeTable
              {
                1018,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType
                }
            },
            // s2cToBarA
              {
                1020,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.DoubleType
                }
            },
            // s2cRunSlot
              {
                1029,
                new ArrayList {
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.IntType
                }
            },
              // S2C_ViewSpin
              {
                1024,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.ArrayType,
                    GenericDataParser.dataTypeSequence.ArrayType,
                    GenericDataParser.dataTypeSequence.ArrayType,
                    GenericDataParser.dataTypeSequence.IntArrayType,
                    GenericDataParser.dataTypeSequence.DoubleType,
                    GenericDataParser.dataTypeSequence.DoubleType,
                    GenericDataParser.dataTypeSequence.IntType
                }
            },
              // S2C_viewLaungeResult
              {
                1021,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.IntType, 
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.StringType,
                    GenericDataParser.dataTypeSequence.StringType,
                    GenericDataParser.dataTypeSequence.IntType,
                    GenericDataParser.dataTypeSequence.DoubleType
                }
            },
            // s2cViewItemResult
              {
                1025,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.DoubleType, 
                    GenericDataParser.dataTypeSequence.DoubleType
                }
            },
            // s2cViewItemResultA
              {
                1026, 
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.StringType,
                    GenericDataParser.dataTypeSequence.DoubleType, 
                    GenericDataParser.dataTypeSequence.DoubleType
                }
            },
             // s2cViewBonus
              {
                1027,
                new ArrayList { 
                    GenericDataParser.dataTypeSequence.ArrayType,
                    GenericDataParser.dataTypeSequence.ArrayType,
                    GenericDataParser.dataTypeSequence.ArrayType,
                    GenericDataParser.dataTypeSequence.IntArrayType,
                    GenericDataParser.dataTypeSequence.DoubleType,
                    GenericDataParser.dataTypeSequence.DoubleType,
                    GenericDataParser.dataTypeSequence.IntType
                }
                
            },
            
            
        };
    }

    // Use this for initialization
    void Start()
    {
        // 網路指向本類。
        net = GameNet.instance;

        // Copies the credentials held in ServerModel into this game's login record before any
        // login coroutine starts, because DoLogin and DoIDLogin read them from SHServerModel.
        SHServerModel.inst._IDLogin.ID = ServerModel.inst.uid;
        SHServerModel.inst._IDLogin.PW = ServerModel.inst.pw;

        // Starts the chain Btn_EngineerLogin, SetToken, Do_C2S_LoadingPos and C2S_getBARList.
        DoEngineerLogin();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Awake()
    {
        inst = this;
    }

    public void LoadingPa()
    {
        // Stopping by name first means a second call replaces a running copy instead of adding
        // another. The string form of StopCoroutine only stops coroutines started with the string
        // form, so both calls use the name.
        StopCoroutine("Coroutine_LoadingPa");
        StartCoroutine("Coroutine_LoadingPa");
    }

    /// <summary>
    /// 是否無網路。
    /// </summary>
    public bool isNoNetwork()
    {
        return SHServerModel.inst._NetworkType == NetworkType.NoNetwork;
    }
    /// <summary>
    /// 是否工程師測試。
    /// </summary>
    public bool isEngineerLogin()
    {
        return SHServerModel.inst._NetworkType == NetworkType.EngineerLogin;
    }
    /// <summary>
    /// 是否用APK登入。
    /// </summary>
    public bool isAPK()
    {
        return SHServerModel.inst._NetworkType == NetworkType.APK;
    }

    public bool isWrongPass()
    {
        // A Token of exactly "0" counts as a wrong ID or password. GetToken checks this once
        // bool_isToken is true.
        return SHServerModel.inst.Token == "0";
    }

    /// <summary>
    /// 連接伺服器(直接登入進入大廳)。
    /// </summary>
    public void DoEngineerLogin()
    {
        // Restarts the connection coroutine by name, so a second call replaces an attempt that is
        // still running.
        StopCoroutine("Btn_EngineerLogin");
        StartCoroutine("Btn_EngineerLogin");

    }

    /// <summary>
    /// 連接伺服器。
    /// </summary>
    public IEnumerator Btn_EngineerLogin()
    {
        // Host, port and game type come from PlatformData and are set before setGameConnet
        // receives the command table and a new SHEncryptor.
        net.m_gameHost = PlatformData.instance.gameHost;
        net.m_gamePort = PlatformData.instance.gamePort;
        net.m_gameType = PlatformData.instance.gameType;

        net.setGameConnet(shCommandTable, new SHEncryptor());
        // Polls once per frame until GameNet reports a connection. Without one, this coroutine
        // keeps waiting and the chain goes no further.
        while (!GameNet.instance.isConnect)
        {
            yield return null;
        }

        // The token is copied from PlatformData instead of being requested, so SetToken can start
        // as soon as the link is up.
        SHServerModel.inst.Token = PlatformData.instance.gameToken;
        StopCoroutine("SetToken");
        StartCoroutine("SetToken");
    }


    /// <summary>
    /// 取得token
    /// </summary>
    /// <returns>The toke.</returns>
    IEnumerator GetToken()
    {
        // Both the EngineerLogin and APK types send the ID login. NoNetwork sends nothing and just
        // waits for a Token to appear.
        if (isEngineerLogin())
        {
            DoIDLogin();
        }
        else if (isAPK())
        {
            DoIDLogin();
        }

        // Waits until Token has at least one character.
        while (!bool_isToken())
        {
            yield return null;
        }

        // Any token other than "0" continues to SetToken. A "0" logs the failure, raises
        // Alert.WrongNumber and ends the chain.
        if (!isWrongPass())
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

    /// <summary>
    /// 帳號登入。
    /// </summary>
    public void DoLogin()
    {
        ArrayList data = new ArrayList();
        data.Add(SHServerModel.inst._IDLogin.ID);
        // Sends only the ID, under 1000. DoIDLogin is the variant that also sends the password.
        net.c2sCommand(1000, data);
    }

    public void DoIDLogin()
    {
        ArrayList data = new ArrayList();
        data.Add(SHServerModel.inst._IDLogin.ID);
        // The password goes through pipe.Md5Sum before it is added, and the pair is sent under
        // 1016.
        data.Add(pipe.Md5Sum( SHServerModel.inst._IDLogin.PW));
        net.c2sCommand(1016, data);
    }

    /// <summary>
    /// 輸入強制帳號。
    /// </summary>
    /// <returns>The toke.</returns>
    IEnumerator SetToken()
    {
        ArrayList data = new ArrayList();
        data.Add(SHServerModel.inst.Token);
        net.c2sCommand(1001, data);
        // SetTokenTime records how far the login chain has got: 1 here and 2 after the lobby
        // position is sent. Coroutine_LoadingPa waits for it to reach 3.
        SHServerModel.inst._States.SetTokenTime = 1;
        while (SHServerModel.inst._States.SetTokenTime < 1)
        {
            yield return null;
        }


        // A fixed two-second pause before the lobby position is sent.
        yield return new WaitForSeconds(2f);
        StopCoroutine("Do_C2S_LoadingPos");
        StartCoroutine("Do_C2S_LoadingPos");
    }

    /// <summary>
    /// 進入大廳 C2S 1002(送管家Pos值)。
    /// </summary>
    IEnumerator Do_C2S_LoadingPos()
    {
        ArrayList data = new ArrayList();
        data.Add(0);    //送管家
        net.c2sCommand(1002, data);
        SHServerModel.inst._States.SetTokenTime = 2;
        while (SHServerModel.inst._States.SetTokenTime < 2)
        {
            yield return null;
        }

        // The lobby page is requested only after this stage. C2S_getBARList sends nothing if
        // conditions are not met.
        C2S_getBARList();
    }

    /// <summary>
    /// C2S要求遊戲大廳資料。
    /// </summary>
    public void C2S_getBARList()
    {
        int nowPage = SHServerModel.inst._TableList.ShowPage;

        // Sends nothing before a token exists or while the player is seated. Otherwise the server
        // page is ShowPage divided by MachineMagnify using integer division, so with
        // MachineMagnify 2, pages 4 and 5 both request page 2.
        if (bool_isToken() && !SHServerModel.inst._TableList.isInTable)
        {
            // Page 除以二 是來因為老虎機的數目*兩個一頁。
            int Page = SHServerModel.inst._TableList.ShowPage / SHModel.inst.MachineMagnify;
            int Code = SHServerModel.inst._TableList.Code;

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
        // Sends 1010 with a view flag of 0, the target table GoTable and the table password.
        // AutoTable sends the same command with table -1 and an empty password.
        ArrayList data = new ArrayList();
        int viewAllow = 0;
        int index = SHServerModel.inst._TableList.GoTable;      // 設置目標台號。
        string PW = SHServerModel.inst._TableList.PW;   //輸入密碼。
        data.Add(viewAllow);
        data.Add(index);
        data.Add(PW);
        net.c2sCommand(1010, data);
    }

    /// <summary>
    /// 送出選定台號，進入座位或大廳。
    /// </summary>
    /// <param name="isIn">若為True時則進入座位，反之則回大廳。</param>
    /// <param name="isAutoPick">是否為自動挑選進入座位。</param>
    public void C2S_ConfirmTable(bool isIn = true, bool isAutoPick = false)
    {
        // The first field is 0 when entering and 1 otherwise. The table sent is KeepTable when
        // entering and GoTable otherwise.
        int isInTable = isIn ? 0 : 1;
        int menuy = 0;

        int GoTargetTable = SHServerModel.inst._TableList.GoTable; // 目標台號。
        int KeepTargetTable = SHServerModel.inst._TableList.KeepTable; //保留台號。

        // 進入時進入保留台號。
        int index = isIn ? KeepTargetTable : GoTargetTable;

        ArrayList data = new ArrayList();
        data.Add(isInTable);		//0或1
        data.Add(menuy);			// <0 表示大廳 , 傳0
        data.Add(index);  // 棋桌  編號


        net.c2sCommand(1015, data);
    }

    /// <summary>
    /// 返回保留台。
    /// </summary>
    public void intoKeepTable()
    {
        // Sends the same 1015 message as C2S_ConfirmTable(true): flag 0, lobby field 0 and
        // KeepTable.
        int KeepTargetTable = SHServerModel.inst._TableList.KeepTable; //保留台號。

        ArrayList data = new ArrayList();
        data.Add(0);		//0或1
        data.Add(0);			// <0 表示大廳 , 傳0
        data.Add(KeepTargetTable);  // 棋桌  編號


        net.c2sCommand(1015, data);
    }

    /// <summary>
    /// 前往新台。
    /// </summary>
    public void intoNewTable()
    {
        // Sends the same 1015 message as C2S_ConfirmTable(false): flag 1 with GoTable.
        int GoTargetTable = SHServerModel.inst._TableList.GoTable; // 目標台號。

        ArrayList data = new ArrayList();
        data.Add(1);		//0或1
        data.Add(0);			// <0 表示大廳 , 傳0
        data.Add(GoTargetTable);  // 棋桌  編號
        net.c2sCommand(1015, data);
    }
    /// <summary>
    /// 自動挑選遊戲台加入(與上方的intoNewTable()的功能一樣，PM要求合併OK報廢)。
    /// </summary>
    public void AutoTable()
    {
        int viewAllow = 0;
        // Sending -1 in place of a table number, with an empty password, is the only difference
        // between this request and C2S_IntoBAR.
        int index = -1; //設置目標台號。
        string PW = string.Empty; ;//輸入密碼。

        ArrayList data = new ArrayList();
        data.Add(viewAllow);
        data.Add(index);
        data.Add(PW);
        net.c2sCommand(1010, data);
    }

    /// <summary>
    /// 自動離開座位回到大廳或回到保留台。
    /// </summary>
    public void C2S_ExitTable()
    {
        int Keep = SHServerModel.inst._TableList.Keep;
        string PW = SHServerModel.inst._TableList.PW;
        int KeepCount = SHServerModel.inst._TableList.KeepCount;

        // 超級保留台。
        int SuperKeepCount = SHServerModel.inst._TableList.SuperKeepCount;

        // Under 1011 the fields go out in this order: keep flag (0 or 1 per the inline note),
        // password, KeepCount, SuperKeepCount.
        ArrayList data = new ArrayList();
        data.Add(Keep); // 0=不保留 ,1=保留
        data.Add(PW);		// 玩家台密碼
        data.Add(KeepCount);		// SEAT 編號
        data.Add(SuperKeepCount); //超級保留台。
        net.c2sCommand(1011, data);
    }

    /// <summary>
    /// 拉霸機開始旋轉。
    /// </summary>
    public void C2S_RunBar()
    {
        int line = SHModel.inst.MachineLine;
        int betIndex = SHServerModel.inst._machineBonus.LineBet;

        // The current total bet is saved as LastTotalBet before sending, so it holds the bet of
        // the spin being requested even if TotalBet changes afterwards.
        SHServerModel.inst._machineBonus.LastTotalBet = SHServerModel.inst._machineBonus.TotalBet;

        ArrayList data = new ArrayList();
        // Sends the line count from MachineLine (50) and the LineBet value under 1012.
        data.Add(line);
        data.Add(betIndex);
        net.c2sCommand(1012, data);
    }

    /// <summary>
    /// Players the token.
    /// </summary>
    /// <returns><c>true</c>, if token was playered, <c>false</c> otherwise.</returns>
    public bool bool_isToken()
    {
        // Any non-empty Token counts, including the wrong-password value "0". Callers that need to
        // tell these apart also check isWrongPass.
        return SHServerModel.inst.Token.Length >= 1;
    }


    IEnumerator Coroutine_LoadingPa()
    {
        loadingYet = false;
        _LoadingPa = 0;
        while (!net.isConnect)
        {
            yield return null;
        }
        // Each stage adds 1 per step, waits 0.01 s between steps and sends _LoadingPa * 0.01 to
        // the bar. This first stage reaches 25 (0.25) once the connection is up.
        for (int i = 0; i < 25; i++)
        {
            _LoadingPa++;
            P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
            yield return new WaitForSeconds(0.01f);
        }

        // Needs a Token of two or more characters, a stricter test than bool_isToken.
        while (SHServerModel.inst.Token.Length <= 1)
        {
            yield return null;
        }

        // The later loops start at the current value and stop at each stage's cap: 55 here, then
        // 75, then past 100.
        for (int i = _LoadingPa; i < 55; i++)
        {
            _LoadingPa++;
            P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
            yield return new WaitForSeconds(0.01f);
        }

        while (!SHServerModel.inst._playerInfo.GetPlayerInfo)
        {
            yield return null;
        }

        for (int i = _LoadingPa; i < 75; i++)
        {
            _LoadingPa++;
            P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1f);

        // Waits for SetTokenTime to reach 3, a value this class never assigns (it sets only 1 and
        // 2), so the bar holds near 75 until that happens.
        while (SHServerModel.inst._States.SetTokenTime < 3)
        {
            yield return null;
        }

        // Starting from 75, the loop runs 26 times for i = 75 to 100, so _LoadingPa ends at 101
        // and the last bar value sent is 1.01. loadingYet is set only after this loop.
        for (int i = _LoadingPa; i <= 100; i++)
        {
            _LoadingPa++;
            P_GameCtrl.instance.UpdateLoadingBar(_LoadingPa * 0.01f);
            yield return new WaitForSeconds(0.01f);
        }

        loadingYet = true;
    }
}
