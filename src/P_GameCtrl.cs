/*
 * Acts as the client's single controller, reached through the static instance set in Awake; Start
 * must have run before Login can use the cached PlatformData. CheckVersion loads JSON tables one
 * after another from tables.unity3d into PlatformData while moving the loading bar forward, then
 * asks for an update if the table version is newer than the app. Login and ThirdPartyLogin write
 * the credentials into ServerModel.inst and then call Network.connectNetwork. Calls from the
 * server meant for the lobby all pass through chackLobbySetting, which drops them unless state is
 * inLobby. The message box's two flags, set by setMessageBox, decide whether its close buttons
 * quit the application.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class P_GameCtrl : MonoBehaviour
{
    /// <summary>
    /// 大廳Jackpoint更新事件
    /// </summary>
    /// <param name="gameType"></param>
    /// <param name="point"></param>
    public delegate void JackPointEventHandler(int gameType, string point);
    /// <summary>
    /// UpdateJackPoint raises this event before it stores the point in PlatformData, so handlers
    /// get the new value only through their arguments.
    /// </summary>
    public static event JackPointEventHandler JackEventUpdate;

    /// <summary>
    /// Assigned in Awake; if more than one controller exists, the last one to wake replaces the
    /// others.
    /// </summary>
    public static P_GameCtrl instance;
    /// <summary>
    /// data and loader are filled in Start, so methods that use them fail if called before Start
    /// has run.
    /// </summary>
    private PlatformData data;
    private BaseLoader loader;

    /// <summary>
    /// 平台狀態
    /// </summary>
    public enum PlatformState
    {
        inLogin = 0, inLobby = 1, inGame = 2
    }

    public P_Lobby lobby;
    public LoadingBar loadingBar;
    /// <summary>
    /// Decides whether the lobby relays run and which PlayerUI view setPlayerUI picks. This class
    /// only reads it and never assigns it.
    /// </summary>
    public PlatformState state;
    /// <summary>
    /// ExitPanel takes a saveMachine callback and calls it from the VIP panel's Keep button.
    /// </summary>
    public delegate void saveMachine();
    private saveMachine gameSaveMachine;
    public delegate void noSaveMachine();
    private noSaveMachine gameNoSaveMachine;

    /// <summary>
    /// 平台UI
    /// </summary>
    public P_PlayerUI playerUI;

    /// <summary>
    /// setMessageBox and the close handlers always show or hide this box together with its parent.
    /// The box needs a Text child for the message.
    /// </summary>
    public GameObject messageBox;
    private Text messageText;
    private bool isCloseGame = false;//用于区分关闭按钮的功能
    private bool isCloseGameX = false;//用于区分大叉按钮的功能

    #region 模拟資訊
    private void Start()
    {
        data = PlatformData.instance;
        loader = BaseLoader.instance;
        // Keeps the screen from dimming or sleeping while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        //處理音樂flag
        bool _flag = PlayerPrefs.GetInt("AUDIOPLAY_FLAG", 1) == 1 ? true : false;
        PlatformData.instance.AudioPlayFlag = _flag;
    }

    /// <summary>
    /// 玩家餘額觀察者，更新事件
    /// </summary>
    public delegate void PlayerInfoEventHandler();
    /// <summary>
    /// Raised by checkPlayerEvent, and only when at least one handler is subscribed.
    /// </summary>
    public static event PlayerInfoEventHandler playerInfoEventUpdate;

    private void Update()
    {
        // Escape is also the Android back key. The prompt sets only the first flag, so the plain
        // close button quits the game while the X just hides the box.
        if (Input.GetKeyDown(KeyCode.Escape)) {
            setMessageBox("是否離開遊戲?", true);
        }
    }
    #endregion

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 檢查版本號
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckVersion()
    {
        // Stays 0 unless the version table callback sets it, and then the check at the end does
        // not ask for an update.
        int mVersion = 0;

        loadingBar.setBarSchedule(0.25f);
        // Each load is awaited with yield, so the tables load strictly in order and the bar only
        // moves forward. Each callback parses the asset's JSON into PlatformData.
        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "gamemessage", typeof(TextAsset), (result) => {
            TextAsset _message = (TextAsset)result.GetAsset<TextAsset>();
            PlatformData.instance.messageData = JsonUtility.FromJson<GameMessageData>(_message.text);
        }));

       
        loadingBar.setBarSchedule(0.5f);
        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "dailysign", typeof(TextAsset), (result) => {
            TextAsset _message = (TextAsset)result.GetAsset<TextAsset>();
            PlatformData.instance.dailySigninDataJson = JsonUtility.FromJson<DailySigninData>(_message.text);
        }));

		loadingBar.setBarSchedule(0.6f);
		yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "betTable", typeof(TextAsset), (result) => {
            TextAsset _message = (TextAsset)result.GetAsset<TextAsset>();
            PlatformData.instance.betTable = JsonUtility.FromJson<BetTable>(_message.text);
        }));

		// No bar step comes before this load, so the bar stays at 0.6 while the VIP limit table
		// loads.
		yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "VIPBetLimit", typeof(TextAsset), (result) => {
			TextAsset _message = (TextAsset)result.GetAsset<TextAsset>();
			PlatformData.instance.vipBetLimit = JsonUtility.FromJson<VIPBetLimit>(_message.text);
		}));

        loadingBar.setBarSchedule(0.8f);
        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "version", typeof(TextAsset), (result) => {
            TextAsset _gameVersion = (TextAsset)result.GetAsset<TextAsset>();
            mVersion = JsonUtility.FromJson<GameVersion>(_gameVersion.text).Version;
        }));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "gamedata", typeof(TextAsset), (result) => {
            TextAsset _message = (TextAsset)result.GetAsset<TextAsset>();
            Debug.Log (_message.text);
            // loadScene later looks up game numbers in this data.
            PlatformData.instance.gamescene = JsonUtility.FromJson<GameJsonData>(_message.text);
        }));

        // Started without yield, so the loading text runs alongside the rest of this method.
        StartCoroutine(loadingBar.loadLoadingText());
        loadingBar.setBarSchedule(1);
        // The half-second wait lets the full bar show before it is hidden.
        yield return new WaitForSeconds(0.5f);
        loadingBar.gameObject.SetActive(false);

        // For example, with Version.version 3 and a table version of 4, the prompt opens with both
        // flags true, so either close button quits.
        if (Version.version < mVersion) {
            Debug.Log("版本過舊 必須更新 最新版: " + mVersion + "  手機版: " + Version.version);
            setMessageBox("版本需要更新 !", true, true);
        }
    }

    /// <summary>
    /// 關閉對話窗
    /// </summary>
    public void onCloseMsgBtn()
    {
        // Quits when the most recent setMessageBox call passed _isCloseGame as true; otherwise it
        // hides the box and its parent.
        if (isCloseGame) {
            Application.Quit();
        }
        else {
            messageBox.transform.parent.gameObject.SetActive(false);
            messageBox.SetActive(false);
        }
    }

    public void onCloseMsgBtnX()
    {
        // Reads the second flag. Only the version prompt sets it, so after other messages the X
        // just hides the box.
        if (isCloseGameX) {
            Application.Quit();
        }
        else {
            messageBox.transform.parent.gameObject.SetActive(false);
            messageBox.SetActive(false);
        }
    }
    
    /// <summary>
    /// 一般Login
    /// </summary>
    public void Login()
    {
        // Needs an active object named Login in the scene. Returns with no connection attempt if
        // the form check fails.
        if (!GameObject.Find("Login").GetComponent<PGLogin>().checkLogin()) {//檢查表單輸入合法性
            return;
        }

        Debug.Log("Account : " + PlatformData.instance.playerAccount);

        //簡單的手機號碼檢查
        int phoneNumber = 0;
        // A 10-character account that parses as an int gets the suffix: "0912345678" becomes
        // "0912345678@PHONE". "9123456789" is too large for int, so TryParse fails and the account
        // is left as it is.
        if (int.TryParse(data.playerAccount, out phoneNumber) && data.playerAccount.Length == 10) {
            data.playerAccount = data.playerAccount + "@PHONE";
        }

		// Marks this as a normal login so that loginSucceed saves the account; the credentials are
		// stored before connectNetwork is called.
		ServerModel.inst.isGoldenAccount = true;
        ServerModel.inst.uid = data.playerAccount;
        ServerModel.inst.pw = data.playerPassword;


        Network.instance.connectNetwork();
    }

    /// <summary>
    /// 遊戲平台 - 合作平台Login
    /// </summary>
    public void ThirdPartyLogin()
    {
        Debug.Log("Account : " + PlatformData.instance.playerAccount);

		// Partner logins skip the form check and the phone suffix, and set the flag to false so
		// that loginSucceed does not save the account.
		ServerModel.inst.isGoldenAccount = false;
        ServerModel.inst.uid = data.playerAccount;
        ServerModel.inst.pw = data.playerPassword;

        Network.instance.connectNetwork();
    }

    /// <summary>
    /// 切換目前Scene
    /// </summary>
    /// <param name="scene"></param>
    public void ChangeScene(string scene)
    {
        // If a PlayerUI exists, it is told to clearParent before the scene changes.
        if (playerUI)
            playerUI.clearParent();

        if (scene == "Lobby")//下到大廳
        {
            // Coming back from a game (not from Login): closes the game link and asks the server for
            // fresh data, which the lobby waits for before it draws the HUD.
            if (SceneManager.GetActiveScene().name != "Login")
            {
                GameNet.instance.Close();
                PlatformData.instance.isPlayerInfo = false;
                Network.instance.C2S_GetData();
            }
        }

        StartCoroutine(loadScene(scene));
    }

    IEnumerator loadScene(string scene)
    {
        // The bundle name is the lowercased scene name plus ".scene": "Lobby" downloads
        // "lobby.scene".
        yield return StartCoroutine(loader.DownLoadLevel(scene.ToLower() + ".scene", scene, false));

        // Only the Lobby is loaded here. For any other scene, the client sends C2S_IntoLobby to
        // the server and does not load the level in this method.
        if (scene == "Lobby") {
            loadLevel(scene);
        }
        else {
			// Finds PlatformData.gameScene, not the scene parameter, in gamescene.Scene and reads
			// GameNo at the same index, so the two lists must line up. If the name is not found,
			// IndexOf returns -1 and reading the index throws.
			int gameno = PlatformData.instance.gamescene.GameNo
				[PlatformData.instance.gamescene.Scene.IndexOf(PlatformData.instance.gameScene)];
            Network.instance.C2S_IntoLobby(gameno, 0);
        }
    }

    public void loadLevel(string scene)
    {
        loader.LoadLevel(scene.ToLower() + ".scene", scene, false);
    }

    #region MessageBox - 发送或者接收Message

    /// <summary>
    /// 更改訊息框內容，message box的parent要有button元件/(這是MessageBox的API)
    /// </summary>
    /// <param name="_message"></param>
    public void setMessageBox(string _message, bool _isCloseGame = false, bool _isCloseGameX = false)
    {
        // Every call overwrites both flags, and they default to false, so an earlier quit prompt
        // does not carry over to later messages.
        isCloseGame = _isCloseGame;
        isCloseGameX = _isCloseGameX;

        messageBox.transform.parent.gameObject.SetActive(true);
        messageBox.SetActive(true);
        // Writes the message into the first Text found under the box.
        messageText = messageBox.GetComponentInChildren<Text>();
        messageText.text = _message;
    }
	#endregion

	public void loginSucceed()
	{
		// Only a normal login, marked by isGoldenAccount, saves the account through PGLogin on the
		// Login object.
		if (ServerModel.inst.isGoldenAccount) {
		//登入成功儲存為本地帳號
			GameObject.Find("Login").GetComponent<PGLogin>().save_account();
		}
	}
    #region 個人資料介面

    /// <summary>
    /// 设定玩家UI - Icon也可以做成遊戲玩家的，更新方法是做一個讀取網址的List
    /// </summary>
    /// <param name="_parent"></param>
    public void setPlayerUI(Transform _parent, bool _mainGame = false)
    {
        // On the first call, PlayerUI is downloaded, and the callback calls setPlayerUI again with
        // the same arguments, which then takes the view branch.
        if (playerUI == null) {
            StartCoroutine(DownloadPlayerUI(_parent, _mainGame));
            return;
        }

        // inLobby shows the lobby view; inLogin and inGame both show the game view.
        if (state == PlatformState.inLobby) {
            playerUI.setLobbyView(_parent);
        }
        else {
            playerUI.setGameView(_parent, _mainGame);
        }
    }

    /// <summary>
    /// 更新玩家UI儲值USD
    /// </summary>
    /// <param name="_value"></param>
    public void setPlayerUICash(string _value)
    {
        // Does nothing until PlayerUI has been downloaded.
        if (playerUI == null) {
            return;
        }

        playerUI.setIAPItem(_value);
    }

    /// <summary>
    /// 更新玩家UI儲值TWD (經過伺服器處理金幣後呼叫本方法)
    /// </summary>
    public void updataIAP()
    {
        if (playerUI == null) {
            return;
        }

        playerUI.updataCash();
    }

    /// <summary>
    /// 玩家資料載入
    /// </summary>
    /// <param name="_parent"></param>
    /// <returns></returns>
    IEnumerator DownloadPlayerUI(Transform _parent, bool _mainGame)
    {
        // The new instance is named "PlayerUI" and kept in playerUI, so later calls skip the
        // download.
        yield return StartCoroutine(BaseLoader.instance.Load("shared.unity3d", "PlayerUI", typeof(GameObject), (result) => {
            GameObject _playerUI = Instantiate(result.GetAsset<GameObject>());
            _playerUI.name = "PlayerUI";
            playerUI = (P_PlayerUI)_playerUI.GetComponent<P_PlayerUI>();
            setPlayerUI(_parent, _mainGame);
        }));
    }
    #endregion

    /// <summary>
    /// 獲事件卡片資訊
    /// </summary>
    /// <param name="_value"></param>
    public void setGiftUIData(string _value)
    {
        playerUI.setGiftData(_value);
    }

    #region 網頁大廳事件

    /// <summary>
    /// 網頁大廳 - 設定獲的郵件相關的資訊
    /// </summary>
    /// <param name="_msg"></param>
    public void setMailMessage(string _msg)
    {
        // This relay, like those below it, does nothing unless chackLobbySetting finds the client
        // in the lobby.
        if (!chackLobbySetting()) {
            return;
        }
        lobby.setMailMessage(_msg);
    }

    /// <summary>
    /// 好友清單更新
    /// </summary>
    /// <param name="_channel"></param>
    /// <param name="_total"></param>
    /// <param name="_page"></param>
    /// <param name="_totalPage"></param>
    /// <param name="_playerList"></param>
    public void setFriendList(int _channel, int _total, int _page, int _totalPage, string _playerList)
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.setFriendList(_channel, _total, _page, _totalPage, _playerList);
    }


    /// <summary>
    /// 新增摯友回應
    /// </summary>
    public void onSucceedAddOrDeletePlayer()
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.onSucceedAddOrDeletePlayer();
    }

    /// <summary>
    /// 開啟cat頁面
    /// </summary>
    /// <param name="_option"></param>
    public void openCatView(string _option)
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.openCatView(_option);
    }

    /// <summary>
    /// 許願結果
    /// </summary>
    /// <param name="_option"></param>
    public void prayResult(string _option)
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.prayResult(_option);
    }

    /// <summary>
    /// 許願結果關閉
    /// </summary>
    public void prayResultClose()
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.prayResultClose();
    }

    /// <summary>
    /// 更新玩家大廳顯示餘額
    /// </summary>
    public void upDatePlayerMoney()
    {
        if (!chackLobbySetting()) {
            return;
        }
        // The lobby's money update runs as a coroutine on this controller.
        StartCoroutine(lobby.upDatePlayerMoney());
    }

    /// <summary>
    /// 更新玩家cat玩法結果的金額呈現
    /// </summary>
    public void upDatePlayerItem()
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.upDatePlayerCatItem();
    }

    /// <summary>
    /// 开启签到页
    /// </summary>
    public void openDaiySigninView()
    {
		Debug.Log ("openDaiySigninView");

        if (!chackLobbySetting()) {
            return;
        }
        lobby.CheckDailySignin();
    }

    /// <summary>
    /// 更新可領取禮物狀態
    /// </summary>
    public void updataVIPGift(int itemNo, int _flag)
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.setGiftBtn(itemNo, _flag);
    }

    /// <summary>
    /// 更新異動紀錄
    /// </summary>
    public void updataVIPLog(int _count, string _log)
    {
        if (!chackLobbySetting()) {
            return;
        }
        lobby.setVIPLog(_count, _log);
    }


    /// <summary>
    /// 網路關閉數字輸入面板
    /// </summary>
    public void closeEnterNumberView()
    {
        if (!chackLobbySetting())
        {
            return;
        }
        lobby.closeEnterNumberView();
    }

    /// <summary>
    /// 大廳密碼重設、綁定成功或失敗
    /// </summary>
    public void setSelfTainCode(string _value)
    {
        if (!chackLobbySetting())
        {
            return;
        }
        lobby.getServerSelfTainCode(_value);
    }

    /// <summary>
    /// 設定個人資訊結果回報
    /// </summary>
    public void getTainCodeServerReport(string _value)
    {
        if (!chackLobbySetting())
        {
            return;
        }
        lobby.getTainCodeServerReport(_value);
    }

    /// <summary>
    /// 取得個資修改頁
    /// </summary>
    /// <param name="_value"></param>
    public void openEditorView(int _value)
    {
        if (!chackLobbySetting())
        {
            return;
        }
        lobby.openEditorView(_value);
    }


    /// <summary>
    /// 确定当前是否是大厅，是否可以使用
    /// </summary>
    /// <returns></returns>
    private bool chackLobbySetting()
    {
        // Returns false outside the lobby. Inside it, finds the object named Lobby once and caches
        // it, so an active Lobby object must exist the first time this runs.
        if (state != PlatformState.inLobby) {
            return false;
        }

        if (lobby == null) {
            lobby = GameObject.Find("Lobby").GetComponent<P_Lobby>();
        }
        return true;
    }


    /// <summary>
    /// 公告訊息檢查
    /// </summary>
    /// <param name="_ID"></param>
    /// <param name="_name"></param>
    /// <param name="_message"></param>
    public void sendMessage(string _ID, string _name, string _message)
    {
        // Messages are type 2 by default. They become type 1 when the ID matches the localized
        // system title or the literal title.
        int messageType = 2;//一般訊息
        if (_ID.Equals(PlatformData.instance.messageData.GetMessage("Lobby_Message_TitleSystem")) || _ID.Equals("系統訊息")) {
            messageType = 1;//系統訊息
        }

        // Outside the lobby the message is stored as mail in PlatformData instead of being shown.
        if (state != PlatformState.inLobby) {//目前不在lobby
            PlatformData.instance.setMessageToMail(_ID, _name, _message, messageType);
            return;
        }

        if (!chackLobbySetting()) {
            return;
        }

        lobby.getMessageEvent(_ID, _name, _message, messageType);
    }

    /// <summary>
    /// 更新JackPoint
    /// </summary>
    /// <param name="_gameNo"></param>
    /// <param name="_point"></param>
    public void UpdateJackPoint(int _gameNo, string _point)
    {
        // Handlers run before PlatformData is updated, so they must use the arguments, not the
        // stored data.
        if (JackEventUpdate != null) {
            JackEventUpdate(_gameNo, _point);
        }

        PlatformData.instance.setJackpointData(_gameNo, _point);
    }

    /// <summary>
    /// 連接聊天室
    /// </summary>
    public void S2C_ChatServerInfo(string Address, int Port, string Token)
    {
        // Hands the chat server address, port and token to ChatNetwork.
        ChatNetwork.instance.LoginChatServer(Address, Port, Token);
    }

    #endregion

    #region 離開遊戲面板

    /// <summary>
    /// 離開遊戲的離開面板
    /// </summary>
    public void ExitPanel(Transform _parent, saveMachine _saveMachine, noSaveMachine _nosaveMachine)
    {
        // Returns at once; the panel appears after the download coroutine finishes.
        StartCoroutine(downloadSavemachineObj(_parent, _saveMachine, _nosaveMachine));
    }

    /// <summary>
    /// 離開面板物件
    /// </summary>
    /// <param name="_parent"></param>
    /// <param name="_saveMachine"></param>
    /// <param name="_nosaveMachine"></param>
    /// <returns></returns>
    IEnumerator downloadSavemachineObj(Transform _parent, saveMachine _saveMachine, noSaveMachine _nosaveMachine)
    {
        yield return StartCoroutine(BaseLoader.instance.Load("shared.unity3d", "savemachine_msg", typeof(GameObject), (result) => {
            GameObject obj = Instantiate(result.GetAsset<GameObject>());
            obj.transform.SetParent(_parent, false);
            // The parent is turned on after the panel is attached, so it becomes visible along
            // with the panel.
            _parent.gameObject.SetActive(true);

            // VIPLV "0" means a regular player: child 1 shows a store button that opens the store,
            // hides the parent and destroys the panel. Any other level shows child 2 with the Keep
            // and NoKeep callbacks, and this method does not destroy that panel.
            if (PlatformData.instance.VIPLV == "0") {//如果是一般玩家
                obj.transform.GetChild(1).gameObject.SetActive(true);

                obj.transform.FindChild("savemachine_bg/cash").GetComponent<Button>().onClick.AddListener(delegate {
                    playerUI.onOpenStore();
                    obj.transform.parent.gameObject.SetActive(false);
                    Destroy(obj);
                });
            }
            else {//如果是VIP
                obj.transform.GetChild(2).gameObject.SetActive(true);
                obj.transform.FindChild("savemachine_vip/NoKeep").GetComponent<Button>().onClick.AddListener(delegate {
                    _nosaveMachine.Invoke();
                });
                obj.transform.FindChild("savemachine_vip/Keep").GetComponent<Button>().onClick.AddListener(delegate {
                    _saveMachine.Invoke();
                });

                obj.transform.FindChild("savemachine_vip/VIP/value").GetComponent<Text>().text = PlatformData.instance.VIPLV;
                obj.transform.FindChild("savemachine_vip/time/value").GetComponent<Text>().text = PlatformData.instance.getVIPMachineTime();
            }

                // For regular and VIP players alike, the close button calls the no-save callback.
                obj.transform.FindChild("closeButton").GetComponent<Button>().onClick.AddListener(delegate {
                    _nosaveMachine.Invoke();
                });
        }));
    }

    #endregion

    /// <summary>
    /// 更新讀取條
    /// </summary>
    public void UpdateLoadingBar(float _value)
    {
        // Maps 0 to 1 onto the last quarter of the bar: 0.4 gives 0.75 + 0.1 = 0.85, and anything
        // above 1 is held at 1.
        float updateBar = 0.75f + (_value * 0.25f);
        if (updateBar >= 1) {
            updateBar = 1;
        }
        loadingBar.setBarSchedule(updateBar);
    }

    /// <summary>
    /// 檢查金幣有沒有更新
    /// </summary>
    public void checkPlayerEvent()
    {
        // Raises the event only when at least one handler is subscribed.
        if (playerInfoEventUpdate != null) {
            playerInfoEventUpdate();
        }
    }
}
