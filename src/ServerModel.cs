/*
 * Holds the server endpoints and the current player's login data as one scene component reached
 * through a static reference. P_GameCtrl's login methods write uid, pw and isGoldenAccount here
 * before connecting. Fields marked NonSerialized are not saved with the scene, so they always keep
 * the values set in code. The other public fields can be overridden by values saved in the
 * Inspector.
 */
using UnityEngine;

public class ServerModel : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until this component has awoken; if several copies exist,
    /// the last one to wake replaces the others.
    /// </summary>
    public static ServerModel inst;

    /// <summary>
    /// 游戏服务器防火墙中白名单的IP
    /// </summary>
    [System.NonSerialized]
    public string ip = "203.0.113.10";
    /// <summary>
    /// 网页上线的地址
    /// </summary>
    [System.NonSerialized]
    public string thirdLoginURL = "http://portal.example/web/game/login.php?";
    /// <summary>
    /// 游戏DOWNLOAD网页
    /// </summary>
    [System.NonSerialized]
    public string downloadPath = "http://download.example";
    /// <summary>
    /// 排行榜的地址
    /// </summary>
    [System.NonSerialized]
    public string rankingURL = "http://portal.example/web/renew/renew.php";
    /// <summary>
    /// 樂園網址
    /// </summary>
    [System.NonSerialized]
    public string GoldenURL = "http://www.park.example";
    /// <summary>
    /// 遊戲內跑馬燈XML的地址 (the four game Controls read it)
    /// </summary>
    [System.NonSerialized]
    public string marqueeURL = "http://marquee.example//game_client/in_game_marquee.xml";
    /// <summary>
    /// Facebook大頭貼的地址 (P_Lobby reads "<graphURL>/<id>/picture")
    /// </summary>
    [System.NonSerialized]
    public string graphURL = "http://graph.facebook.com";
    /// <summary>
    /// 是否网络登录
    /// </summary>
    public bool isNetwork = true;
    /// <summary>
    /// 账号
    /// </summary>
    public string uid = "TS000001";
    /// <summary>
    /// 密码
    /// </summary>
    public string pw = "<password>";
    /// <summary>
    /// P_GameCtrl.Login sets this to true and ThirdPartyLogin sets it to false; loginSucceed saves
    /// the account locally only when it is true.
    /// </summary>
    public bool isGoldenAccount = true;
	/// <summary>
	/// 網頁傳來的認證碼
	/// </summary>
	public string Token;

	public long RealLinkBonus;

	public int[] _BetTypes = new int[1];
	public int _BetTypesPin;

	/// <summary>
	/// A=1 = 免費,B=2 = 試玩,C=3 = 金幣試玩,D=4 = 兌換,E=5 = 遊戲幣,F=6 = 現金
	/// </summary>
	public uint goldType;

	public int codepage = 950;

	public string port = "20000";

	/// <summary>
	/// 儲值介面："cash" 為儲值列表(IAP)，"cash_Golden APK" 為網頁儲值
	/// </summary>
	public string cashType = "cash_Golden APK";

    void Awake()
    {
        inst = this;
    }
}
