/*
 * Drives the player HUD shared by the lobby and the slot machine screens. Awake looks up child UI
 * elements by path and caches them, wires the buttons and sets up the chat panel. setLobbyView and
 * setGameView then move this one object under a new parent and switch which groups are visible.
 * Server replies come in through public callbacks that update the cached elements: cash items,
 * gift state, friend list, lobby chat and whispers. Spin, bet, home and info buttons only call
 * delegates that other code registers, and handlers that use lobby depend on lobbyInit having set
 * it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using UnityEngine.Purchasing;

/// <summary>
/// Parameterless callback type for the HUD button hooks; each hook field holds the one target last
/// passed to its register method.
/// </summary>
public delegate void P_PlayerUIBtn();

public class P_PlayerUI : MonoBehaviour {

	#region 網路
	/// <summary>
	/// Starts as "cash" and is overwritten from ServerModel in getCashType; "cash" selects the
	/// in-game cash panel, and any other value takes the APKRegister branch.
	/// </summary>
	private string cashType = "cash";
	/// <summary>
	/// Assigned only when cashType is "cash"; setIAPItem, the billing handlers and onCloseCash all
	/// use it.
	/// </summary>
	private GameObject cashViewObj;
	/// <summary>
	/// Called from Awake; it must run before lobbyInit, which passes cashViewObj to the lobby.
	/// </summary>
	void getCashType()
	{
		//如果要改儲值介面就把ServerModel.cashType改掉
		cashType = ServerModel.inst.cashType;
		registerCashBtn();
	}
	void registerCashBtn()
	{
		if (cashType.Equals ("cash")) {
			cashViewObj = transform.FindChild (cashType).gameObject;
			transform.FindChild (cashType + "/Close").GetComponent<Button> ().onClick.AddListener (onCloseCash);
			cashRegister ();
		}
		else
		{
			APKRegister();
		}
	}

	/// <summary>
	/// Requests the cash item list again without adding another Close listener, so repeated
	/// refreshes do not stack handlers.
	/// </summary>
	public void updataCash()
	{
		if (cashType.Equals ("cash")) {
			cashRegister ();
		} else {
			APKRegister();
		}
	}

	void cashRegister()
	{
		Network.instance.C2S_GetCashItem();
	}
	P_IAP pIAP;
	/// <summary>
	/// Parses the JSON into IAPData; the first entry's FIRSTBUY alone chooses the panel skin (1
	/// gives the first-purchase background and title, anything else the alternative), so Data needs
	/// at least one entry. pIAP is built once and then refreshed with setIAPData, so later calls
	/// reuse the same list under cash_list.
	/// </summary>
	public void setIAPItem(string _value)
	{
		Transform parent = cashViewObj.transform.FindChild ("cash_list");
		IAPData IAPDt = JsonUtility.FromJson<IAPData> (_value);
		if(IAPDt.Data[0].FIRSTBUY == 1)
		{
			// The background sprite is copied from a sibling child that serves only as a sprite
			// holder.
			cashViewObj.GetComponent<Image>().sprite = transform.FindChild("cash_first").GetComponent<Image>().sprite;//cash_first
			cashViewObj.transform.FindChild("title/value").GetComponent<Text>().text = "首購優惠!!限購一次!!";
		}
		else
		{
			cashViewObj.GetComponent<Image>().sprite = transform.FindChild("cash_Golden APK").GetComponent<Image>().sprite;
			cashViewObj.transform.FindChild("title/value").GetComponent<Text>().text = "優惠活動!!要買要快!!";
		}
		if (pIAP == null)
			pIAP = new P_IAP (IAPDt, parent);
		else
			pIAP.setIAPData (IAPDt, parent);
	}

	void APKRegister()
	{
	}

	/// <summary>
	/// Appended to every billing query string; it starts empty.
	/// </summary>
	private string gpid = string.Empty;
	void onclickAPK(int _itemNo)
	{
	}

	/// <summary>
	/// Each billing handler builds the same query from the player ID, nickname, a fixed from=m and
	/// gpid, opens an external page with Application.OpenURL and then shows the cash panel. Only
	/// the page path differs between handlers.
	/// </summary>
	void onclickADSL()
	{
		string _parm = "ID="+PlatformData.instance.ID+"&nickname="+PlatformData.instance.NICKNAME+"&from="+"m"+"&gpid="+gpid+"";
		Application.OpenURL ("http://billing.example/point/payment_gg_new/5/index.php?" +  _parm);
		cashViewObj.SetActive (true);
	}

	void onclickLocalphone()
	{
		string _parm = "ID="+PlatformData.instance.ID+"&nickname="+PlatformData.instance.NICKNAME+"&from="+"m"+"&gpid="+gpid;
		Application.OpenURL ("http://billing.example/point/payment_gg_new/2/index.php?" + _parm);
		cashViewObj.SetActive (true);
	}

	void onclickMobile()
	{
		string _parm = "ID="+PlatformData.instance.ID+"&nickname="+PlatformData.instance.NICKNAME+"&from="+"m"+"&gpid="+gpid;
		Application.OpenURL ("http://billing.example/point/payment_gg_new/3/index.php?" + _parm);
		cashViewObj.SetActive (true);
	}

	void onclickGolden()
	{
		string _parm = "ID="+PlatformData.instance.ID+"&nickname="+PlatformData.instance.NICKNAME+"&from="+"m"+"&gpid="+gpid;
		Application.OpenURL ("http://billing.example/point/payment/STORE/value_card.php?" + _parm);
		cashViewObj.SetActive (true);
	}

	void onclickCreditcard()
	{
		string _parm = "ID="+PlatformData.instance.ID+"&nickname="+PlatformData.instance.NICKNAME+"&from="+"m"+"&gpid="+gpid;
		Application.OpenURL ("http://billing.example/point/payment_gg_new/4/index.php?" + _parm);
		cashViewObj.SetActive (true);
	}

	#endregion
	#region 禮物
	/// <summary>
	/// Loads the gift table and asks the server for gift state. isGiftInit is cleared so getGift
	/// ignores clicks until the first setGiftData reply. The lookups are guarded by giftBtn being
	/// null, so entering the lobby again does not add a second click listener. The button, icon and
	/// texts are hidden until the reply decides what to show.
	/// </summary>
	void InitGift()
	{
		//取得table
		StartCoroutine ("getAccumulateGiftTable");
		//初始化遊戲
		isGiftInit = false;
		if (giftBtn == null) 
		{
			giftBtn = transform.FindChild ("BottonBG/LOBY/gift").GetComponent<Button> ();
			giftBtn.onClick.AddListener (getGift);
			countdownTxt = transform.FindChild ("BottonBG/LOBY/gift/time").GetComponent<Text> ();
			resetGiftTime = transform.FindChild ("BottonBG/LOBY/gift/day").GetComponent<Text> ();
			giftImg = transform.FindChild ("BottonBG/LOBY/gift/giftani").gameObject;
			giftViewObj = transform.FindChild ("gift_prize").gameObject;
			giftCoinTxt = transform.FindChild ("gift_prize/Text").GetComponent<Text> ();
			fxCoingift = transform.FindChild ("FX_CoinExplosion").gameObject;
			fxGetCoin = transform.FindChild ("gift_prize/FX_CoinCollege").gameObject;
		}
		giftBtn.interactable = false;
		giftImg.SetActive (false);
		countdownTxt.gameObject.SetActive (false);
		resetGiftTime.gameObject.SetActive (false);
		getResetgiftTime ();
		Network.instance.C2S_TriggerEvent (200002, 99, string.Empty);//初始化禮物資料
	}
	private GameObject fxGetCoin;
	//禮物
	private Button giftBtn;
	private Text countdownTxt;
	private Text resetGiftTime;
	private GameObject giftImg;
	private bool isGiftInit;
	private bool giftInprogress;
	private GameObject giftViewObj;
	private Text giftCoinTxt;
	private GameObject fxCoingift;

	/// <summary>
	/// Loads the accumulategift text asset from the tables bundle; giftTable stays null until this
	/// callback has parsed it.
	/// </summary>
	IEnumerator getAccumulateGiftTable()
	{
		yield return StartCoroutine (BaseLoader.instance.Load ("tables.unity3d", "accumulategift", typeof(TextAsset), (result) => {
			TextAsset _accumulategift = result.GetAsset<TextAsset> ();
			Debug.Log(_accumulategift.text);
			giftTable = JsonUtility.FromJson<AccumulateGift>(_accumulategift.text);
		})); 
	}
	AccumulateGift giftTable;

	/// <summary>
	/// Both guards block the request before the first reply and while a claim is pending, so a
	/// double click sends only one claim. The prize text is filled from the table at once, so
	/// nextGiftNo must parse as an int. The collect effect is hidden so it can play again later.
	/// </summary>
	void getGift()
	{
		if (!isGiftInit || giftInprogress)
			return;
		giftInprogress = true;
		Network.instance.C2S_TriggerEvent (200002, 1, nextGiftNo);
		giftCoinTxt.text = giftTable.GetGift (int.Parse(nextGiftNo));
		fxGetCoin.SetActive (false);
	}

	#region callback
	/// <summary>
	/// _value has the form "next$seconds" and needs at least two fields. "3$600" sets nextGiftNo to
	/// "3" and countDown to 600, shows "00:10:00" and starts the countdown. "5$0" enables the
	/// button. "0$0" means no gift is left and shows the reset time instead. If getGift started a
	/// claim, this reply also opens the prize window.
	/// </summary>
	public void setGiftData(string _value)
	{
		isGiftInit = true;
		if (giftInprogress) 
		{
			//打開禮物外框
			giftViewObj.SetActive (true);
			fxCoingift.SetActive (true);
		}
		giftInprogress = false;
		//倒數時間設定
		string[] items = _value.Split ('$');
		countDown = int.Parse (items[1]);
		nextGiftNo = items[0];
		if(countDown == 0)//剩餘時間為0,代表禮物領取正確
		{
			if (nextGiftNo == "0") //無禮物
			{
				//隱藏所有文字與圖示
				giftImg.SetActive (false);
				giftBtn.interactable = false;
				countdownTxt.gameObject.SetActive (false);
				resetGiftTime.gameObject.SetActive (true);
				return;
			}
			//顯示點我有禮物
			giftImg.SetActive (true);
			giftBtn.interactable = true;
			countdownTxt.gameObject.SetActive (false);
		}
		else//剩餘時間不為0，代表尚未結束
		{
			//顯示需要倒數文字
			giftImg.SetActive (false);
			giftBtn.interactable = false;
			countdownTxt.gameObject.SetActive (true);
			countdownTxt.text = getCountDownTxt ();
			// Stopping by name first keeps only one countdown chain running when replies arrive
			// repeatedly.
			StopCoroutine ("countDownPropress");
			StartCoroutine ("countDownPropress");
		}
	}
	//剩餘時間
	private int countDown;
	/// <summary>
	/// Gift number from the last server reply; "0" means no gift is left, and getGift sends it
	/// back.
	/// </summary>
	private string nextGiftNo = string.Empty;
	/// <summary>
	/// Runs one tick per coroutine: it waits one second and decrements before comparing. A value of
	/// 1 therefore reaches 0 and enables the gift. Any other value updates the text and starts a
	/// fresh copy of itself by name.
	/// </summary>
	IEnumerator countDownPropress()
	{
		yield return new WaitForSeconds(1f);
		if(--countDown == 0)//時間用完了
		{
			//顯示點我有禮物
			//禮物orz圖案
			giftImg.SetActive(true);
			//原先為禮物倒數文字
			giftBtn.interactable = true;
			countdownTxt.gameObject.SetActive(false);
		}
		else//時間尚未用完
		{
			//顯示文字倒數
			countdownTxt.text = getCountDownTxt();
			StopCoroutine("countDownPropress");
			StartCoroutine("countDownPropress");
		}
	}

	/// <summary>
	/// Splits the seconds into h:m:s with two-digit padding. For example 3725 gives 1, 62 % 60 = 2
	/// and 5, so "01:02:05". Hours do not wrap, so 90000 gives "25:00:00".
	/// </summary>
	private string getCountDownTxt()
	{
		//格式化成小時:分:秒
		int hour = countDown / 3600;
		int min = countDown / 60 % 60;
		int sec = countDown % 60;
		return hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
	}

	/// <summary>
	/// Sends the data refresh request, swaps the burst effect for the collect effect, and closes
	/// the window after the 1.1 s delay in closeGiftView.
	/// </summary>
	void onClickGetGiftBtn()
	{
		//關閉視窗
		//發射領取站內信
		Network.instance.C2S_GetData();
		//播放金錢移動特效
		fxCoingift.SetActive (false);
		fxGetCoin.SetActive (true);
		StartCoroutine ("closeGiftView");
	}

	IEnumerator closeGiftView()
	{
		yield return new WaitForSeconds(1.1f);
		giftViewObj.SetActive (false);
	}

	/// <summary>
	/// Takes the local hour as the fourth space-separated field of the formatted time. At 04:59 the
	/// reset shows today at 05:00; from 05:00 onward it shows tomorrow at 05:00.
	/// </summary>
	void getResetgiftTime()
	{
		string dateFormat = "yyyy MM dd HH";
		string today = DateTime.Now.ToString(dateFormat);
		string[] dateArray = today.Split(' ');
		int hour = int.Parse(dateArray[3]);

		if (hour >= 5) {//五點以後，累積禮物為明天5點
			resetGiftTime.text = DateTime.Now.AddDays(1).ToString ("yyyy/MM/dd") + " 05:00";
		} else {//五點以前，累積禮物為今天5點
			resetGiftTime.text = DateTime.Now.ToString ("yyyy/MM/dd") + " 05:00";
		}
	}
	#endregion
	#endregion
	#region 主程式
	/// <summary>
	/// Maximum number of rows kept in each chat queue; msgHeight is the row height in pixels, used
	/// for grid height and scrolling.
	/// </summary>
	private const int totalMsgCount = 35;
	private const int msgHeight = 55;
	/// <summary>
	/// Regex alternation used by sendCharMsg, with IgnoreCase, to replace each match by a single
	/// "*". At each position the first listed alternative that matches wins, so entry order decides
	/// how much of a phrase collapses into one star.
	/// </summary>
	private string TEXT_FILTER = "(幹你娘|幹妳媽|操你媽|操妳媽|幹令娘|幹另娘|娘你幹|娘妳幹|媽你幹|媽妳幹|媽你操|媽妳操|娘令幹|娘另幹|幹你ㄇ|幹妳ㄇ|貝戈戈|貝哥哥|賤女人|賤男人|靠北|靠腰|靠妖|腰靠|北靠|妖靠|雞巴|巴雞|娘你|娘另|娘另|的媽|ㄉㄇ|麻破|人賤|賤犯|ㄅ雞|掰雞|ㄅㄐ|歪雞|你娘|另娘|令娘|媽的|ㄇㄉ|破麻|賤人|犯賤|雞ㄅ|雞掰|ㄐㄅ|雞歪|幹|操|雞|賤|多樂米|明星三缺一|戲谷|大悶鍋|旺來|玩子|土撥鼠橘樂町|明星賭城|娛樂城|星城|老子有錢|九洲娛樂城|搓麻將|鑽石俱樂部|神來也|歡樂谷|妞妞|new777|NEW777|New777|New777|nEw777|nEW777|neW777|New777|推薦人|回收|平台開單|代收服務|博奕遊戲|博奕|FUCK|Fuck|fuck|屄|肛交|肏|屁眼|乳交|陰唇|陰蒂|強姦|輪姦|操你|操妳|插你|插妳|雞姦|陰唇|淫水|奶子|奶頭|射精|賤貨|王八蛋|你娘咧|狗娘養|塞你老母|塞你老師|塞你爸|塞你娘|塞拎|幹你|幹妳|幹拎|賤B|駛你公|駛你母|駛你老母|駛你老師|駛你爸|駛你娘|操78|操機掰|機八|機巴|雞八|雞巴|雞叭|雞芭|贛您娘|灨你娘|賣幣|外掛|加速器|滑鼠連點|賣幣|幣商|腳本|王小明)";
	#region 聊天室
	/// <summary>
	/// Prefab for every chat row; the code expects a ChatMsg and a Button on it and children named
	/// "name" and "msg".
	/// </summary>
	public GameObject chatMsgObj;

	private GameObject chatUI;

	private Button lobbyMsgBtn;
	private Button priavteMsgBtn;
	private Button friendsListBtn;
	private Button addFriendBtn;
	private RectTransform lobbyScrollGrid;//訊息區域
	private RectTransform privateScrollGrid;//訊息區域
	/// <summary>
	/// Lobby rows, oldest first. privateMsgQueue holds the private tab rows; a whisper adds one row
	/// to each queue.
	/// </summary>
	Queue<GameObject> msgQueue;
	Queue<GameObject> privateMsgQueue;
	private GameObject friendList;//好友清單視窗
	private GameObject friendListPanel;
	private GameObject friendBtn;//好友名單按鈕
	/// <summary>
	/// Counts only messages that arrive while the chat panel is hidden; opening or closing the
	/// panel resets it.
	/// </summary>
	private int missMsgCount;//未讀取訊息
	private InputField chatInputField;//聊天文字欄位
	/// <summary>
	/// 0 is the lobby tab and 1 the private tab; the two tab switchers return early when the value
	/// already matches.
	/// </summary>
	private int msgType;//目前在哪一個訊息框
	/// <summary>
	/// Current whisper target; empty means none is selected, and sendCharMsg then refuses to
	/// whisper.
	/// </summary>
	private string friendName = string.Empty;
	private List<string> friendNameList = new List<string>();

	private Text missMsgCountText;

	/// <summary>
	/// Called last in Awake, after the HUD lookups.
	/// </summary>
	void chatAwake()
	{
		missMsgCount = 0;
		msgQueue = new Queue<GameObject> ();
		privateMsgQueue = new Queue<GameObject> ();
		chatUI = transform.FindChild ("talk").gameObject;
		friendsListBtn = chatUI.transform.FindChild ("Friends_Button").GetComponent<Button> ();//好友名單按鈕
		lobbyScrollGrid = chatUI.transform.FindChild ("lobbyMsg/allMsg").GetComponent<RectTransform> ();//大廳訊息區
		privateScrollGrid = chatUI.transform.FindChild ("privateMsg/allMsg").GetComponent<RectTransform> ();//密傳訊息區
		chatInputField = chatUI.transform.FindChild ("Inputbox/InputField").GetComponent<InputField>();
		lobbyMsgBtn = chatUI.transform.FindChild ("lobbyMsgBtn").GetComponent<Button> ();
		priavteMsgBtn = chatUI.transform.FindChild ("privateMsgBtn").GetComponent<Button> ();
		friendList = chatUI.transform.FindChild ("FriendList").gameObject;
		friendListPanel = chatUI.transform.FindChild ("FriendListPanel").gameObject;
		friendBtn = chatUI.transform.FindChild ("FriendBtn").gameObject;
		addFriendBtn = chatUI.transform.FindChild ("AddFriendBtn").GetComponent<Button>();
		missMsgCountText = transform.FindChild ("missMsgCount").GetComponent<Text>();
		addChatEvent ();
	}
	void addChatEvent()
	{
		chatUI.transform.FindChild ("send_btn").GetComponent<Button> ().onClick.AddListener (sendCharMsg);
		lobbyMsgBtn.onClick.AddListener (onChangeLobbyMsg);
		priavteMsgBtn.onClick.AddListener (onChangePrivateMsg);
		chatUI.transform.FindChild ("Close").GetComponent<Button> ().onClick.AddListener (onOpenChatUI);
		friendsListBtn.onClick.AddListener (onClickFriendList);
		friendListPanel.GetComponent<Button> ().onClick.AddListener (closeFriendList);
		addFriendBtn.onClick.AddListener (onClickAddFrined);
	}
	/// <summary>
	/// Sends the add request for the current whisper target and hides the button; friendNameList is
	/// not updated until the next showFriendList.
	/// </summary>
	void onClickAddFrined()
	{
		ChatNetwork.instance.C2S_ModifyFriend(1,1,friendName);
		addFriendBtn.gameObject.SetActive(false);
	}
	void closeFriendList()
	{
		friendList.SetActive (false);
		friendListPanel.SetActive (false);
	}
	/// <summary>
	/// Toggles the list. Opening only sends the request; the panel appears when showFriendList
	/// receives the reply.
	/// </summary>
	void onClickFriendList()
	{
		if (friendList.activeSelf) 
		{
			closeFriendList();
			return;
		}
		ChatNetwork.instance.C2S_GetFriend();
	}
	//顯示好友清單
	public void showFriendList(string friendStr)
	{
		Transform gird = friendList.transform.FindChild("Grid");

        foreach (Transform item in gird) {

            GameObject _gamObj = item.gameObject;
            Destroy(_gamObj);
        }

		friendNameList.Clear ();//先清除名單
		string[] friends = friendStr.Split ('#');
		for (int i = 0; i < friends.Length; i++)
		{
			string[] values = friends [i].Split (',');
			string _friendName = values[0];
			if (_friendName == string.Empty) 
			{
				continue;
			}
			friendNameList.Add (_friendName);
		}
		//清完名單
		friendListPanel.SetActive (true);
		friendList.SetActive (true);
		friendList.transform.FindChild ("noFriend").gameObject.SetActive (false);
		if (friendNameList.Count == 0) 
		{
			friendList.transform.FindChild ("noFriend").gameObject.SetActive (true);
			return;
		}
		foreach (string _name in friendNameList) 
		{
			GameObject btn = Instantiate(friendBtn).gameObject;
			Text btnText = btn.transform.FindChild ("Text").GetComponent<Text> ();
			btnText.text = _name;
			btn.transform.SetParent (gird);
			btn.transform.localScale = new Vector3 (1, 1, 1);
			btn.GetComponent<RectTransform>().anchoredPosition = new Vector3 (1, 1, 1);
			// btn is declared inside the loop, so each lambda captures its own button.
			btn.GetComponent<Button> ().onClick.AddListener (() => 
			{
				onClickFriendName(btn);;
			});
		}
	}
	/// <summary>
	/// Reads the name from the button's first child. The label is set here as well because
	/// onChangePrivateMsg returns early when the private tab is already open.
	/// </summary>
	void onClickFriendName(GameObject obj)
	{
		string _friendName = obj.transform.GetChild (0).GetComponent<Text> ().text;
		friendName = _friendName;
		friendsListBtn.gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = friendName;
		closeFriendList ();
		onChangePrivateMsg ();
		addFriendBtn.gameObject.SetActive(false);
	}

	void onChangeLobbyMsg()
	{
		if (msgType == 0)
			return;
		//大廳
		lobbyMsgBtn.gameObject.transform.FindChild ("Checkmark").gameObject.SetActive (true);
		priavteMsgBtn.gameObject.transform.FindChild ("Checkmark").gameObject.SetActive (false);
		chatUI.transform.FindChild ("privateMsg").gameObject.SetActive (false);
		chatUI.transform.FindChild ("lobbyMsg").gameObject.SetActive (true);
		msgType = 0;
		friendsListBtn.gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "好友清單";
		friendName = string.Empty;
		addFriendBtn.gameObject.SetActive(false);
	}
	void onChangePrivateMsg()
	{
		if (msgType == 1)
			return;
		lobbyMsgBtn.gameObject.transform.FindChild ("Checkmark").gameObject.SetActive (false);
		priavteMsgBtn.gameObject.transform.FindChild ("Checkmark").gameObject.SetActive (true);
		chatUI.transform.FindChild ("privateMsg").gameObject.SetActive (true);
		chatUI.transform.FindChild ("lobbyMsg").gameObject.SetActive (false);
		msgType = 1;
		if (friendName != string.Empty) 
		{
			friendsListBtn.gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = friendName;
		} 
		else 
		{
			friendsListBtn.gameObject.transform.FindChild ("Text").GetComponent<Text> ().text = "好友清單";
		}
		addFriendBtn.gameObject.SetActive(false);
	}
	/// <summary>
	/// Count is read first because each Dequeue shrinks the queue; only lobby rows are removed.
	/// </summary>
	void clearAllMsg()
	{
		int _count = msgQueue.Count;
		for (int i = 0; i < _count; i++) {
			GameObject msgObj = msgQueue.Dequeue ();
			Destroy (msgObj);
		}
	}
	//送出聊天訊息
	private void sendCharMsg()
	{
		string _msg = chatInputField.text;
		if (_msg == string.Empty)
			return;
		_msg = Regex.Replace (_msg.Trim(), TEXT_FILTER, "*", RegexOptions.IgnoreCase);
		if (msgType == 0) 
		{
			//大廳訊息
			ChatNetwork.instance.C2S_PostMessage(_msg);
			chatInputField.text = string.Empty;
		} 
		else 
		{
			//密傳訊息
			if (friendName != string.Empty) 
			{
				ChatNetwork.instance.C2S_Whisper (friendName, _msg);
			} 
			else 
			{
				S2C_Whisper (string.Empty, string.Empty, "密傳失敗，未選取密傳對象。", true);
			}
			chatInputField.text = string.Empty;
		}
	}

	string chkMsgContent(string msg)
	{
		return msg;
	}
	//大廳訊息
	public void showChatMsg(string playerName,string msg,int type)
	{
		//是否顯示未讀訊息
		if (!chatUI.activeSelf) 
		{
			missMsgCount++;
			if (missMsgCount < 10) {
				missMsgCountText.text = missMsgCount.ToString ();
			} else {
				missMsgCountText.text = "9+";
			}
		}

		GameObject msgObj = Instantiate(chatMsgObj).gameObject;
		ChatMsg _chatMsg = msgObj.transform.GetComponent<ChatMsg> ();
		msgObj.transform.SetParent (chatUI.transform.FindChild ("lobbyMsg/allMsg/"));
		msgObj.transform.localScale = new Vector3 (1, 1, 1);
		msgObj.GetComponent<Button> ().onClick.AddListener (() => onClickMsg (msgObj));
		Text nameText = msgObj.transform.FindChild ("name").GetComponent<Text> ();
		Text msgText = msgObj.transform.FindChild ("msg").GetComponent<Text> ();
		setMsgQueue (msgObj);

		if (playerName == PlatformData.instance.NICKNAME) 
		{
			nameText.text = "你說:";
			scrollToLower ();
		} 
		else 
		{
			nameText.text = "[" + playerName + "]說:";
			_chatMsg.Speaker = playerName;
			_chatMsg.isCanClick = true;
		}
		msgText.text = msg;
		_chatMsg.Msg = msg;
	}
	//大廳密傳
	public void S2C_Whisper(string speaker,string listener,string msg,bool isOffline = false)
	{
		//將密傳自己再顯示一次
		//是否顯示未讀訊息
		if (!chatUI.activeSelf) 
		{
			missMsgCount++;
			missMsgCountText.text = missMsgCount < 10 ? missMsgCount.ToString() : "9+";
		}
		
		GameObject msgObj = Instantiate(chatMsgObj).gameObject;
		ChatMsg _chatMsg = msgObj.transform.GetComponent<ChatMsg> ();
		msgObj.transform.SetParent (chatUI.transform.FindChild ("privateMsg/allMsg/"));
		msgObj.transform.localScale = new Vector3 (1, 1, 1);
		Text nameText = msgObj.transform.FindChild ("name").GetComponent<Text> ();
		Text msgText = msgObj.transform.FindChild ("msg").GetComponent<Text> ();
		msgObj.GetComponent<Button> ().onClick.AddListener (() => onClickMsg (msgObj));
		setMsgQueue (msgObj,true);

		if (isOffline) 
		{
			nameText.text = "<color=#FFFF00>[系統]：</color>";
			msgText.text = "<color=#FFFF00>"+msg+"</color>";
		}
		else 
		{
			if (speaker == PlatformData.instance.NICKNAME) 
			{
				nameText.text = "你對[" + listener + "]密傳:";
				_chatMsg.Speaker = listener;
				_chatMsg.isCanClick = true;
				scrollToLower ();
			} 
			else 
			{
				nameText.text = "[" + speaker + "]對你密傳:";
				_chatMsg.Speaker = speaker;
				_chatMsg.isCanClick = true;
			}
			msgText.text = "<color=#DF01D7>"+msg+"</color>";
		}
		
		//大廳顯示密傳
		GameObject lobbyMsgObj = Instantiate(msgObj).gameObject;
		ChatMsg lChatMsg = lobbyMsgObj.transform.GetComponent<ChatMsg> ();
		//2015/10/21,調整密傳回覆
		if (speaker == PlatformData.instance.NICKNAME) 
		{
			lChatMsg.Speaker = listener;
		}
		else
		{
			lChatMsg.Speaker = speaker;
		}
		lChatMsg.isCanClick = true;
		lobbyMsgObj.transform.SetParent (chatUI.transform.FindChild ("lobbyMsg/allMsg/"));
		lobbyMsgObj.transform.localScale = new Vector3 (1, 1, 1);
		lobbyMsgObj.transform.localPosition = new Vector3 (0, 0, 0);
		lobbyMsgObj.GetComponent<Button> ().onClick.AddListener (() => onClickMsg (lobbyMsgObj));
		setMsgQueue (lobbyMsgObj);
	}

	/// <summary>
	/// When a queue holds totalMsgCount rows the oldest is destroyed before the new one is added,
	/// so each queue stays at 35 or fewer. Grid height is 55 × count, for example 35 rows gives
	/// 1925, at a fixed width of 820.
	/// </summary>
	private void setMsgQueue(GameObject msgObj,bool isprivate = false)
	{
		if (isprivate) 
		{
			if (privateMsgQueue.Count >= totalMsgCount) 
			{
				GameObject deleteMsg = privateMsgQueue.Dequeue ();
				Destroy (deleteMsg);
			}
			privateMsgQueue.Enqueue (msgObj);

			int height = msgHeight * privateMsgQueue.Count;
			privateScrollGrid.sizeDelta = new Vector2 (820, (float)height);
		}
		else
		{
			if (msgQueue.Count >= totalMsgCount) 
			{
				GameObject deleteMsg = msgQueue.Dequeue ();
				Destroy (deleteMsg);
			}
			msgQueue.Enqueue (msgObj);
			
			int height = msgHeight * msgQueue.Count;
			lobbyScrollGrid.sizeDelta = new Vector2 (820, (float)height);
		}
	}
	//點擊訊息回調
	private void onClickMsg(GameObject obj)
	{
		ChatMsg chatMsg = obj.GetComponent<ChatMsg> ();
		if (chatMsg.isCanClick) 
		{
			//回覆密傳
			friendName = chatMsg.Speaker;
			msgType = 0;
			onChangePrivateMsg ();
			//如果沒有好友則顯示加好友
			if (!friendNameList.Contains (friendName)) 
			{
				addFriendBtn.gameObject.SetActive(true);
			}
		}
	}
	//聊天室訊息滾至最後面
	private void scrollToLower()
	{
		int _height = 0;
		if (msgQueue.Count > 7) {
			_height = msgHeight * (msgQueue.Count - 7);
			lobbyScrollGrid.anchoredPosition = new Vector2 (lobbyScrollGrid.anchoredPosition.x, _height);
			
		}
		if (privateMsgQueue.Count > 7) {
			_height = msgHeight * (privateMsgQueue.Count - 7);
			privateScrollGrid.anchoredPosition = new Vector2 (privateScrollGrid.anchoredPosition.x, _height);
		}
	}
	//密傳對象離線
	public void playerOffLien()
	{
		S2C_Whisper (string.Empty, string.Empty, "密傳失敗，對方已離線。", true);
	}
	//開啟聊天室
	private void onOpenChatUI()
	{
		if (chatUI.activeSelf) {
			chatUI.SetActive (false);
		} else {
			chatUI.SetActive (true);
			onCloseCash ();
			scrollToLower ();
		}
		//clear missMsgCountText
		missMsgCount = 0;
		missMsgCountText.text = string.Empty;
	}
	#endregion

	//point
	private GameObject lobbyObj;
	private GameObject TopObj;
	private GameObject playObj;
	private GameObject jpObj;
	private GameObject homeObj;
	private GameObject catDisableObj;
	private Button spinObj;
	private Button spinStopObj;
	private Button PlayerInfoBtn;
	private Button ChatBtn;
	private Button DailyBtn;
	private Button rankBtn;
	/// <summary>
	/// Texts of the four jackpot labels JP0 to JP3; upDataJP indexes this array by _type.
	/// </summary>
	private Text[] JPtxtArry = new Text[4];
	private Text coinText;
	private Text WinCoinText;
	private Text totalBetText;
	private Text machineNo;
	private P_Lobby lobby;
	/// <summary>
	/// The lookups must come before AddBtnListener, which uses spinObj, spinStopObj, PlayerInfoBtn,
	/// DailyBtn, rankBtn, ChatBtn and homeObj. getCashType runs here so cashViewObj exists before
	/// any lobby setup.
	/// </summary>
	void Awake(){
		lobbyObj = transform.FindChild ("BottonBG/LOBY").gameObject;
		TopObj = transform.FindChild ("TopBG").gameObject;
		playObj = transform.FindChild ("BottonBG/PLAY").gameObject;
		jpObj = transform.FindChild ("JP").gameObject;
		homeObj = transform.FindChild ("Home").gameObject;
		catDisableObj = transform.FindChild ("BottonBG/LOBY/disable").gameObject;

		getCashType ();
		spinObj = transform.FindChild ("BottonBG/PLAY/SPIN/Button").GetComponent<Button> ();
		spinStopObj = transform.FindChild ("BottonBG/PLAY/SPIN/Button_stop").GetComponent<Button> ();
		PlayerInfoBtn = transform.FindChild("L/Info").GetComponent<Button>();
		ChatBtn = transform.FindChild("L/talk").GetComponent<Button>();
		DailyBtn = transform.FindChild ("BottonBG/LOBY/Diary/Diarybtn").GetComponent<Button> ();
		rankBtn = transform.FindChild ("BottonBG/LOBY/ranking").GetComponent<Button> ();
		for (int i = 0; i < 4; i++) {
			JPtxtArry [i] = transform.FindChild ("JP/JP"+i.ToString()+"/Text").GetComponent<Text> ();
		}
		coinText = transform.FindChild ("BottonBG/coinTxt").GetComponent<Text> ();
		WinCoinText = transform.FindChild ("BottonBG/PLAY/WIN/Text").GetComponent<Text> ();
		totalBetText = transform.FindChild ("BottonBG/PLAY/totalbet/Txt").GetComponent<Text> ();
		machineNo = transform.FindChild ("BottonBG/PLAY/machine_num/Text").GetComponent<Text> ();
		AddBtnListener();

		chatAwake();
	}

	void AddBtnListener()
	{
		transform.FindChild ("L/Store").GetComponent<Button>().onClick.AddListener(onOpenStore);
		homeObj.GetComponent<Button>().onClick.AddListener(onClickHome);
		homeObj.transform.FindChild("Info").GetComponent<Button>().onClick.AddListener(onClickInfo);
		transform.FindChild("BottonBG/PLAY/totalbet/up").GetComponent<Button>().onClick.AddListener(onClickBetUp);
		transform.FindChild ("BottonBG/PLAY/totalbet/down").GetComponent<Button>().onClick.AddListener(onClickBetDown);
		spinObj.onClick.AddListener(onClickSpin);
		spinStopObj.onClick.AddListener(onClickSpinStop);
		transform.FindChild ("gift_prize/Button").GetComponent<Button> ().onClick.AddListener (onClickGetGiftBtn);
		PlayerInfoBtn.onClick.AddListener (onOpenInfoSelect);
		DailyBtn.onClick.AddListener (onClickDailyBtn);
		transform.FindChild("BottonBG/LOBY/catbt").GetComponent<Button>().onClick.AddListener(onClickCatBtn);
		rankBtn.onClick.AddListener (onClickOpenRank);
		transform.FindChild("TopBG/activity_btn").GetComponent<Button>().onClick.AddListener(onOpenActivity);
		ChatBtn.onClick.AddListener (onOpenChatUI);
	}
	// Use this for initialization
	void Start () {
		// Unity keeps only root objects across scene loads, so clearParent detaches the HUD and
		// calls this again.
		DontDestroyOnLoad (this);
	}
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// worldPositionStays false keeps the local layout under the new parent; sibling index 2 sets
	/// its draw order among the parent's children.
	/// </summary>
	public void setLobbyView(Transform _parent){
		transform.SetParent (_parent, false); 
		transform.SetSiblingIndex (2);
		lobbyInit ();
	}

	public void setGameView(Transform _parent,bool _isMainGame){
		transform.SetParent (_parent,false); 
		if (_isMainGame)
			GameMainGameInit ();
		else
			GameLobbyInit ();
	}
		
	//大廳介面
	void lobbyInit()
	{
		//開放按鈕
		lobbyObj.SetActive (true);
		playObj.SetActive (false);
		homeObj.SetActive (false);
		TopObj.SetActive (true);
		jpObj.SetActive (false);
		lobby = transform.parent.GetComponent<P_Lobby> ();
		PlayerInfoBtn.gameObject.SetActive (true);
		rankBtn.interactable = true;
		DailyBtn.interactable = true;
		catDisableObj.SetActive (false);
		lobby.setCatBtnText (transform.FindChild ("BottonBG/LOBY/catbt/Text").GetComponent<Text> ());
		lobby.setDataPlayerObj (transform.FindChild ("TopBG/VIPTxt").gameObject, transform.FindChild ("BottonBG/LvTxt").gameObject, transform.FindChild ("BottonBG/coinTxt").gameObject, 
			transform.FindChild ("BottonBG/Energy").GetComponent<Image> (), transform.FindChild ("BottonBG/Energy/Text").GetComponent<Text> ());
		lobby.setDailyObj (transform.FindChild ("BottonBG/LOBY/Diary/Diarybtn/historyTxt").GetComponent<Text> (), transform.FindChild ("BottonBG/LOBY/Diary/circle").GetComponent<Image> ());
		lobby.setCachObj (cashViewObj);
		//init download
		StopCoroutine ("downLoadGameFlag");
		StartCoroutine ("downLoadGameFlag");
		InitGift();
	}
	//遊戲大廳介面
	void GameLobbyInit()
	{
		homeObj.SetActive (true);
		lobbyObj.SetActive (true);
		playObj.SetActive (false);
		TopObj.SetActive (false);
		DailyBtn.interactable = false;
		rankBtn.interactable = false;
		PlayerInfoBtn.gameObject.SetActive (false);
		catDisableObj.SetActive (true);
		jpObj.SetActive (true);
		spinObj.gameObject.SetActive (true);
		spinObj.interactable = true;
		spinStopObj.gameObject.SetActive (false);
		spinStopObj.interactable = true;
	}
	//遊戲主畫面
	void GameMainGameInit()
	{
		lobbyObj.SetActive (false);
		playObj.SetActive (true);
	}

	/// <summary>
	/// The yield waits for the loader coroutine, so the lobby views open only after the game flags
	/// have been parsed.
	/// </summary>
	IEnumerator downLoadGameFlag()
	{
		yield return StartCoroutine (BaseLoader.instance.Load ("tables.unity3d", "gameFlag", typeof(TextAsset), (result) => {
			TextAsset _gameFlag = result.GetAsset<TextAsset> (); 
			Debug.Log (_gameFlag.text);
			PlatformData.instance.gameFlag = JsonUtility.FromJson<GameFlag>(_gameFlag.text);
		})); 
		lobby.viewStatus = P_Lobby.OpenViewStatus.start;
		lobby.openViews (null);
	}

	#region 偏好設定每日簽到與貓貓
	/// <summary>
	/// The flag is set before the request. The date argument is the year followed by a two-digit
	/// month.
	/// </summary>
	void onClickDailyBtn()
	{
		lobby.isOpenDailySignView = true;
		string today = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString("00");
		Network.instance.C2S_TriggerEvent (200001, 99, today);
	}

	public void onClickCatBtn()
	{
		Network.instance.C2S_TriggerEvent (200003, 99, string.Empty);//貓貓
		lobby.isOpenCatView = true;
	}

	public void onClickOpenRank()
	{
		lobby.openRankView ();
	}
	#endregion
	#region 改變jp與金錢數字
	//JP
	public void upDataJP(string _Money,int _type = 0)
	{
		JPtxtArry [_type].text = _Money;
		if(_type == 0 || _type == 1)
		{
			JPtxtArry [0].gameObject.transform.parent.gameObject.SetActive(_type == 0);
			JPtxtArry [1].gameObject.transform.parent.gameObject.SetActive(_type == 1);
			JPtxtArry [2].gameObject.transform.parent.gameObject.SetActive(_type == 1);
			JPtxtArry [3].gameObject.transform.parent.gameObject.SetActive(_type == 1);
		}
	}
	//贏得現金
	public void upDataCoinTxt(string _Money)
	{
		coinText.text = _Money;
	}
	//取得贏得現金的gameobject
	public GameObject getCoinTxt()
	{
		return coinText.gameObject;
	}
	//獎項資訊
	public void upDataWinCoinTxt(string _Money)
	{
		WinCoinText.text = _Money;
	}
	//取得獎項資訊的gameobject
	public GameObject getWinCoinObj()
	{
		return WinCoinText.gameObject;
	}
	//升級表
	public void upDataTotalBetTxt(string _Money)
	{
		totalBetText.text = _Money;
	}

	public void upDataMachineNo(string _No)
	{
		machineNo.text = _No;
	}
	#endregion

	void onOpenInfoSelect()
	{
		lobby.onOpenInfoSelect ();
	}

	/// <summary>
	/// Opens an external member page built from the server-supplied base URL and the player ID.
	/// </summary>
	public void onOpenStore()
	{
		Application.OpenURL (ServerModel.inst.GoldenURL + "/member?username=" + PlatformData.instance.ID );
	}

	/// <summary>
	/// Unity's object test is false when lobby was never set or has been destroyed, so in game this
	/// does nothing.
	/// </summary>
	void onCloseCash()
	{
		if (lobby)//在遊戲中大廳已關閉
			lobby.openViews (cashViewObj);
	}

	void onOpenActivity()
	{
		lobby.openActivityView ();
	}

	/// <summary>
	/// Detaching first lets DontDestroyOnLoad apply, because it acts only on root objects.
	/// </summary>
	public void clearParent(){
		transform.SetParent (null, false); 
		DontDestroyOnLoad (this);
	}
		
	#region 主畫面操作
	//button on click event
	private P_PlayerUIBtn homeOnClick;
	//主畫面回大廳
	public void homeRegister(P_PlayerUIBtn _register){
		homeOnClick = _register;
	}
	void onClickHome(){
		if(homeOnClick != null){
			homeOnClick ();
		}
	}
	//二修訂
	//在大廳時，按下偏好資訊的選項
	private P_PlayerUIBtn infoOnClick;
	public void infoRegister(P_PlayerUIBtn _register){
		infoOnClick = _register;
	}
	void onClickInfo(){
		if(infoOnClick != null){
			infoOnClick ();
		}
	}

	//三修訂
	//自動玩
	private P_PlayerUIBtn autoOnClick;
	public void autoRegister(P_PlayerUIBtn _register){
		autoOnClick = _register;
	}
	/// <summary>
	/// Calls the auto hook and then the spin hook, in that order, on each call.
	/// </summary>
	public void autoPlay(){
		if(autoOnClick != null){
			autoOnClick ();
		}
		onClickSpin ();
	}
	//上下注
	private P_PlayerUIBtn betUpOnClick;
	public void betUpRegister(P_PlayerUIBtn _register){
		betUpOnClick = _register;
	}
	void onClickBetUp(){
		if(betUpOnClick != null){
			betUpOnClick ();
		}
	}
	private P_PlayerUIBtn betDownOnClick;
	public void betDownRegister(P_PlayerUIBtn _register){
		betDownOnClick = _register;
	}
	void onClickBetDown(){
		Debug.Log ("onClickBetDown");
		if(betDownOnClick != null){
			betDownOnClick ();
		}
	}
	//spin
	private P_PlayerUIBtn spinOnClick;
	public void spinRegister(P_PlayerUIBtn _register){
		spinOnClick = _register;
	}
	void onClickSpin(){
		if(spinOnClick != null){
			spinOnClick ();
		}
	}
	/// <summary>
	/// These setters only change the spin and stop buttons' visibility and interactability; the
	/// game code that registered the hooks decides when to call them.
	/// </summary>
	public void setSpinActive(bool flag){
		spinObj.gameObject.SetActive (flag);
	}
	public void setSpinEnable(bool flag){
		spinObj.interactable = flag;
	}
		
	P_PlayerUIBtn spinStopOnClick;
	public void spinStopRegister(P_PlayerUIBtn _register){
		spinStopOnClick = _register;
	}
	void onClickSpinStop(){
		if(spinStopOnClick != null){
			spinStopOnClick ();
		}
	}
	public void setSpinStopActive(bool flag){
		spinStopObj.gameObject.SetActive (flag);
	}
	public void setSpinStopEnable(bool flag){
		spinStopObj.interactable = flag;
	}
	#endregion
	#endregion
}
