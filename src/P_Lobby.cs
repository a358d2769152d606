/*
 * Runs the lobby screen. Most panels look up their child objects and wire their listeners the
 * first time they open, then refill their widgets from the shared PlatformData singleton on each
 * open. Requests go out through Network.instance. Replies come back through this class's public
 * methods, such as setFriendList, getMessageEvent, openCatView, prayResult, setVIPLog and
 * setGiftBtn. Start registers the lobby with P_GameCtrl and subscribes to the static
 * PlatformData.onSetMail event, and OnDestroy removes that subscription. Startup pop-ups are
 * ordered by openViews, a state machine over viewStatus that is re-entered to move to the next
 * step. Ranking and activity data are fetched over HTTP and parsed into in-memory lists, which the
 * page buttons then browse by index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Net;
using MiniJSON;
using UnityEngine.EventSystems;

public class P_Lobby : MonoBehaviour
{
    #region protected

    /// <summary>
    /// Item IDs passed to PlatformData.getPlayerItem by upDatePlayerCatItem to read the counts
    /// shown beside the white, golden and pink cat labels.
    /// </summary>
    private const string whiteItemID = "4738";
    private const string goldenItemID = "5993";
    private const string pinkItemID = "5994";

    /// <summary>
    /// One leaderboard row, kept as the strings the server sent. The weekly board stores an empty
    /// reward. The game boards store the REWARD value, and a reward of "0" hides that row's bonus
    /// label.
    /// </summary>
    private struct RankData
    {
        public string rank;
        public string ID;
        public string name;
        public string score;
        public string reward;
        public RankData(string _rank, string _id, string _name, string _score,string _reward)
        {
            rank = _rank;
            ID = _id;
            name = _name;
            score = _score;
            reward = _reward;
        }
    }
    /// <summary>
    /// One event board parsed from the game-rank JSON: its title, the player's own rank ("-1" means
    /// unranked and shows the no-rank panel) and its rows in the order they were read.
    /// </summary>
    private struct GameRankData
    {
        public string eventName;
        public string userRank;
        public List<RankData> ranklist;
        public GameRankData(string _eventName, string _userRank, List<RankData> _ranklist)
        {
            eventName = _eventName;
            userRank = _userRank;
            ranklist = _ranklist;
        }
    }
    /// <summary>
    /// Text widgets of one of the ten reusable list slots. bunos is the per-row bonus label, which
    /// only the game boards fill.
    /// </summary>
    private struct RankObj
    {
        public Text rank;
        public Text name;
        public Text score;
        public Text bunos;
        public RankObj(Text _rank, Text _name, Text _score, Text _bunos)
        {
            rank = _rank;
            name = _name;
            score = _score;
            bunos = _bunos;
        }
    }

    /// <summary>
    /// Steps of the startup pop-up sequence driven by openViews, visited in the order start, daily,
    /// cash, activity, none.
    /// </summary>
    public enum OpenViewStatus
    {
        start = 0,
        daily = 1,
        cash = 2,
        activity = 3,
        none = 4
    }

    /// <summary>
    /// The int value of this enum is the list type sent as the first argument of C2S_GetUserList.
    /// init means no list has been requested yet, so onSucceedAddOrDeletePlayer does nothing. The
    /// FB list is paged locally from FB_Manager data instead of through the server.
    /// </summary>
    private enum friendPageType
    {
        init = -1,
        all = 0,
        good = 2,
        bad = 3,
        FB = 4
    }

    //hudView id obj.....
    GameObject VIPTxt;
    GameObject LvTxt;
    GameObject coinTxt;
    Image ExpBar;
    Text ExpBarPerc;

    /// <summary>
    /// Root of the personal info menu, found in addBtnListener. Saving the editor, a successful
    /// serial entry and the VIP add-time button all hide it.
    /// </summary>
    GameObject infoSelectObj = null;

    //個人資料
    Text playerName;
    Text VIPBtnTxt;
    Text LvinfoTxt;
    Text VipinfoTxt;
    Text GoldeninfoTxt;
    Text GoldinfoTxt;
    Image LvinfoPerc;
    Image VipinfoPerc;

    //mail
    GameObject mailMark;
    Text mailMarkTxt;
    public Animator musicFlagAni;
    public GameObject mailView;
    Text mailTxt;

    //friend
    public GameObject friednView;
    /// <summary>
    /// Fixed pool of friend rows reused for every page. Rows past the current page's data are
    /// deactivated rather than destroyed.
    /// </summary>
    public P_Friend[] FBList;
    public Sprite defaultImg;

    Toggle GoodF;
    Toggle BadF;
    Toggle FBF;

    /// <summary>
    /// Zero-based page of the friend list now on screen. For server lists setFriendList takes it
    /// from the reply; for the FB list the page buttons change it locally.
    /// </summary>
    int friendPage;
    GameObject friendPageUp;
    GameObject friendPageDown;
    /// <summary>
    /// Page size used only by the FB list paging maths in FBFriendPageShow; server lists are paged
    /// by the server.
    /// </summary>
    int friendPage_Max = 17;    //一頁顯示 17筆好友

    /// <summary>
    /// Which list the friend view shows. The toggles set it, and paging and the post-edit refresh
    /// read it to request the same list again.
    /// </summary>
    friendPageType friendType = friendPageType.init;

    //player search view
    GameObject searchObj;
    InputField searchPlayerInput;
    InputField addPlayerInput;

    //fb
    GameObject inviteFBObject;
    /// <summary>
    /// Copy of FB_Manager's friend list taken when the FB toggle is selected; FBFriendPageShow
    /// slices pages out of it.
    /// </summary>
    List<FBFriendData> fbfriendList = new List<FBFriendData>();

    //friend info view
    GameObject friendinfo;
    Text friendinfoAccountTxt;
    Text friendinfoNicknameTxt;
    /// <summary>
    /// Account that the friend info dialog shows and that its message, add, block and delete
    /// buttons act on. A search hit or onResponseToPlayer sets it.
    /// </summary>
    public string friendinfoAccout;
    public string friendinfoNickname;

    //message
    public GameObject messageBox;
    InputField setInputmessage;
    Text messageTitle;
    GameObject messageBoxOK;
    GameObject messageBoxResponse;
    /// <summary>
    /// Sender of the message shown in read mode, kept so the response button can address the reply
    /// to them.
    /// </summary>
    string messageAccout;
    string messagenickname;

    //draw box
    public GameObject drawCoinBox;
    Text drawCoinContents;

    /// <summary>
    /// Field 0 of a type 3 message, sent back as an int by drawCoin or returnDrawCoin together with
    /// the accept or return choice.
    /// </summary>
    string drawCoinNo;
    string drawCoinAccout;
    string drawCoinNickname;

    //loading bar
    float loadingPerc = 0f;

    //Editor
    GameObject editorView;
    Image editorImg;
    Text editorID;
    Text editorLV;
    Text editorEXP;
    Text editorNeedGold;
    InputField editorName;
    InputField editorOldPassword;
    InputField editorNewPassword;
    InputField editorRepeat;

    //activity
    GameObject activityObj;
    Text contentTxt;
    Image advertImg;
    Transform activityBtnParent;
    Transform activityBtn;
    /// <summary>
    /// Parsed activity feed. Name, Content, Event, EventContent and Picture are parallel lists, all
    /// indexed by the selected entry.
    /// </summary>
    ActivityData mActivityData;
    int activitySelectIndex = 0;
    /// <summary>
    /// The selected activity's '|'-separated event codes. Element i drives action button i, and
    /// element i of activityEventContent is that action's argument.
    /// </summary>
    string[] activityEvent;
    string[] activityEventContent;
    List<Transform> activityEventBtn = new List<Transform>();
    /// <summary>
    /// Maps an event code to the caption of an action button. A code missing from this table makes
    /// the dictionary lookup in onClickActivitySelectBtn throw KeyNotFoundException. computeEvent
    /// handles the same five codes.
    /// </summary>
    Dictionary<string, string> compEventText = new Dictionary<string, string>()
    {
        {"1","活動詳情" },
        {"2","立即參加"},
        {"3","立即評價"},
        {"4","立即分享"},
        {"5","立即開始" }
    };


    //cat
    GameObject cashObj;
    GameObject catObj;
    GameObject prayObj;
     

    Text currentCatMoney;
    Text currentCatMoney1;
    Text CatBtnTxt;
    Text whiteCat;
    Text pinkCat;
    Text goldenCat;
    GameObject catMessageObj;


    //pray
    Text prayLevelTxt;
    Text prayMoneyTxt;

    /// <summary>
    /// One-shot flag. openCatView shows the panel only while it is set and clears it, so other
    /// cat-data replies only refresh the button text.
    /// </summary>
    public bool isOpenCatView = false;

    /// <summary>
    /// Indexed directly by the level number in a prayer result. Index 0 is empty, so levels 1 to 5
    /// map to the five labels.
    /// </summary>
    string[] prayLevel = { string.Empty, "大吉", "中吉", "小吉", "吉", "末吉" };

    //𨪜到
    GameObject DailySigninObj;
    Text dailylevel;
    Text dailyVip;
    Text dailyVipTime;
    Text dailyCount;
    Image dailyImgCount;

    /// <summary>
    /// CheckDailySignin fills both values: the last nonzero reward ID in dailySigninData, and the
    /// count of leading nonzero entries.
    /// </summary>
    int dailyRewardID = 0;
    int dailyNumber = 0;
    /// <summary>
    /// When set, CheckDailySignin shows the sign-in panel even if today's reward pop-up has already
    /// been shown.
    /// </summary>
    public bool isOpenDailySignView = false;

    //entertainnumber

    //招待序號

    Transform entertainobj;
    Transform p01Obj;
    Transform p02Obj;
    InputField enterNubmerTxt;
    InputField enterTainCodeTxt;

    Text selfTainCodeTxt;

    /// <summary>
    /// ClipBoardManager is initialised lazily on the first copy and only once per lobby instance.
    /// </summary>
    bool isClipBoardinit = false;

    //配獎公告
    public GameObject gameIssueViewObj;

    //viewStatue
    public OpenViewStatus viewStatus = OpenViewStatus.start;

    //rank
    GameObject rankObj;

    /// <summary>
    /// Guards the one-time listener binding in onGameIssueBtn, so reopening the view does not stack
    /// duplicate handlers.
    /// </summary>
    bool isFirstOpenGameIssue = true;

    /// <summary>
    /// Weekly board rows in server order. Pages of ten are read from it by index and never
    /// re-sorted.
    /// </summary>
    List<RankData> lRankData = new List<RankData>();
    /// <summary>
    /// Ten row slots shared by the weekly and game boards. Page maths on both boards assume ten
    /// rows per page.
    /// </summary>
    RankObj[] aRankObjs = new RankObj[10];
    /// <summary>
    /// The player's weekly rank, taken from the third ':' field. A positive value shows the self
    /// panel and a negative value shows the no-rank panel; zero shows neither.
    /// </summary>
    int selfrank = -1;
    /// <summary>
    /// Zero-based index of the last weekly page, used as the wrap point by rank_nextPage and
    /// rank_upPage.
    /// </summary>
    int leaderTotalPageCount = 0;

    /// <summary>
    /// True while the weekly board is on screen. Both toggles and both list page buttons branch on
    /// it.
    /// </summary>
    bool isLeaderFlog = true;
    Toggle gameRankToggle;
    Toggle leaderRankToggle;

    /// <summary>
    /// Current weekly page, kept while the game board is shown so switching back returns to it.
    /// </summary>
    int _rankIndex = 0;

    List<GameRankData> lGameRankData = new List<GameRankData>();
    /// <summary>
    /// Page within the current event board, and (_gameRankType) which event board in lGameRankData
    /// is shown.
    /// </summary>
    int _gameRankIndex = 0;
    int _gameRankType = 0;

    Text titleTxt;
    Button titleUPBtn;
    Button titleDownBtn;
    GameObject rankself;
    GameObject rankNoRank; 

    //VIP
    GameObject VIPViewObj;
    Text VIPLevel;
    Text VIPLevel1;
    Text messageVIPLevel;
    Text messageVIPLevel1;

    Image levelExp;
    Text levelExpTxt;
    Text levelExpTxt1;

    Image MeglevelExp;
    Text MeglevelExpTxt;
    Text MeglevelExpTxt1;

    /// <summary>
    /// The ten VIP gift buttons. Button i claims gift number i + 11 and is matched to item number
    /// 3011 + i in setGiftBtn.
    /// </summary>
    Button[] giftBtn = new Button[10];
    Text[] logTxt = new Text[3];
    #endregion

    public void AudioFlag(bool isPlay)
    {
    }
    /// <summary>
    /// Awake runs before any Start, so the platform state already reads inLobby when other objects
    /// start.
    /// </summary>
    void Awake()
    {
        P_GameCtrl.instance.state = P_GameCtrl.PlatformState.inLobby;
    }
    /// <summary>
    /// Puts the loading bar at half, binds the menu buttons and registers this object as
    /// P_GameCtrl.lobby so replies can reach it. It then subscribes to mail changes and asks for
    /// jackpot and cat-pot data.
    /// </summary>
    void Start()
    {
        P_GameCtrl.instance.UpdateLoadingBar(0.5f);
        addBtnListener();
        P_GameCtrl.instance.lobby = this;
        PlatformData.onSetMail += onUpdateMailState;
        Network.instance.C2S_GetJackPoint();
        Network.instance.C2S_TriggerEvent(200003, 99, string.Empty);           //聚寶盆取得資料要求
    }

    void Update()
    {
    }

    /// <summary>
    /// Polls once per frame until PlatformData reports that player info has arrived, so the HUD is
    /// never filled from unset values. setDataPlayerObj starts it.
    /// </summary>
    IEnumerator checkPlayerData()
    {
        while (!PlatformData.instance.isPlayerInfo)
        {
            yield return null;
        }
        upDataPlayerInfo();
    }
    /// <summary>
    /// Tweens the VIP, level and coin values up from zero and fills the experience bar. It then
    /// completes the loading bar and hands control to P_GameCtrl.checkPlayerEvent.
    /// </summary>
    void upDataPlayerInfo()
    {
        P_TweenTxt.valueTo(VIPTxt, 0, Convert.ToInt64(PlatformData.instance.VIPLV), 0.5f);
        P_TweenTxt.valueTo(LvTxt, 0, Convert.ToInt64(PlatformData.instance.LEVEL), 0.5f);
        P_TweenTxt.valueTo(coinTxt, 0, Convert.ToInt64(PlatformData.instance.GPOINT), 2f);

        // Fill is EXP over NEXT_EXP; for example EXP 250 with NEXT_EXP 1000 gives 0.25.
        ExpBar.fillAmount = Convert.ToSingle(PlatformData.instance.EXP) / Convert.ToSingle(PlatformData.instance.NEXT_EXP);
        // The cast truncates, so a fill of 0.25 shows "25%" and 0.999 shows "99%".
        ExpBarPerc.text = ((int)(ExpBar.fillAmount * 100)).ToString() + "%";

        P_GameCtrl.instance.UpdateLoadingBar(1f);

        P_GameCtrl.instance.checkPlayerEvent();
    }

    /// <summary>
    /// P_GameCtrl hands over the HUD widgets here. upDatePlayerMoney and upDataPlayerInfo use these
    /// fields, so this must run before either of them.
    /// </summary>
    public void setDataPlayerObj(GameObject _vipTxt, GameObject _lv, GameObject _coinTxt, Image _Expbar, Text _expBarPerc)
    {
        VIPTxt = _vipTxt;
        LvTxt = _lv;
        coinTxt = _coinTxt;
        ExpBar = _Expbar; ExpBarPerc = _expBarPerc;

        StartCoroutine("checkPlayerData");
    }


    /// <summary>
    /// Waits 1.2 seconds, then tweens the coin text from OLDGPOINT to GPOINT, but only if they
    /// differ. The VIP text is set directly with no tween.
    /// </summary>
    public IEnumerator upDatePlayerMoney()
    {
        yield return new WaitForSeconds(1.2f);
        if (PlatformData.instance.OLDGPOINT != PlatformData.instance.GPOINT)
        {
            P_TweenTxt.valueTo(coinTxt, Convert.ToInt64(PlatformData.instance.OLDGPOINT), Convert.ToInt64(PlatformData.instance.GPOINT), 0.5f);
        }
        VIPTxt.GetComponent<Text>().text = PlatformData.instance.VIPLV;
    }

    /// <summary>
    /// Binds the info menu buttons once, at Start. The paths must match the scene hierarchy,
    /// because FindChild returns null for a missing child and the following GetComponent call then
    /// throws.
    /// </summary>
    void addBtnListener()
    {
        infoSelectObj = transform.Find("InfoSelect").gameObject;

        string path = "InfoSelect/InfoItemScroll/Grid/";
        transform.FindChild(path + "VIPBtn").GetComponent<Button>().onClick.AddListener(onOpenVIPBtn);
        transform.FindChild(path + "MailBtn").GetComponent<Button>().onClick.AddListener(onOpenMailBtn);
        transform.FindChild(path + "FriendBtn").GetComponent<Button>().onClick.AddListener(onOpenFriendBtn);
        transform.FindChild(path + "EnternumberBtn").GetComponent<Button>().onClick.AddListener(onOpenEnternumberBtnBtn);
        transform.FindChild(path + "EventInfoBtn").GetComponent<Button>().onClick.AddListener(onOpenEventInfoBtn);
        transform.FindChild(path + "MusicOnOffBtn").GetComponent<Button>().onClick.AddListener(onMusicOnOffBtn);
        transform.FindChild(path + "GameIssueBtn").GetComponent<Button>().onClick.AddListener(onGameIssueBtn);
        transform.FindChild(path + "ContactServiceBtn").GetComponent<Button>().onClick.AddListener(onContactServiceBtn);
        transform.FindChild(path + "FantacyUrlBtn").GetComponent<Button>().onClick.AddListener(onFantacyUrlBtn);
        transform.FindChild(path + "GoldenUrlBtn").GetComponent<Button>().onClick.AddListener(onGoldenUrlBtn);

        transform.FindChild("InfoSelect/PI/icon/Image").GetComponent<Button>().onClick.AddListener(editorNicknameOrPassword);
    }



    #region 個人資料

    /// <summary>
    /// The first call caches the info widgets, using playerName as the has-cached marker, and
    /// starts the avatar download. Every call then refreshes all fields from PlatformData.
    /// </summary>
    public void onOpenInfoSelect()
    {
        Debug.Log("Lobby onOpenInfoSelect");
        if (!playerName)
        {
            playerName = transform.FindChild("InfoSelect/PI/Name").GetComponent<Text>();
            LvinfoTxt = transform.FindChild("InfoSelect/PI/LV").GetComponent<Text>();
            LvinfoPerc = transform.FindChild("InfoSelect/PI/LV/Perc").GetComponent<Image>();
            VipinfoTxt = transform.FindChild("InfoSelect/PI/VIP").GetComponent<Text>();
            VipinfoPerc = transform.FindChild("InfoSelect/PI/VIP/Perc").GetComponent<Image>();
            GoldeninfoTxt = transform.FindChild("InfoSelect/PI/GVIP/GVIP").GetComponent<Text>();
            GoldinfoTxt = transform.FindChild("InfoSelect/PI/GOLD/Text").GetComponent<Text>();
            mailMark = transform.FindChild("InfoSelect/InfoItemScroll/Grid/MailBtn/Text").gameObject;
            mailMarkTxt = transform.FindChild("InfoSelect/InfoItemScroll/Grid/MailBtn/Text").GetComponent<Text>();

            StartCoroutine("showIcon");
        }

        playerName.text = PlatformData.instance.NICKNAME;

        long gpoint = Convert.ToInt64(PlatformData.instance.GPOINT);
        long cash = Convert.ToInt64(PlatformData.instance.FPOINT) > 0 ? Convert.ToInt64(PlatformData.instance.FPOINT) : 0;
        LvinfoTxt.text = PlatformData.instance.messageData.GetMessage("Lobby_LV") + PlatformData.instance.LEVEL;
        LvinfoPerc.fillAmount = Convert.ToSingle(PlatformData.instance.EXP) / Convert.ToSingle(PlatformData.instance.NEXT_EXP);

        VipinfoTxt.text = PlatformData.instance.messageData.GetMessage("Lobby_VIP") + PlatformData.instance.VIPLV;
        // Picks the threshold of the next VIP level, clamped to the last entry. For example, with
        // 11 thresholds, VIP 3 uses index 4, and VIP 10 or higher uses index 10.
        int index = int.Parse(PlatformData.instance.VIPLV) >= PlatformData.instance.VIP_LEVEL_UP_VALUES.Length - 1 ?
                        PlatformData.instance.VIP_LEVEL_UP_VALUES.Length - 1 : int.Parse(PlatformData.instance.VIPLV) + 1;
        VipinfoPerc.fillAmount = Convert.ToSingle(PlatformData.instance.VIPEXP) / PlatformData.instance.VIP_LEVEL_UP_VALUES[index];
        GoldeninfoTxt.text = PlatformData.instance.messageData.GetMessage("Lobby_GVIP") + "0";
        // The "###,#0" format groups digits: 1234567 becomes "1,234,567" and 0 stays "0".
        GoldinfoTxt.text = gpoint.ToString("###,#0");

        //mail
        if (PlatformData.instance.getMailCount() > 0)
        {
            mailMark.SetActive(true);
            mailMarkTxt.text = PlatformData.instance.getMailCount().ToString();
        }
        else
        {
            mailMark.SetActive(false);
        }

        infoSelectObj.SetActive(true);
        // The animator parameter is 1 for sound on and -1 for sound off, the same encoding
        // onMusicOnOffBtn uses.
        musicFlagAni.SetInteger("isOpen", PlatformData.instance.AudioPlayFlag ? 1 : -1);
        Debug.Log("musicFlagAni   : " + PlatformData.instance.AudioPlayFlag);
    }
    /// <summary>
    /// For FB logins only, downloads the profile picture from graphURL/uid/picture and builds a
    /// sprite over the whole texture. Other logins keep the sprite already in the prefab.
    /// </summary>
    IEnumerator showIcon()
    {
        Image icon = transform.FindChild("InfoSelect/PI/icon/PICTUREMASK/PICTURE").GetComponent<Image>();
        if (FB_Manager.inst.isFBLogin)
        {
            WWW www = new WWW(ServerModel.inst.graphURL + "/" + FB_Manager.inst.uid + "/picture");

            yield return www;

            icon.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        }
    }

    /// <summary>
    /// With mail waiting, fetches the next message; otherwise shows the empty-mail text. The
    /// confirm listener is bound once, using mailTxt as the has-cached marker.
    /// </summary>
    void onOpenMailBtn()
    {

        if (PlatformData.instance.getMailCount() > 0)
        {
            getMail();
        }
        else//no mail Messenger
        {
            if (!mailTxt)
            {
                mailTxt = mailView.transform.FindChild("MailTxt").GetComponent<Text>();
                mailView.transform.FindChild("MailConfirm").GetComponent<Button>().onClick.AddListener(checkMail_CloseOrRead);
            }
            mailView.SetActive(true);
            mailTxt.text = PlatformData.instance.messageData.GetMessage("Lobby_Mail_Null");
        }
    }

    /// <summary>
    /// Shows any text in the mail view. It shares the lazy setup of onOpenMailBtn, so whichever
    /// runs first binds the confirm button.
    /// </summary>
    public void setMailMessage(string _msg)
    {
        mailView.SetActive(true);
        if (!mailTxt)
        {
            mailTxt = mailView.transform.FindChild("MailTxt").GetComponent<Text>();
            mailView.transform.FindChild("MailConfirm").GetComponent<Button>().onClick.AddListener(checkMail_CloseOrRead);
        }
        mailTxt.text = _msg;
    }
    /// <summary>
    /// Closing the mail box moves on to the next pending message, so messages are read one at a
    /// time until the count reaches zero and the badge hides. mailMarkTxt is cached by
    /// onOpenInfoSelect.
    /// </summary>
    void checkMail_CloseOrRead()
    {
        mailView.SetActive(false);
        mailMarkTxt.text = PlatformData.instance.getMailCount().ToString();
        if (PlatformData.instance.getMailCount() > 0)
        {
            getMail();
        }
        else
        {
            mailMark.SetActive(false);
        }
    }

    /// <summary>
    /// A positive MAIL_COUNT means messages are still held on the server, so they are requested.
    /// Otherwise a locally held message from getMessageData is shown through getMessageEvent, and
    /// the badge hides once the local count is zero.
    /// </summary>
    void getMail()
    {

        if (PlatformData.instance.MAIL_COUNT > 0)
        {
            Network.instance.C2S_GetMessage();
        }
        else
        {
            MessageData md = PlatformData.instance.getMessageData();
            getMessageEvent(md.accout, md.name, md.message, md.type);
            if (PlatformData.instance.getMailCount() == 0)
            {
                mailMark.SetActive(false);
            }
        }
    }


    /// <summary>
    /// The first open caches the friend widgets, wires the toggles, paging, search and invite
    /// buttons, and loads the good-friend list at page 0. Later opens only show the view, leaving
    /// the last list on screen.
    /// </summary>
    void onOpenFriendBtn()
    {

        friednView.SetActive(true);
        if (GoodF == null)
        {
            GoodF = friednView.transform.FindChild("GoodF").GetComponent<Toggle>();
            GoodF.onValueChanged.AddListener(onGoodF_value);
            BadF = friednView.transform.FindChild("BadF").GetComponent<Toggle>();
            BadF.onValueChanged.AddListener(onBadF_value);
            FBF = friednView.transform.FindChild("FBF").GetComponent<Toggle>();
            FBF.onValueChanged.AddListener(onFBF_value);


            friendPageUp = friednView.transform.FindChild("PageUp").gameObject;
            friendPageUp.GetComponent<Button>().onClick.AddListener(onFriendPageUp);
            friendPageDown = friednView.transform.FindChild("PageDown").gameObject;
            friendPageDown.GetComponent<Button>().onClick.AddListener(onFriendPageDown);

            friednView.transform.FindChild("FriendSearch").GetComponent<Button>().onClick.AddListener(onOpenSearchPlayer);
            searchObj = friednView.transform.FindChild("SearchObj").gameObject;

            //見友對話框
            friendinfo = friednView.transform.FindChild("FriendInfo").gameObject;

            inviteFBObject = friednView.transform.FindChild("InviteFB").gameObject;

            //binding function
            if (!FB_Manager.inst.isFBLogin)
            {
                inviteFBObject.SetActive(false);
            }
            else
            {
                inviteFBObject.GetComponent<Button>().onClick.AddListener(FB_Manager.inst.InviteFriend);


            }
            searchObj.SetActive(false);
            friendinfo.SetActive(false);
            // Requests the good list directly instead of through the toggle, so the first open
            // loads a list whatever the toggle's state.
            onGoodF_value(true);
        }
    }


    /// <summary>
    /// Calls with false, sent when a toggle is deselected, are ignored, so only the newly selected
    /// list sends a request. Each selection restarts at page 0.
    /// </summary>
    private void onGoodF_value(bool _isSelected)
    {
        Debug.Log("onGoodF_value" + _isSelected);
        if (_isSelected)
        {
            friendType = friendPageType.good;
            Network.instance.C2S_GetUserList((int)friendType, 0);
        }
    }
    private void onBadF_value(bool _isSelected)
    {
        Debug.Log("onBadF_value" + _isSelected);
        if (_isSelected)
        {
            friendType = friendPageType.bad;
            Network.instance.C2S_GetUserList((int)friendType, 0);
        }

    }

    /// <summary>
    /// The FB list comes from FB_Manager rather than the server, so selecting it resets the page to
    /// 0 and draws at once.
    /// </summary>
    void onFBF_value(bool _isSelected)
    {
        Debug.Log("onFBF_value" + _isSelected);
        if (_isSelected)
        {
            friendType = friendPageType.FB;
            friendPage = 0;

            fbfriendList = FB_Manager.inst.getFBFriendList();
            FBFriendPageShow(friendPage);
        }
    }

    /// <summary>
    /// Page p shows entries p×17 onwards. With 40 friends, page 2 fills 40 − 34 = 6 rows (entries
    /// 34–39) and hides the rest. Down stays hidden because 40 − 51 is not positive, and up shows
    /// because p ≠ 0. On page 1, 40 − 34 &gt; 0, so down shows.
    /// </summary>
    void FBFriendPageShow(int _page)
    {
        for (int index = 0; index < FBList.Length; index++)
        {
            if (index < fbfriendList.Count - _page * friendPage_Max)
            {
                FBList[index].gameObject.SetActive(true);
                FBList[index].setFriendData(fbfriendList[index + _page * friendPage_Max].name, fbfriendList[index + _page * friendPage_Max].id);
                // Each visible row loads its photo asynchronously in a coroutine on this object,
                // so the text appears before the image.
                StartCoroutine(FBList[index].setPhotoImg(fbfriendList[index + _page * friendPage_Max].url));
            }
            else
            {
                FBList[index].gameObject.SetActive(false);
            }
        }

        friendPageDown.SetActive(false);
        friendPageUp.SetActive(false);
        if (fbfriendList.Count - (_page + 1) * friendPage_Max > 0)
        {
            friendPageDown.SetActive(true);
        }
        if (_page != 0)
        {
            friendPageUp.SetActive(true);
        }
    }

    /// <summary>
    /// Reply handler for user lists. Channel 0 is a search result and goes to searchPlayerSucceed.
    /// Otherwise rows are '\n'-separated, fields are '\t'-separated, field 1 is the account and
    /// field 2 is the nickname.
    /// </summary>
    public void setFriendList(int _channel, int _total, int _page, int _totalPage, string _playerList)
    {
        if (_channel.Equals(0))
        {
            searchPlayerSucceed(_playerList);
            return;
        }

        friendPage = _page;
        string[] PlayerList = _playerList.Split('\n');
        // Splitting an empty string still yields one empty element, so this flag hides every row
        // when the list is empty.
        bool flag = !_playerList.Equals(string.Empty);
        Sprite _sprite = defaultImg;
        for (int index = 0; index < FBList.Length; index++)
        {

            if (index < PlayerList.Length && flag)
            {
                FBList[index].gameObject.SetActive(true);
                string[] player_accoutnData = PlayerList[index].Split('\t');
                // Accounts containing "@FB" fetch their picture from the graph URL using the part
                // before '@'. Other accounts show defaultImg.
                if (player_accoutnData[1].Contains("@FB"))
                {
                    FBList[index].setFriendData(player_accoutnData[2], player_accoutnData[1]);
                    StartCoroutine(FBList[index].setPhotoImg(ServerModel.inst.graphURL + "/" + player_accoutnData[1].Split('@')[0] + "/picture"));
                }
                else
                {
                    FBList[index].setFriendData(player_accoutnData[2], player_accoutnData[1], _sprite);
                }
            }
            else
            {
                FBList[index].gameObject.SetActive(false);
            }
        }

        // Zero or one page hides both arrows; the first page shows only down, and the last page
        // shows only up. For example, totalPage 3 with page 2 gives 2 + 1 == 3, so only up shows.
        if (_totalPage == 1 || _totalPage == 0)
        {
            friendPageUp.SetActive(false);
            friendPageDown.SetActive(false);
        }
        else
        {
            if (_page == 0)
            {
                friendPageUp.SetActive(false);
                friendPageDown.SetActive(true);
            }
            else if (_page + 1 == _totalPage)
            {
                friendPageUp.SetActive(true);
                friendPageDown.SetActive(false);
            }
            else
            {
                friendPageUp.SetActive(true);
                friendPageDown.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Server lists request the neighbouring page, and the redraw and the friendPage update happen
    /// in setFriendList when the reply arrives. The FB list steps friendPage itself and redraws at
    /// once. The arrows are hidden at the ends, which keeps the page in range.
    /// </summary>
    void onFriendPageUp()
    {
        if (friendType != friendPageType.FB)
        {
            Network.instance.C2S_GetUserList((int)friendType, friendPage - 1);
        }
        else {
            FBFriendPageShow(--friendPage);
        }
    }
    void onFriendPageDown()
    {
        if (friendType != friendPageType.FB)
        {
            Network.instance.C2S_GetUserList((int)friendType, friendPage + 1);
        }
        else {
            FBFriendPageShow(++friendPage);
        }
    }

    /// <summary>
    /// Shows the search panel. Its inputs and buttons are bound on the first open only, using
    /// searchPlayerInput as the has-cached marker.
    /// </summary>
    void onOpenSearchPlayer()
    {
        searchObj.SetActive(true);
        if (searchPlayerInput == null)
        {
            searchPlayerInput = searchObj.transform.FindChild("searchPlayer").GetComponent<InputField>();
            addPlayerInput = searchObj.transform.FindChild("AddPlayer").GetComponent<InputField>();

            searchObj.transform.FindChild("searchBTN").GetComponent<Button>().onClick.AddListener(onSearchPlayer);
            searchObj.transform.FindChild("AddPlayerBTN").GetComponent<Button>().onClick.AddListener(onAddPlayerToFriend);
        }
    }
    /// <summary>
    /// The search goes out with channel 0. setFriendList routes channel-0 replies to
    /// searchPlayerSucceed.
    /// </summary>
    void onSearchPlayer()
    {
        Debug.Log("onSearchPlayer   :" + searchPlayerInput.text);
        Network.instance.C2S_Search(Convert.ToChar(0), searchPlayerInput.text);
    }
    /// <summary>
    /// Takes the first row whose account or nickname exactly equals the typed text. An empty reply
    /// returns without opening anything. If no row matches, the dialog opens with whatever
    /// friendinfoAccout and friendinfoNickname already held.
    /// </summary>
    void searchPlayerSucceed(string _playerList)
    {
        if (_playerList.Equals(string.Empty))
            return;
        string[] PlayerList = _playerList.Split('\n');
        for (int index = 0; index < PlayerList.Length; index++)
        {
            string[] _asdf = PlayerList[index].Split('\t');
            if (_asdf[1].Equals(searchPlayerInput.text) || _asdf[2].Equals(searchPlayerInput.text))
            {
                friendinfoAccout = _asdf[1];
                friendinfoNickname = _asdf[2];
                break;
            }
        }
        onOpenFriendInfoPage();
    }

    void onAddPlayerToFriend()
    {
        addPlayerToFriend(addPlayerInput.text);
    }

    /// <summary>
    /// The two flags of C2S_ModifyFriend, as used by these four wrappers: the first is add (1) or
    /// remove (0), the second is friend list (1) or block list (0).
    /// </summary>
    void addPlayerToFriend(string _value)
    {
        Network.instance.C2S_ModifyFriend(Convert.ToChar(1), Convert.ToChar(1), _value);
    }
    void deletePlayerToFriend(string _value)
    {
        Network.instance.C2S_ModifyFriend(Convert.ToChar(0), Convert.ToChar(1), _value);
    }
    void addPlayerToEnemy(string _value)
    {
        Network.instance.C2S_ModifyFriend(Convert.ToChar(1), Convert.ToChar(0), _value);
    }
    void deletePlayerToEnemy(string _value)
    {
        Network.instance.C2S_ModifyFriend(Convert.ToChar(0), Convert.ToChar(0), _value);
    }

    /// <summary>
    /// After an add or delete reply, re-requests the current page of the current list so the change
    /// appears. Before any list has loaded (init) it does nothing.
    /// </summary>
    public void onSucceedAddOrDeletePlayer()
    {
        if (friendType == friendPageType.init)
            return;
        Network.instance.C2S_GetUserList((int)friendType, friendPage);
    }

    //見友對話框
    public void onOpenFriendInfoPage()
    {
        // The text widgets and five button listeners are bound on the first open only; both texts
        // are refreshed from the friendinfo fields on every open.
        friendinfo.SetActive(true);
        if (friendinfoAccountTxt == null)
        {
            friendinfoAccountTxt = friendinfo.transform.FindChild("accout/Text").GetComponent<Text>();
            friendinfoNicknameTxt = friendinfo.transform.FindChild("nickname/Text").GetComponent<Text>();

            friendinfo.transform.FindChild("message").GetComponent<Button>().onClick.AddListener(onFriendInfoSetMessage);
            friendinfo.transform.FindChild("addFriend").GetComponent<Button>().onClick.AddListener(onFriendInfoAddFriend);
            friendinfo.transform.FindChild("addBad").GetComponent<Button>().onClick.AddListener(onFriendInfoAddBad);
            friendinfo.transform.FindChild("delete").GetComponent<Button>().onClick.AddListener(onFriendInfoDelete);
            friendinfo.transform.FindChild("remit").GetComponent<Button>().onClick.AddListener(onFriendInfoRemit);
        }

        friendinfoAccountTxt.text = friendinfoAccout;
        friendinfoNicknameTxt.text = friendinfoNickname;
    }

    /// <summary>
    /// Compose mode: OK is visible, the response button is hidden and the input is editable. The
    /// title names the friend the message will go to.
    /// </summary>
    void onFriendInfoSetMessage()
    {
        messageBoxCheck();
        messageBoxOK.SetActive(true);
        messageBoxResponse.SetActive(false);
        setInputmessage.enabled = true;
        messageTitle.text = PlatformData.instance.messageData.GetMessage("Lobby_Message_To") + " [ " + friendinfoNickname + " ] ";
    }
    /// <summary>
    /// Shared by compose and read modes. It binds the OK and response buttons once and clears the
    /// input on each call.
    /// </summary>
    void messageBoxCheck()
    {
        messageBox.SetActive(true);
        if (setInputmessage == null)
        {
            setInputmessage = messageBox.transform.FindChild("setInputmessage").GetComponent<InputField>();
            messageTitle = messageBox.transform.FindChild("title").GetComponent<Text>();
            messageBoxOK = messageBox.transform.FindChild("OK").gameObject;
            messageBoxOK.GetComponent<Button>().onClick.AddListener(onSetmessageToPlayer);
            messageBoxResponse = messageBox.transform.FindChild("response").gameObject;
            messageBoxResponse.GetComponent<Button>().onClick.AddListener(onResponseToPlayer);
        }
        setInputmessage.text = string.Empty;
    }
    /// <summary>
    /// Sends to friendinfoAccout, which onResponseToPlayer sets to the sender when replying.
    /// </summary>
    void onSetmessageToPlayer()
    {
        Debug.Log("onSetmessageToPlayer  : " + friendinfoAccout + "   " + setInputmessage.text);
        Network.instance.C2S_SendMessage(friendinfoAccout, setInputmessage.text);
        messageBox.SetActive(false);
    }

    /// <summary>
    /// Turns read mode into compose mode by copying the sender into the friendinfo fields, so OK
    /// then sends the reply to them.
    /// </summary>
    void onResponseToPlayer()
    {
        setInputmessage.text = string.Empty;
        friendinfoNickname = messagenickname;
        friendinfoAccout = messageAccout;
        onFriendInfoSetMessage();
    }
    /// <summary>
    /// Type 3 is a transfer notice split on '#': field 0 becomes drawCoinNo, and fields 1–3 fill
    /// the lines under the DrawCoinTime, DrawCoinNickname and DrawCoinNumber labels. Fewer than
    /// four fields throws IndexOutOfRangeException. Every other type opens the message box in read
    /// mode.
    /// </summary>
    public void getMessageEvent(string _ID, string _name, string _message, int _type)
    {
        if (_type == 3)
        {
            drawCoinBoxCheck();
            string[] message = _message.Split('#');
            drawCoinContents.text =
                PlatformData.instance.messageData.GetMessage("Lobby_Message_DrawCoinTime") + message[1] + "\n" +
                PlatformData.instance.messageData.GetMessage("Lobby_Message_DrawCoinNickname") + message[2] + "\n" +
                PlatformData.instance.messageData.GetMessage("Lobby_Message_DrawCoinNumber") + message[3];
            drawCoinNo = message[0];
            drawCoinAccout = _ID;
            drawCoinNickname = _name;
        }
        else
        {
            messageBoxCheck();
            // Type 1 messages hide the response button; any other non-transfer type allows a
            // reply.
            if (_type == 1)
            {
                messageBoxResponse.SetActive(false);
            }
            else
            {
                messageBoxResponse.SetActive(true);
            }
            Debug.Log("_message  " + _type + "    " + _message);
            messageBoxOK.SetActive(false);
            setInputmessage.text = _message;
            // Disabling the input field makes the received text read-only.
            setInputmessage.enabled = false;
            messagenickname = _name;
            messageAccout = _ID;
            messageTitle.text = PlatformData.instance.messageData.GetMessage("Lobby_Message_From") + " [ " + _name + " ] ";
        }
    }

    /// <summary>
    /// Handler for PlatformData.onSetMail. mailMark stays null until the info menu has opened once,
    /// so badge updates before that are skipped.
    /// </summary>
    void onUpdateMailState()
    {
        if (mailMark == null)
        {
            return;
        }
        if (PlatformData.instance.getMailCount() > 0)
        {
            mailMark.SetActive(true);
            mailMarkTxt.text = PlatformData.instance.getMailCount().ToString();
        }
        else
        {
            mailMark.SetActive(false);
        }
    }
    void onFriendInfoAddFriend()
    {
        friendinfo.SetActive(false);
        addPlayerToFriend(friendinfoAccout);
    }
    void onFriendInfoAddBad()
    {
        friendinfo.SetActive(false);
        addPlayerToEnemy(friendinfoAccout);
    }
    /// <summary>
    /// Removes the account from whichever list holds it, checking the good list first. If it is in
    /// neither, nothing is sent and the dialog just closes.
    /// </summary>
    void onFriendInfoDelete()
    {
        if (PlatformData.instance.hasTheGoodFriend(friendinfoAccout))
        {
            deletePlayerToFriend(friendinfoAccout);
        }
        else if (PlatformData.instance.hasTheBadFriend(friendinfoAccout))
        {
            deletePlayerToEnemy(friendinfoAccout);
        }
        friendinfo.SetActive(false);
    }



    /// <summary>
    /// Shows the transfer box. The contents text, title and both buttons are bound on the first
    /// call only.
    /// </summary>
    void drawCoinBoxCheck()
    {
        drawCoinBox.SetActive(true);
        if (drawCoinContents == null)
        {
            drawCoinContents = drawCoinBox.transform.FindChild("contents").GetComponent<Text>();
            drawCoinBox.transform.FindChild("title").GetComponent<Text>().text = PlatformData.instance.messageData.GetMessage("Lobby_Message_DrawCoinTitle");
            drawCoinBox.transform.FindChild("drawCoin").GetComponent<Button>().onClick.AddListener(drawCoin);
            drawCoinBox.transform.FindChild("returnCoin").GetComponent<Button>().onClick.AddListener(returnDrawCoin);
        }
    }
    /// <summary>
    /// Replies 1 to accept the transfer; returnDrawCoin replies 0 for the same number. drawCoinNo
    /// must parse as an int, or int.Parse throws.
    /// </summary>
    void drawCoin()
    {
        Network.instance.C2S_RemitRet(int.Parse(drawCoinNo), 1);
        drawCoinBox.SetActive(false);
    }
    void returnDrawCoin()
    {
        Network.instance.C2S_RemitRet(int.Parse(drawCoinNo), 0);
        drawCoinBox.SetActive(false);
    }
    void onFriendInfoRemit()
    {
        friendinfo.SetActive(false);
    }

    void onOpenVIPBtn()
    {
        openVIPView();
    }

    //event info
    void onOpenEventInfoBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_Question"));
    }

    //music on/off
    void onMusicOnOffBtn()
    {
        // Flips the stored audio flag, moves the switch animation to match and pauses or resumes
        // every AudioSource through AudioListener.pause.
        PlatformData.instance.AudioPlayFlag = !PlatformData.instance.AudioPlayFlag;
        musicFlagAni.SetInteger("isOpen", PlatformData.instance.AudioPlayFlag ? 1 : -1);
        AudioListener.pause = !PlatformData.instance.AudioPlayFlag;
    }

    //contack Service
    void onContactServiceBtn()
    {
        UnityEngine.Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_Customer_Service"));
    }

    //fantacy Url
    void onFantacyUrlBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_ParadiseWeb"));
    }
    void onGoldenUrlBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_GoldenWeb"));
    }
    /// <summary>
    /// onSetMail is a static event, so without this unsubscribe it would keep calling into the
    /// destroyed lobby.
    /// </summary>
    private void OnDestroy()
    {
        PlatformData.onSetMail -= onUpdateMailState;
    }

    #endregion

    #region Editor
    /// <summary>
    /// Only asks the server to open the edit form. openEditorView takes the required gold value
    /// when the editor is shown.
    /// </summary>
    void editorNicknameOrPassword()
    {
        Network.instance.C2S_OpenEditForm();
    }
    /// <summary>
    /// The first call loads the editor prefab asynchronously from the lobby bundle; later calls
    /// reuse the instance. _value is shown as the required gold.
    /// </summary>
    public void openEditorView(int _value)
    {
        if (editorView == null)
        {
            StartCoroutine(downloadEditorView(_value));
        }
        else
        {
            editorView.SetActive(true);
            setEditorView(_value);
        }
    }

    /// <summary>
    /// Instantiates the prefab under the lobby at sibling index 10; in UGUI, later siblings draw on
    /// top. The child names must match the prefab, because each FindChild result is used without a
    /// check.
    /// </summary>
    IEnumerator downloadEditorView(int _value)
    {
        yield return StartCoroutine(BaseLoader.instance.Load("lobby.unity3d", "nickname", typeof(GameObject), result =>
        {
            editorView = Instantiate(result.GetAsset<GameObject>());
            editorView.transform.SetParent(transform, false);
            editorView.transform.SetSiblingIndex(10);
            editorEXP = editorView.transform.FindChild("Text (8)").GetComponent<Text>();
            editorID = editorView.transform.FindChild("ID").GetComponent<Text>();
            editorLV = editorView.transform.FindChild("LV").GetComponent<Text>();
            editorImg = editorView.transform.FindChild("icon (1)/PICTUREMASK/PICTURE").GetComponent<Image>();
            editorNeedGold = editorView.transform.FindChild("Text (1)/Text (3)").GetComponent<Text>();

            editorName = editorView.transform.FindChild("InputField").GetComponent<InputField>();
            editorOldPassword = editorView.transform.FindChild("InputField (1)").GetComponent<InputField>();
            editorNewPassword = editorView.transform.FindChild("InputField (2)").GetComponent<InputField>();
            editorRepeat = editorView.transform.FindChild("InputField (3)").GetComponent<InputField>();
            editorView.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(onclickEditor);
            setEditorView(_value);
        }));
    }
    void setEditorView(int _value)
    {
        editorEXP.text = "經驗值：\n" + PlatformData.instance.EXP;
        editorID.text = "帳號: \n" + PlatformData.instance.ID;
        editorLV.text = "等級: \n" + PlatformData.instance.LEVEL;
        // Copies the avatar sprite already shown in the info menu, so the FB picture reuses its
        // earlier download.
        editorImg.sprite = transform.FindChild("InfoSelect/PI/icon/PICTUREMASK/PICTURE").GetComponent<Image>().sprite;
        editorNeedGold.text = _value.ToString();
        // The current nickname goes into the placeholder, so the name field looks filled while its
        // text is still empty.
        editorName.transform.FindChild("Placeholder").GetComponent<Text>().text = PlatformData.instance.NICKNAME;
    }
    /// <summary>
    /// The password checks run only when either password field has text: the old password must
    /// equal the stored playerPassword, and the new one must equal the repeat field. The name's
    /// byte length then has to be 16 or less.
    /// </summary>
    void onclickEditor()
    {
        Debug.Log("onclickEditor");
        if (editorNewPassword.text != string.Empty || editorOldPassword.text != string.Empty)
        {
            if (editorOldPassword.text != PlatformData.instance.playerPassword)
            {
                P_GameCtrl.instance.setMessageBox("舊密碼輸入錯誤!", false, false);
                return;
            }
            else if (editorNewPassword.text != editorRepeat.text)
            {
                P_GameCtrl.instance.setMessageBox("確認新密碼錯誤!", false, false);
                return;
            }
        }

        // The byte count depends on Encoding.Default. Under UTF-8, each CJK character takes three
        // bytes, so six of them (18 bytes) are rejected.
        var sourceBytes = System.Text.Encoding.Default.GetBytes(editorName.text);
        if (sourceBytes.Length > 16)
        {
            P_GameCtrl.instance.setMessageBox("輸入暱稱過長!", false, false);
            return;
        }


        // The success message appears as soon as the request is sent; no reply is awaited here.
        Network.instance.C2S_SaveForm1(editorName.text, editorNewPassword.text);
        editorView.SetActive(false);
        infoSelectObj.SetActive(false);
        P_GameCtrl.instance.setMessageBox("修改成功!", false, false);
        // The stored password changes only when a new one was typed, so later old-password checks
        // compare against the latest value.
        if (editorNewPassword.text != string.Empty)
            PlatformData.instance.playerPassword = editorNewPassword.text.ToString();

        // Clears every field so the next open of the reused editor starts blank.
        editorName.text = string.Empty;
        editorNewPassword.text = string.Empty;
        editorOldPassword.text = string.Empty;
        editorRepeat.text = string.Empty;
    }

    #endregion

    #region activity
    /// <summary>
    /// The first call finds the activity widgets, binds the three action buttons and downloads the
    /// feed; later calls only show the panel. The feed is fetched once per lobby instance.
    /// </summary>
    public void openActivityView()
    {
        if (activityObj == null)
        {
            activityObj = transform.FindChild("activity").gameObject;
            contentTxt = transform.FindChild("activity/content/Text").GetComponent<Text>();
            advertImg = transform.FindChild("activity/advertising/Image").GetComponent<Image>();
            activityBtnParent = transform.FindChild("activity/activity_list/Grid");
            activityBtn = transform.FindChild("activity/activity_list/Grid/item");

            activityEventBtn.Add(transform.FindChild("activity/Button"));
            activityEventBtn.Add(transform.FindChild("activity/Button1"));
            activityEventBtn.Add(transform.FindChild("activity/Button2"));
            transform.FindChild("activity/Button").GetComponent<Button>().onClick.AddListener(onClickActivityEventBtn1);
            transform.FindChild("activity/Button1").GetComponent<Button>().onClick.AddListener(onClickActivityEventBtn2);
            transform.FindChild("activity/Button2").GetComponent<Button>().onClick.AddListener(onClickActivityEventBtn3);

            downloadActivityData();
        }
        else
        {
            activityObj.SetActive(true);
        }
    }

    /// <summary>
    /// GetResponse blocks the calling thread until the server answers and throws WebException on an
    /// error status. JsonUtility maps the body onto ActivityData's public fields.
    /// </summary>
    void downloadActivityData()
    {
        string url = ServerModel.inst.GoldenURL + "/ingame/activity";
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
        request.Method = "GET";
        WebResponse resp = request.GetResponse();

        string responseFromServer = new System.IO.StreamReader(resp.GetResponseStream()).ReadToEnd();
        Debug.Log(responseFromServer);

        mActivityData = JsonUtility.FromJson<ActivityData>(responseFromServer);

        setActivityData();
    }
    /// <summary>
    /// The first entry reuses the template item and later entries are clones of it. Each toggle
    /// starts off, so the listeners bound here only fire on later changes.
    /// </summary>
    void setActivityData()
    {
        for (int index = 0; index < mActivityData.Name.Count; index++)
        {
            int _index = 0;
            // The copy gives each delegate its own index. A for-loop variable is shared across
            // iterations, so capturing index would leave every toggle with the final value.
            _index = index;
            Transform _item = activityBtn;
            if (index != 0)
            {
                _item = Instantiate(activityBtn);
            }

            Toggle _toggle = _item.GetComponent<Toggle>();
            _toggle.isOn = false;
            _item.SetParent(activityBtnParent, false);
            _item.GetComponentInChildren<Text>(true).text = mActivityData.Name[index].ToString();

            _toggle.onValueChanged.AddListener(delegate (bool on)
            {
                if (on)
                {
                    onClickActivitySelectBtn(_index);
                }
            });

        }
        // The list grows by 80 units per entry; five entries give a height of 400.
        activityBtnParent.GetComponent<RectTransform>().sizeDelta = new Vector2(255f, 80 * mActivityData.Name.Count);

        // Turning the template on fires its listener and selects entry 0 before the panel appears.
        activityBtn.GetComponent<Toggle>().isOn = true;
        activityObj.SetActive(true);
    }
    /// <summary>
    /// Shows the selected entry's text, splits its event codes and arguments, sets up the action
    /// buttons and starts loading its picture.
    /// </summary>
    void onClickActivitySelectBtn(int _index)
    {
        activitySelectIndex = _index;
        contentTxt.text = "\n" + mActivityData.Content[_index].ToString();
        activityEvent = mActivityData.Event[_index].Split('|');
        activityEventContent = mActivityData.EventContent[_index].Split('|');

        // Only three action buttons exist. Codes past the third are ignored, and missing ones hide
        // their buttons; for example "1|2" shows buttons 0 and 1 and hides 2.
        for (int index = 0; index < activityEventBtn.Count; index++)
        {
            if (index < activityEvent.Length)
            {
                activityEventBtn[index].gameObject.SetActive(true);
                activityEventBtn[index].FindChild("Text").GetComponent<Text>().text = compEventText[activityEvent[index]];
                activityEventBtn[index].FindChild("Text (1)").GetComponent<Text>().text = compEventText[activityEvent[index]];
            }
            else
            {
                activityEventBtn[index].gameObject.SetActive(false);
            }
        }


        StartCoroutine(activityImage(ServerModel.inst.GoldenURL + "/game_client/event/" + mActivityData.Picture[_index]));
    }

    /// <summary>
    /// Downloads the picture and swaps it in when done, building a sprite over the full texture.
    /// </summary>
    IEnumerator activityImage(string _path)
    {
        WWW _www = new WWW(_path);
        yield return _www;
        advertImg.sprite = Sprite.Create(_www.texture, new Rect(0, 0, _www.texture.width, _www.texture.height), Vector2.zero);
    }
    /// <summary>
    /// Each action button is visible only when its index exists in activityEvent, which keeps these
    /// fixed indexes in range.
    /// </summary>
    void onClickActivityEventBtn1()
    {
        Debug.Log("onClickActivityEventBtn1");

        computeEvent(activityEvent[0], activityEventContent[0]);
    }
    void onClickActivityEventBtn2()
    {
        Debug.Log("onClickActivityEventBtn2" + activityEvent[1] + "   " + activityEventContent[1]);
        computeEvent(activityEvent[1], activityEventContent[1]);
    }
    void onClickActivityEventBtn3()
    {
        Debug.Log("onClickActivityEventBtn3");
        computeEvent(activityEvent[2], activityEventContent[2]);
    }
    /// <summary>
    /// Runs one activity action from its code. Code 1 opens _value as a web page, code 2 opens a
    /// lobby view, code 3 shows the rating prompt, code 4 posts an FB share and code 5 starts a
    /// game.
    /// </summary>
    public void computeEvent(string _index, string _value = "")
    {

        switch (_index)
        {
            //活動詳情
            case "1":
                //event Web Page
                Application.OpenURL(_value);
                break;
            //立即參加
            case "2":
                openUIVeiwEvent(_value);
                break;
            //立即評價
            case "3":
                StartCoroutine(openEvaluate());
                break;
            //立即分享
            case "4":
                FB_Manager.inst.showMessage("黃金樂園超好玩!|一起來玩有趣又好玩的黃金樂園吧!", "http://i.imgur.com/vreGhxR.png");
                break;
            //立即開始
            case "5":
                //call loadingbar and load gameScene
                P_GameCtrl.instance.loadingBar.setImageSprite(GameObject.Find(_value).transform.FindChild("Gicon").GetComponent<Image>().sprite);
                // _value is a game number. The game's index in GameNo selects the scene at the
                // same index in Scene; for example, "12" finds 12 in GameNo at index k and loads
                // Scene[k]. GameObject.Find(_value) must also find an object with that name and a
                // Gicon child, whose sprite is shown on the loading bar.
                PlatformData.instance.gameScene = PlatformData.instance.gamescene.Scene[PlatformData.instance.gamescene.GameNo.IndexOf(int.Parse(_value))];
                P_GameCtrl.instance.ChangeScene(PlatformData.instance.gameScene);
                break;
        }
    }

    /// <summary>
    /// Opens the view chosen by the sub-code. openViews(activityObj) then hides the activity panel
    /// and moves the startup sequence on.
    /// </summary>
    void openUIVeiwEvent(string _value)
    {
        Debug.Log("openUIVeiwEvent  " + _value);

        switch (_value)
        {
            //打開好友畫面
            case "1":
                Debug.Log("openUIVeiwEvent onOpenFriendBtn " + _value);
                onOpenFriendBtn();
                break;
            //打開輸入序號畫面
            case "2":
                onOpenEnternumberBtnBtn();
                break;
            //返利
            case "3":
                openLobbyCashView();
                break;
            //buy cat
            case "4":
                // Sub-code 4 asks for cat-pot data and sets isOpenCatView, so the reply in
                // openCatView opens the panel.
                Network.instance.C2S_TriggerEvent(200003, 99, string.Empty);
                isOpenCatView = true;
                break;
        }
        openViews(activityObj);
    }

    /// <summary>
    /// cashObj is supplied through setCachObj; until then this does nothing.
    /// </summary>
    public void openLobbyCashView()
    {
        if (cashObj)
        {
            cashObj.SetActive(true);
        }
    }
    public void setCachObj(GameObject _cashObj)
    {
        cashObj = _cashObj;
    }
    #endregion

    #region cat

    /// <summary>
    /// Handles the cat-pot reply; field 0 of the '$'-split string is the current amount. The lazy
    /// setup and the button text update run on every call, but the panel itself opens only while
    /// isOpenCatView is set.
    /// </summary>
    public void openCatView(string _option)
    {
        if (catObj == null)
        {
            catObj = transform.FindChild("cat_bg").gameObject;
            currentCatMoney = catObj.transform.FindChild("GameObject/current/value").GetComponent<Text>();
            currentCatMoney1 = catObj.transform.FindChild("GameObject/current/value1").GetComponent<Text>();

            whiteCat = catObj.transform.FindChild("GameObject/white_cat/value").GetComponent<Text>();
            pinkCat = catObj.transform.FindChild("GameObject/pink_cat/value").GetComponent<Text>();
            goldenCat = catObj.transform.FindChild("GameObject/golden_cat/value").GetComponent<Text>();

            prayObj = catObj.transform.FindChild("card_win").gameObject;

            catMessageObj = catObj.transform.FindChild("cat_message").gameObject;

            catObj.transform.FindChild("GameObject/Button_cash").GetComponent<Button>().onClick.AddListener(onClickOpenCatMessage);
            catObj.transform.FindChild("GameObject/Button_cash (1)").GetComponent<Button>().onClick.AddListener(onClickBuyCat);
            catObj.transform.FindChild("cat_message/Button_cash (2)").GetComponent<Button>().onClick.AddListener(onClickBuyCat);
            catObj.transform.FindChild("cat_message/Button_cash (3)").GetComponent<Button>().onClick.AddListener(onClickCloseCatMessage);
        }
        string[] option = _option.Split('$');
        if (CatBtnTxt)
        {
            CatBtnTxt.text = PlatformData.instance.AddComma(option[0]);
        }

        if (!isOpenCatView)
        {
            return;
        }
        isOpenCatView = false;
        Debug.Log("openCatView ! " + _option);

        catObj.SetActive(true);
        currentCatMoney.text = PlatformData.instance.AddComma(option[0]);
        currentCatMoney1.text = PlatformData.instance.AddComma(option[0]);
        upDatePlayerCatItem();
    }
    /// <summary>
    /// Sends the prayer request; prayResult receives the outcome.
    /// </summary>
    public void onClickPrayBtn(int _type)
    {
        Network.instance.C2S_TriggerEvent(200003, _type, string.Empty);
    }
    /// <summary>
    /// "-2" and "-1" are the two failure codes, each shown as a system message. Otherwise the part
    /// after '^' is split on '$' into a level index and an amount; for example "x^3$500" shows
    /// prayLevel[3] and "500".
    /// </summary>
    public void prayResult(string _option)
    {
        if (_option == "-2")
        {
            Debug.Log("貓不足");
            P_GameCtrl.instance.sendMessage("系統訊息", "聚寶盆", "貓不足");
        }
        else if (_option == "-1")
        {
            Debug.Log("聚寶盆彩金不足");
            P_GameCtrl.instance.sendMessage("系統訊息", "聚寶盆", "聚寶盆彩金不足");
        }
        else
        {
            string[] option = _option.Split('^')[1].Split('$');
            prayObj.SetActive(true);
            if (prayLevelTxt == null)
            {
                prayLevelTxt = prayObj.transform.FindChild("card/level").GetComponent<Text>();
                prayMoneyTxt = prayObj.transform.FindChild("card/value").GetComponent<Text>();
            }
            prayLevelTxt.text = prayLevel[int.Parse(option[0])];
            prayMoneyTxt.text = option[1];
        }
    }

    //更新玩家的物品
    public void upDatePlayerCatItem()
    {
        // Runs only while the cat panel is open and cached, so it can be called at any time
        // without effect.
        if(catObj.activeSelf && whiteCat != null)
        {            
            whiteCat.text = PlatformData.instance.getPlayerItem(whiteItemID).ToString();
            pinkCat.text = PlatformData.instance.getPlayerItem(pinkItemID).ToString();
            goldenCat.text = PlatformData.instance.getPlayerItem(goldenItemID).ToString();
        }
    }

    public void prayResultClose()
    {
        prayObj.SetActive(false);
    }

    /// <summary>
    /// Receives the HUD label for the cat pot and copies the current amount if the panel has
    /// already read one.
    /// </summary>
    public void setCatBtnText(Text _catbtn)
    {
        CatBtnTxt = _catbtn;
        if (currentCatMoney)
        {
            CatBtnTxt.text = currentCatMoney.text;
        }
    }
    void onClickOpenCatMessage()
    {
        if (catMessageObj != null)
            catMessageObj.SetActive(true);
    }
    void onClickCloseCatMessage()
    {
        if (catMessageObj != null)
            catMessageObj.SetActive(false);
    }
    /// <summary>
    /// Opens the member page with the player ID as the username query value.
    /// </summary>
    void onClickBuyCat()
    {
        Application.OpenURL(ServerModel.inst.GoldenURL + "/member?username=" + PlatformData.instance.ID);
    }
    #endregion

    #region 𨪜到
    /// <summary>
    /// The first call caches the panel and scans dailySigninData, stopping at the first "0". For
    /// example, ["5","7","0",…] lights days 0 and 1, giving dailyNumber 2 and dailyRewardID 7,
    /// whose gift fills the today's-reward line.
    /// </summary>
    public void CheckDailySignin()
    {
        if (DailySigninObj == null)
        {
            DailySigninObj = transform.FindChild("Signin_bg").gameObject;
            dailylevel = DailySigninObj.transform.FindChild("Level/value").GetComponent<Text>();
            dailylevel.text = PlatformData.instance.LEVEL;
            dailyVip = DailySigninObj.transform.FindChild("Vip/value").GetComponent<Text>();
            dailyVip.text = PlatformData.instance.VIPLV;
            dailyVipTime = DailySigninObj.transform.FindChild("VipTime/value").GetComponent<Text>();
            dailyVipTime.text = PlatformData.instance.VIP;

            for (int index = 0; index < PlatformData.instance.dailySigninData.Length; index++)
            {
                if (PlatformData.instance.dailySigninData[index] == "0")
                {
                    break;
                }
                dailyRewardID = int.Parse(PlatformData.instance.dailySigninData[index]);
                DailySigninObj.transform.FindChild("DAY_list/" + (index) + "/light").gameObject.SetActive(true);
                dailyNumber = index + 1;
            }
            DailySigninObj.transform.FindChild("Text_b").GetComponent<Text>().text = "本日獲得:金幣" + PlatformData.instance.dailySigninDataJson.GetGift(dailyRewardID);
        }

        // Updates the HUD counter when setDailyObj has supplied it. The fill is out of 28 days, so
        // 7 days fill 0.25, and "00" pads 7 to "07".
        if (dailyCount)
        {
            dailyCount.text = dailyNumber.ToString("00");
            dailyImgCount.fillAmount = dailyNumber / 28f;
        }
        //save data
        PlatformData.instance.dailySigninCount = dailyNumber;

        // Shows the panel on request, independent of the daily reward check below.
        if (isOpenDailySignView)
        {
            DailySigninObj.SetActive(true);
        }

        // A value of 0 means today's reward pop-up has not been shown. It is filled and animated
        // here, and the flag set to 1 so the pop-up appears only once.
        if (PlatformData.instance.isCheckDailySingin == 0)
        {
            DailySigninObj.SetActive(true);
            DailySigninObj.transform.FindChild("youget/youget_bg/Day").GetComponent<Text>().text = "DAY" + dailyNumber.ToString();
            DailySigninObj.transform.FindChild("youget/youget_bg/Day1").GetComponent<Text>().text = "DAY" + dailyNumber.ToString();
            DailySigninObj.transform.FindChild("youget/youget_bg/value").GetComponent<Text>().text = PlatformData.instance.dailySigninDataJson.GetGift(dailyRewardID);
            StartCoroutine("showDailyAwakeView");
            PlatformData.instance.isCheckDailySingin = 1;
        }
    }
    /// <summary>
    /// Shows the reward pop-up half a second after the panel appears.
    /// </summary>
    IEnumerator showDailyAwakeView()
    {
        yield return new WaitForSeconds(0.5f);
        DailySigninObj.transform.FindChild("youget").gameObject.SetActive(true);
    }
    /// <summary>
    /// Takes the stored count, which CheckDailySignin writes, and draws it on the supplied HUD
    /// widgets with the same 28-day scale.
    /// </summary>
    public void setDailyObj(Text _dailyCount, Image _dailyImgCount)
    {
        dailyNumber = PlatformData.instance.dailySigninCount;
        dailyCount = _dailyCount;
        dailyImgCount = _dailyImgCount;
        dailyCount.text = dailyNumber.ToString("00");
        dailyImgCount.fillAmount = dailyNumber / 28f;
    }
    #endregion

    #region entertain number
    /// <summary>
    /// The first open caches both tab pages, binds their buttons and toggles, and requests the
    /// player's own invite code. Later opens only show the panel.
    /// </summary>
    void onOpenEnternumberBtnBtn()
    {
        if (entertainobj == null)
        {
            entertainobj = transform.FindChild("Entertain");
            p01Obj = entertainobj.FindChild("p01");
            p02Obj = entertainobj.FindChild("p02");

            selfTainCodeTxt = p02Obj.FindChild("Text (3)/Image/Text (1)").GetComponent<Text>();
            enterTainCodeTxt = p02Obj.FindChild("Text (5)/InputField").GetComponent<InputField>();

            p02Obj.FindChild("Text (5)/Button (2)").GetComponent<Button>().onClick.AddListener(onClickEnterTainCode);
            p02Obj.FindChild("Text (3)/Button (1)").GetComponent<Button>().onClick.AddListener(onClickCopyTainCode);

            entertainobj.FindChild("Enternumber_btn").GetComponent<Toggle>().onValueChanged.AddListener(selectEntertaionVeiw);
            entertainobj.FindChild("Entertaincode_btn").GetComponent<Toggle>().onValueChanged.AddListener(selectEntertaionCodeView);

            enterNubmerTxt = p01Obj.FindChild("InputField").GetComponent<InputField>();
            enterNubmerTxt.onValueChanged.AddListener(checkEnterNumber);
            p01Obj.FindChild("Button").GetComponent<Button>().onClick.AddListener(onClickEnternumberBtn);

            getSelfTainCode();

        }
        entertainobj.gameObject.SetActive(true);
    }

    /// <summary>
    /// Each tab toggle shows or hides its own page.
    /// </summary>
    void selectEntertaionVeiw(bool select)
    {
        p01Obj.gameObject.SetActive(select);
    }
    void selectEntertaionCodeView(bool select)
    {
        p02Obj.gameObject.SetActive(select);
    }
    /// <summary>
    /// Keeps the serial input at 20 characters by dropping the last character, so typing a 21st
    /// character returns it to 20. Only one character is removed per call.
    /// </summary>
    void checkEnterNumber(string _value)
    {
        if (_value.Length > 20)
        {
            enterNubmerTxt.text = _value.Substring(0, _value.Length - 1);
        }
    }

    /// <summary>
    /// The serial must be exactly 20 characters before it is sent.
    /// </summary>
    void onClickEnternumberBtn()
    {
        if (enterNubmerTxt.text.Length != 20)
        {
            P_GameCtrl.instance.setMessageBox("輸入的格式長度不正確", false, false);
            return;
        }
        Network.instance.C2S_GGCardAddValue(enterNubmerTxt.text);
    }

    /// <summary>
    /// Success handler: shows the message and closes both the serial panel and the info menu.
    /// </summary>
    public void closeEnterNumberView()
    {
        P_GameCtrl.instance.sendMessage("系統訊息", "序號領獎", "領取成功。");
        entertainobj.gameObject.SetActive(false);
        infoSelectObj.SetActive(false);
    }



    void getSelfTainCode()
    {
        Network.instance.C2S_GetSelfTainCode();
    }

    /// <summary>
    /// Displays the player's own invite code as received.
    /// </summary>
    public void getServerSelfTainCode(string _value)
    {
        selfTainCodeTxt.text = _value;
    }

    void onClickEnterTainCode()
    {
        Network.instance.C2S_SetTainCode(enterTainCodeTxt.text);
    }

    /// <summary>
    /// The first ',' field is the status. 1 is success and returns silently, 0 and −1 to −3 map to
    /// their own messages, and any other value sends an empty message.
    /// </summary>
    public void getTainCodeServerReport(string _value)
    {
        string[] option = _value.Split(',');
        switch (option[0])
        {
            case "0":
                _value = "輸入錯誤或無法輸入。";
                break;
            case "-1":
                _value = "已輸入過招待碼。";
                break;
            case "-2":
                _value = "無法成功使用該招待碼(對方可能已輸入過您的招待碼)。";
                break;
            case "-3":
                _value = "無法輸入自己的招待碼。";
                break;
            case "1":
                return;
            default:
                _value = string.Empty;
                break;
        }
        P_GameCtrl.instance.sendMessage("系統訊息", "招待碼", _value);
    }

    /// <summary>
    /// Copies the code currently shown, so it copies whatever text the label holds at that moment.
    /// </summary>
    void onClickCopyTainCode()
    {
        if (!isClipBoardinit)
        {
            ClipBoardManager.initClipboardManager();
            isClipBoardinit = true;
        }
        ClipBoardManager.CopyToClipBoard(selfTainCodeTxt.text);
    }
    #endregion

    #region 配獎公告
    /// <summary>
    /// Shows the notices view; its six link buttons are bound only on the first open.
    /// </summary>
    void onGameIssueBtn()
    {
        gameIssueViewObj.SetActive(true);
        if (isFirstOpenGameIssue)
        {
            isFirstOpenGameIssue = false;
            gameIssueViewObj.transform.FindChild("NewsBtn").GetComponent<Button>().onClick.AddListener(onNewsBtn);
            gameIssueViewObj.transform.FindChild("FaqBtn").GetComponent<Button>().onClick.AddListener(onFaqBtn);
            gameIssueViewObj.transform.FindChild("PrivacyBtn").GetComponent<Button>().onClick.AddListener(onPrivacyBtn);
            gameIssueViewObj.transform.FindChild("BlogBtn").GetComponent<Button>().onClick.AddListener(onBlogBtn);
            gameIssueViewObj.transform.FindChild("UserRulesBtn").GetComponent<Button>().onClick.AddListener(onUserRulesBtn);
            gameIssueViewObj.transform.FindChild("GameCtrlRulesBtn").GetComponent<Button>().onClick.AddListener(onGameCtrlRulesBtn);
        }
    }

    void onNewsBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_News"));
    }

    void onFaqBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_Blog"));
    }

    void onPrivacyBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_Privacy"));
    }

    void onBlogBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_Question"));
    }

    void onUserRulesBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_UserRules"));
    }

    void onGameCtrlRulesBtn()
    {
        Application.OpenURL(PlatformData.instance.messageData.GetMessage("URL_GameRules"));
    }

    #endregion

    #region permissions
    /// <summary>
    /// Hands this lobby's transform to P_GameCtrl each time the object is enabled; OnEnable runs
    /// before Start.
    /// </summary>
    void OnEnable()
    {
        P_GameCtrl.instance.setPlayerUI(transform);
    }

    /// <summary>
    /// Hides the given panel, then takes one startup step. Once isSinginFlag is false it defers to
    /// OpenviewsTier2. Trace, when today's reward is already shown: start→daily recurses,
    /// daily→cash records OLDVIPLEVEL and recurses, cash→activity opens the activity view or
    /// recurses, and activity→none clears the flag and records OLDLEVEL. CheckDailySignin then
    /// still runs in the start case.
    /// </summary>
    public void openViews(GameObject _obj = null)
    {
        if (_obj != null)
        {
            _obj.SetActive(false);
        }

        if (!PlatformData.instance.isSinginFlag)
        {
            OpenviewsTier2();
            return;
        }
        switch (viewStatus)
        {
            //啟動
            case OpenViewStatus.start:
                viewStatus = OpenViewStatus.daily;
                if (PlatformData.instance.isCheckDailySingin != 0)
                {
                    openViews(_obj);
                }
                CheckDailySignin();
                break;

            //每日簽到view
            case OpenViewStatus.daily:
                viewStatus = OpenViewStatus.cash;
                // Records the VIP baseline, so OpenviewsTier2 reports only changes made after
                // startup.
                PlatformData.instance.OLDVIPLEVEL = PlatformData.instance.VIPLV;
                openViews(_obj);
                break;

            //活動view
            case OpenViewStatus.cash:
                viewStatus = OpenViewStatus.activity;
                if (PlatformData.instance.gameFlag.openActivityView)
                {
                    openActivityView();
                }
                else
                {
                    openViews(_obj);
                }
                break;

            //返利view
            case OpenViewStatus.activity:
                // The last step clears isSinginFlag, so later calls go to OpenviewsTier2 instead
                // of replaying the sequence.
                viewStatus = OpenViewStatus.none;
                PlatformData.instance.isSinginFlag = false;
                PlatformData.instance.OLDLEVEL = PlatformData.instance.LEVEL;
                break;

            default:
                break;
        }


    }

    /// <summary>
    /// Shows at most one pop-up per call, in priority order: the rating prompt after a bonus game,
    /// then a VIP level change, then a level change. Each baseline is updated before its pop-up
    /// opens, so the same change is not shown twice. When the rating is not due, the recursion runs
    /// again with the bonus flag cleared and falls through to the level checks.
    /// </summary>
    public void OpenviewsTier2()
    {
        if (PlatformData.instance.isInbonusGame)
        {
            PlatformData.instance.isInbonusGame = false;
            if (checkEvaluate())
            {
                StartCoroutine("openEvaluate");
            }
            else
            {
                OpenviewsTier2();
            }
        }
        else if (PlatformData.instance.VIPLV != PlatformData.instance.OLDVIPLEVEL)
        {
            PlatformData.instance.OLDVIPLEVEL = PlatformData.instance.VIPLV;
            StartCoroutine(openVIPLVSharedView(true, PlatformData.instance.VIPLV));

        }
        else if (PlatformData.instance.LEVEL != PlatformData.instance.OLDLEVEL)
        {
            PlatformData.instance.OLDLEVEL = PlatformData.instance.LEVEL;
            StartCoroutine(openVIPLVSharedView(false, PlatformData.instance.LEVEL));
        }
    }

    /// <summary>
    /// Loads and instantiates the rating prompt; init(this) gives it a reference back to this
    /// lobby.
    /// </summary>
    IEnumerator openEvaluate()
    {
        yield return StartCoroutine(BaseLoader.instance.Load("shared.unity3d", "evaluate_msg", typeof(GameObject), result =>
        {
            GameObject _obj = Instantiate(result.GetAsset<GameObject>());
            _obj.name = "evaluate";
            P_Evaluate _evaluate = _obj.GetComponent<P_Evaluate>();
            _evaluate.init(this);
        }));
    }

    /// <summary>
    /// Loads the level-up share prompt; _isVIP chooses between VIP and normal level, and _value is
    /// the new level.
    /// </summary>
    IEnumerator openVIPLVSharedView(bool _isVIP, string _value)
    {
        yield return StartCoroutine(BaseLoader.instance.Load("shared.unity3d", "level_up", typeof(GameObject), result =>
        {
            GameObject _obj = Instantiate(result.GetAsset<GameObject>());
            _obj.name = "level_up";
            P_SharedFB _sharedFB = _obj.GetComponent<P_SharedFB>();
            _sharedFB.init(_isVIP, _value, this);
        }));
    }

    /// <summary>
    /// Returns false once the Evaluated preference is 1, and true when no date has been saved.
    /// Otherwise it returns true when the current year or month is past the saved one; within the
    /// same year and month it returns true only if today's day is later than the saved day.
    /// </summary>
    bool checkEvaluate()
    {
        if (PlayerPrefs.GetInt("Evaluated") == 1)
        {
            return false;
        }
        if (PlayerPrefs.GetString("EvaluateDate") == string.Empty)
        {
            return true;
        }
        DateTime save = DateTime.Parse(PlayerPrefs.GetString("EvaluateDate"));
        if (DateTime.Now.Year <= save.Year && DateTime.Now.Month <= save.Month)
        {
            return DateTime.Now.Day > save.Day;
        }
        else
        {
            return true;
        }
    }
    #endregion

    #region rank 
    /// <summary>
    /// The first call downloads and builds the leaderboard; later calls only show it.
    /// </summary>
    public void openRankView()
    {
        if (rankObj == null)
        {
            StartCoroutine(downloadRankPrefab());
        }
        else
        {
            rankObj.SetActive(true);
        }
    }


    /// <summary>
    /// Inside the load callback, two blocking GET requests run. RankType=0 gives the weekly board,
    /// which is parsed by setRankData and drawn. For RankType=1, a reply that parses as a plain
    /// integer disables the game-board toggle; anything else is parsed as JSON event boards.
    /// </summary>
    IEnumerator downloadRankPrefab()
    {
        yield return StartCoroutine(BaseLoader.instance.Load("lobby.unity3d", "Leaderboard", typeof(GameObject), result =>
         {
             rankObj = Instantiate(result.GetAsset<GameObject>());
             rankObj.name = "Rank";
             rankObj.transform.SetParent(transform, false);

             gameRankToggle = rankObj.transform.FindChild("game_Leaderboard").GetComponent<Toggle>();
             gameRankToggle.onValueChanged.AddListener(gameToggleChange);

             leaderRankToggle = rankObj.transform.FindChild("Leaderboard").GetComponent<Toggle>();
             leaderRankToggle.onValueChanged.AddListener(leaderToggleChange);

             titleTxt = rankObj.transform.FindChild("title/Text").GetComponent<Text>();
             titleTxt.text = "本周富豪榜";
             titleUPBtn = rankObj.transform.FindChild("title/PageUp").GetComponent<Button>();
             titleUPBtn.onClick.AddListener(rankGame_UpPage);
             titleDownBtn = rankObj.transform.FindChild("title/PageDown").GetComponent<Button>();
             titleDownBtn.onClick.AddListener(rankGame_nextPage);

             //top3
             string url = ServerModel.inst.rankingURL + "?RankType=0&UserID=" + PlatformData.instance.ID;
             HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
             request.Method = "GET";
             WebResponse resp = request.GetResponse();
             string responseFromServer = new System.IO.StreamReader(resp.GetResponseStream()).ReadToEnd();
             Debug.Log(responseFromServer);
             selfrank = setRankData(responseFromServer);
             showRankData(selfrank);
             //top3 end

             //gameRank start
             url = ServerModel.inst.rankingURL + "?RankType=1&UserID=" + PlatformData.instance.ID;
             request = (HttpWebRequest)WebRequest.Create(url);
             request.Method = "GET";
             resp = request.GetResponse();
             responseFromServer = new System.IO.StreamReader(resp.GetResponseStream()).ReadToEnd();
             Debug.Log(responseFromServer);
             int checkNumber = -1;
             if (int.TryParse(responseFromServer, out checkNumber))
             {
                 gameRankToggle.interactable = false;
             }
             else
             {
                 analysisGameRank(responseFromServer);
             }
         }));
    }
    /// <summary>
    /// The format is "x:row#row#…:selfRank", with each row as "rank,ID,name,score"; for example
    /// "a:1,u1,N1,500#2,u2,N2,300:2" adds two rows and returns 2. Rows are appended to lRankData,
    /// which is filled once per lobby.
    /// </summary>
    int setRankData(string _value)
    {
        string[] ranklistTotal = _value.Split(':');
        string[] playerlist = ranklistTotal[1].Split('#');
        for (int index = 0; index < playerlist.Length; index++)
        {
            string[] option = playerlist[index].Split(',');
            lRankData.Add(new RankData(option[0], option[1], option[2], option[3], string.Empty));
        }
        // A ceiling division gives the last zero-based page: 23 rows give (23 + 9) / 10 − 1 = 2,
        // so pages 0 to 2.
        leaderTotalPageCount = (lRankData.Count + aRankObjs.Length - 1) / aRankObjs.Length - 1;
        return int.Parse(ranklistTotal[2]);
    }

    /// <summary>
    /// Fills the top-three podium, shows the self or no-rank panel, binds the ten list slots and
    /// the page buttons, then draws page 0.
    /// </summary>
    void showRankData(int selfrank)
    {
        for (int index = 1; index <= 3; index++)
        {
            if (index > lRankData.Count)
            {   //是否為空筆資料
                rankObj.transform.FindChild("top" + index + "/info/name").GetComponent<Text>().text = string.Empty;
                rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>().sprite = defaultImg;
                continue;
            }
            rankObj.transform.FindChild("top" + index + "/info/name").GetComponent<Text>().text = lRankData[index - 1].name;
            if (lRankData[index - 1].ID.Contains("@FB"))
            {
                StartCoroutine(showRankIcon(lRankData[index - 1].ID, rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>()));
            }
            else
            {
                rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>().sprite = defaultImg;
            }
        }
        rankself = rankObj.transform.FindChild("Image/self").gameObject;
        rankNoRank = rankObj.transform.FindChild("Image/norank").gameObject;
        rankself.SetActive(selfrank > 0 ? true : false);
        rankNoRank.SetActive(selfrank < 0 ? true : false);
        rankObj.transform.FindChild("Image/self/info/name").GetComponent<Text>().text = PlatformData.instance.NICKNAME;
        rankObj.transform.FindChild("Image/self/rank").GetComponent<Text>().text = selfrank.ToString();
        if (FB_Manager.inst.isFBLogin)
        {
            StartCoroutine(showRankIcon(FB_Manager.inst.uid, rankObj.transform.FindChild("Image/self/bg/picture").GetComponent<Image>()));
        }



        Transform rankList = rankObj.transform.FindChild("Image_list/rankList");
        for (int index = 0; index < aRankObjs.Length; index++)
        {
            // The rankList object needs at least ten children, one for each slot in aRankObjs.
            Transform rankListItem = rankList.GetChild(index);
            RankObj rOjb = new RankObj(rankListItem.FindChild("rank").GetComponent<Text>(),
                rankListItem.FindChild("name").GetComponent<Text>(),
                rankListItem.FindChild("score").GetComponent<Text>(),
                rankListItem.FindChild("bonus").GetComponent<Text>());
            aRankObjs[index] = rOjb;
        }
        rankObj.transform.FindChild("Image_list/PageUp").GetComponent<Button>().onClick.AddListener(rank_upPage);
        rankObj.transform.FindChild("Image_list/PageDown").GetComponent<Button>().onClick.AddListener(rank_nextPage);
        showRankList(0);     //init show TOP - 10
    }

    /// <summary>
    /// Page p shows rows p×10 to p×10+9. Page 2 of 23 rows shows rows 20–22 and blanks the other
    /// seven slots. Filled rows hide the bonus label, since the weekly board has no rewards.
    /// </summary>
    void showRankList(int _index)
    {
        _rankIndex = _index;
        for (int index = 0; index < aRankObjs.Length; index++)
        {
            if (_index * 10 + index >= lRankData.Count)
            {   //是否為空筆資料
                aRankObjs[index].rank.text = aRankObjs[index].name.text = aRankObjs[index].score.text = string.Empty;
                continue;
            }
            aRankObjs[index].rank.text = lRankData[_index * 10 + index].rank;
            aRankObjs[index].name.text = lRankData[_index * 10 + index].name;
            aRankObjs[index].score.text = PlatformData.instance.AddComma(lRankData[_index * 10 + index].score);
            aRankObjs[index].bunos.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Ignores deselection, and selection while already on the weekly board. It then restores the
    /// weekly self rank, title and podium, hides the event arrows and returns to the last weekly
    /// page.
    /// </summary>
    void leaderToggleChange(bool _value)
    {
        if (!_value || isLeaderFlog)
            return;
        isLeaderFlog = true;
        rankself.SetActive(selfrank > 0 ? true : false);
        rankNoRank.SetActive(selfrank < 0 ? true : false);
        rankObj.transform.FindChild("Image/self/rank").GetComponent<Text>().text = selfrank.ToString();
        titleTxt.text = "本周富豪榜";
        titleUPBtn.gameObject.SetActive(false);
        titleDownBtn.gameObject.SetActive(false);
        showRankList(_rankIndex);
        for (int index = 1; index <= 3; index++)
        {
            if (index > lRankData.Count)
            {   //是否為空筆資料
                rankObj.transform.FindChild("top" + index + "/info/name").GetComponent<Text>().text = string.Empty;
                rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>().sprite = defaultImg;
                continue;
            }
            rankObj.transform.FindChild("top" + index + "/info/name").GetComponent<Text>().text = lRankData[index - 1].name;
            if (lRankData[index - 1].ID.Contains("@FB"))
            {
                StartCoroutine(showRankIcon(lRankData[index - 1].ID, rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>()));
            }
            else
            {
                rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>().sprite = defaultImg;
            }
        }

    }

    /// <summary>
    /// The JSON object maps each event to an object with EVENTNAME, USERRANK and DATA. Each DATA
    /// key becomes that row's rank text, and rows are added in DATA's key enumeration order. ID and
    /// NICKNAME must be JSON strings for the casts, while GPOINT and REWARD go through ToString and
    /// accept numbers.
    /// </summary>
    void analysisGameRank(string _value)
    {

        Dictionary<string, object> res_d = (Dictionary<string, object>)MiniJSON.Json.Deserialize(_value);
        foreach (string key in res_d.Keys)
        {
            Dictionary<string, object> value = (Dictionary<string, object>)res_d[key];
            Dictionary<string, object> myvalue = (Dictionary<string, object>)value["DATA"];
            List<RankData> _ranklist = new List<RankData>();
            foreach (string key2 in myvalue.Keys)
            {
                Dictionary<string, object> value2 = (Dictionary<string, object>)myvalue[key2];
                _ranklist.Add(new RankData(key2, (string)value2["ID"], (string)value2["NICKNAME"], value2["GPOINT"].ToString(), value2["REWARD"].ToString()));
            }
            lGameRankData.Add(new GameRankData(value["EVENTNAME"].ToString(), value["USERRANK"].ToString(), _ranklist));
        }
    }

    /// <summary>
    /// Ignores deselection, and selection while already on a game board. It then reshows the last
    /// event board and page. The title arrows appear only when there is more than one event board.
    /// </summary>
    void gameToggleChange(bool _value)
    {
        if (!_value || !isLeaderFlog)
            return;
        isLeaderFlog = false;

        showGameRankPage(_gameRankType, _gameRankIndex);
        if (lGameRankData.Count > 1)
        {
            titleUPBtn.gameObject.SetActive(true);
            titleDownBtn.gameObject.SetActive(true);
        }
        resetGameRankTile();
    }

    /// <summary>
    /// Same ten-per-page slicing as showRankList, over the chosen event board. It also shows the
    /// bonus label with the reward, except when the reward is "0".
    /// </summary>
    void showGameRankPage(int _type, int _index)
    {
        _gameRankIndex = _index;
        _gameRankType = _type;
        for (int index = 0; index < aRankObjs.Length; index++)
        {
            if (_index * 10 + index >= lGameRankData[_gameRankType].ranklist.Count)
            {   //是否為空筆資料
                aRankObjs[index].rank.text = string.Empty;
                aRankObjs[index].name.text = string.Empty;
                aRankObjs[index].score.text = string.Empty;
                aRankObjs[index].bunos.gameObject.SetActive(false);
            }
            else
            {
                aRankObjs[index].rank.text = lGameRankData[_gameRankType].ranklist[_index * 10 + index].rank;
                aRankObjs[index].name.text = lGameRankData[_gameRankType].ranklist[_index * 10 + index].name;
                aRankObjs[index].score.text = PlatformData.instance.AddComma(lGameRankData[_gameRankType].ranklist[_index * 10 + index].score);
                if (lGameRankData[_gameRankType].ranklist[_index * 10 + index].reward == "0")
                {
                    aRankObjs[index].bunos.gameObject.SetActive(false);
                }
                else
                {
                    aRankObjs[index].bunos.gameObject.SetActive(true);
                    aRankObjs[index].bunos.text = PlatformData.instance.AddComma(lGameRankData[_gameRankType].ranklist[_index * 10 + index].reward);
                }
            }
        }
    }

    /// <summary>
    /// Steps to the next event board, wrapping to the first; with three boards, 2 goes to 0. The
    /// page resets to 0 on every switch.
    /// </summary>
    void rankGame_nextPage()
    {
        if (++_gameRankType > lGameRankData.Count - 1)
            _gameRankType = 0;
        showGameRankPage(_gameRankType, 0);
        resetGameRankTile();
    }
    /// <summary>
    /// Steps back through the event boards, wrapping from the first to the last, and resets to page
    /// 0.
    /// </summary>
    void rankGame_UpPage()
    {
        if (--_gameRankType < 0)
            _gameRankType = lGameRankData.Count - 1;
        showGameRankPage(_gameRankType, 0);
        resetGameRankTile();
    }

    /// <summary>
    /// Redraws the self panel, the title and the podium for the current event board; a userRank of
    /// "-1" shows the no-rank panel.
    /// </summary>
    void resetGameRankTile()
    {
        rankself.SetActive(lGameRankData[_gameRankType].userRank != "-1");
        rankNoRank.SetActive(lGameRankData[_gameRankType].userRank == "-1");
        rankObj.transform.FindChild("Image/self/rank").GetComponent<Text>().text = lGameRankData[_gameRankType].userRank;

        titleTxt.text = lGameRankData[_gameRankType].eventName;
        for (int index = 1; index <= 3; index++)
        {
            if (index > lGameRankData[_gameRankType].ranklist.Count)
            {
                rankObj.transform.FindChild("top" + index + "/info/name").GetComponent<Text>().text = string.Empty;
                rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>().sprite = defaultImg;
            }
            else
            {
                rankObj.transform.FindChild("top" + index + "/info/name").GetComponent<Text>().text = lGameRankData[_gameRankType].ranklist[index - 1].name;
                if (lGameRankData[_gameRankType].ranklist[index - 1].ID.Contains("@FB"))
                {
                    StartCoroutine(showRankIcon(lGameRankData[_gameRankType].ranklist[index - 1].ID, rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>()));
                }
                else
                {
                    rankObj.transform.FindChild("top" + index + "/bg/picture").GetComponent<Image>().sprite = defaultImg;
                }
            }
        }
    }

    /// <summary>
    /// Wraps past the last page back to page 0. For a game board, the last page is (rows + 9) / 10
    /// − 1, so 15 rows give 1, and pressing next on page 1 returns to page 0.
    /// </summary>
    void rank_nextPage()
    {
        if (isLeaderFlog)
        {
            if (++_rankIndex > leaderTotalPageCount)
                _rankIndex = 0;
            showRankList(_rankIndex);
        }
        else
        {
            Debug.Log(lGameRankData[_gameRankType].ranklist.Count);
            if (++_gameRankIndex > (lGameRankData[_gameRankType].ranklist.Count + 9) / 10 - 1)
                _gameRankIndex = 0;
            showGameRankPage(_gameRankType, _gameRankIndex);
        }
    }
    /// <summary>
    /// Wraps before page 0 to the last page, using the same page counts as rank_nextPage.
    /// </summary>
    void rank_upPage()
    {
        if (isLeaderFlog)
        {
            if (--_rankIndex < 0)
                _rankIndex = leaderTotalPageCount;
            showRankList(_rankIndex);
        }
        else
        {
            if (--_gameRankIndex < 0)
                _gameRankIndex = (lGameRankData[_gameRankType].ranklist.Count + 9) / 10 - 1;
            showGameRankPage(_gameRankType, _gameRankIndex);
        }
    }

    /// <summary>
    /// Uses the account part before '@' in the graph URL, so "123@FB" fetches picture 123. The bare
    /// uid passed for the player has no '@' and is used whole.
    /// </summary>
    IEnumerator showRankIcon(string _ID, Image _icon)
    {
        WWW www = new WWW(ServerModel.inst.graphURL + "/" + _ID.Split('@')[0] + "/picture");

        yield return www;

        _icon.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
    }

    #endregion

    #region VIP
    /// <summary>
    /// The first open caches the VIP widgets and binds the ten gift buttons and the add-time
    /// button. Every open recomputes the progress bar, requests the state of each gift and the VIP
    /// log, and sets the level labels.
    /// </summary>
    void openVIPView()
    {
        if (VIPViewObj == null)
        {
            VIPViewObj = transform.FindChild("VIP_bg").gameObject;
            VIPLevel = transform.FindChild("VIP_bg/vip_logo/Text").GetComponent<Text>();
            VIPLevel1 = transform.FindChild("VIP_bg/VIPLevel/Level").GetComponent<Text>();
            messageVIPLevel = transform.FindChild("VIP_bg/message01/vip_logo/Text").GetComponent<Text>();
            messageVIPLevel1 = transform.FindChild("VIP_bg/message01/Exp/Level").GetComponent<Text>();

            levelExp = transform.FindChild("VIP_bg/VIPLevel/Image").GetComponent<Image>();
            levelExpTxt = transform.FindChild("VIP_bg/VIPLevel/Exp").GetComponent<Text>();
            levelExpTxt1 = transform.FindChild("VIP_bg/VIPLevel/Exp/value").GetComponent<Text>();

            MeglevelExp = transform.FindChild("VIP_bg/message01/Exp/Image").GetComponent<Image>();
            MeglevelExpTxt = transform.FindChild("VIP_bg/message01/Exp/Exp").GetComponent<Text>();
            MeglevelExpTxt1 = transform.FindChild("VIP_bg/message01/Exp/Exp/value").GetComponent<Text>();

            transform.FindChild("VIP_bg/AddTime").GetComponent<Button>().onClick.AddListener(onAddDayNumberBtn);

            for (int index = 0; index < giftBtn.Length; index++)
            {
                giftBtn[index] = transform.FindChild("VIP_bg/ScrollRect/Items/gift" + (index + 1)).GetComponentInChildren<Button>(true);
                // Per-iteration copies, so each lambda keeps its own gift number and button rather
                // than the final loop value.
                int giftNo = index + 11;
                GameObject btnobj = giftBtn[index].gameObject;
                giftBtn[index].onClick.AddListener(() => onVipBtnClick(btnobj, giftNo));
            }

            for (int index = 0; index < logTxt.Length; index++)
            {
                logTxt[index] = transform.FindChild("VIP_bg/Log" + (index + 1)).GetComponent<Text>();
            }
        }
        int plyaerLevel = int.Parse(PlatformData.instance.VIPLV);

        int index_ = int.Parse(PlatformData.instance.VIPLV) >= PlatformData.instance.VIP_LEVEL_UP_VALUES.Length - 1 ?
            PlatformData.instance.VIP_LEVEL_UP_VALUES.Length - 1 : int.Parse(PlatformData.instance.VIPLV) + 1;
        // Uses the same clamped next-level threshold as onOpenInfoSelect, so both progress bars
        // agree.
        float perc = Convert.ToSingle(PlatformData.instance.VIPEXP) / PlatformData.instance.VIP_LEVEL_UP_VALUES[index_];

        MeglevelExp.fillAmount = perc;
        levelExp.fillAmount = perc;
        MeglevelExpTxt1.text = levelExpTxt.text = levelExpTxt1.text = MeglevelExpTxt.text = PlatformData.instance.VIPEXP + "/" + PlatformData.instance.VIP_LEVEL_UP_VALUES[index_];


        // Gift i is clickable only at VIP level i or higher. Event values 3011 to 3020 are
        // requested, matching setGiftBtn's mapping from item number 3011 upwards.
        for (int index = 1; index <= 10; index++)
        {
            Network.instance.C2S_GetEventValue(200004, 3010 + index);
            giftBtn[index - 1].interactable = index <= plyaerLevel;
        }
        Network.instance.C2S_GetVIPExpLog();

        VIPLevel.text = plyaerLevel.ToString("00");
        messageVIPLevel.text = plyaerLevel.ToString("00");
        VIPLevel1.text = "VIP" + plyaerLevel.ToString("00");
        messageVIPLevel1.text = "VIP" + plyaerLevel.ToString("00");

        VIPViewObj.SetActive(true);
    }

    /// <summary>
    /// Shows the first ',' field of each '#'-separated entry. count must not exceed the three log
    /// labels or the option entries, and a count below 1 leaves the labels unchanged.
    /// </summary>
    public void setVIPLog(int count, string log)
    {
        if (count < 1)
        {
            return;
        }
        string[] option = log.Split('#');
        for (int index = 0; index < count; index++)
        {
            logTxt[index].text = option[index].Split(',')[0];
        }
    }
    /// <summary>
    /// Item 3011 maps to gift index 0, so 3015 maps to the fifth gift. A flag of 0 shows the button
    /// and any other value hides it.
    /// </summary>
    public void setGiftBtn(int itemNo, int _flag)
    {
        int index = itemNo - 3011;
        giftBtn[index].gameObject.SetActive(_flag == 0 ? true : false);
    }

    /// <summary>
    /// Hides the button before sending, so it cannot be pressed twice. giftNo runs from 11 to 20.
    /// </summary>
    void onVipBtnClick(GameObject btn, int giftNo)
    {
        Debug.Log("onVipBtnClick  " + giftNo);
        btn.SetActive(false);
        Network.instance.C2S_TriggerEvent(200004, giftNo, string.Empty);
    }

    /// <summary>
    /// Closes the VIP view and the info menu, then opens the cash view if one has been supplied.
    /// </summary>
    void onAddDayNumberBtn()
    {
        VIPViewObj.SetActive(false);
        infoSelectObj.SetActive(false);
        openLobbyCashView();
    }
    #endregion
}
