/*
 * Lobby tile for one game, identified by its GameObject name parsed as an integer game type. It
 * shows that game's jackpot and one of three states: lock, PLAYNOW or required level. Both are
 * refreshed through static P_GameCtrl events, and clicks are reported to the lobby.
 */
using UnityEngine;
using UnityEngine.UI;

public class P_GameItem : MonoBehaviour {
    private Text JPtxt;
    private GameObject Lock;
    private GameObject PLAYNOW;
    private Text level;
    private Button btn;
	// Use this for initialization
	void Start () {
        btn = transform.GetComponent<Button>();
        btn.onClick.AddListener(() => GameObject.Find("Lobby").GetComponent<P_Lobby>().computeEvent("5", gameObject.name));
        JPtxt = transform.FindChild("JP0").GetComponentInChildren<Text>();
        // The jackpot handler uses only JPtxt, which is found above. The player-info handler needs
        // Lock, PLAYNOW, level and btn, so it is called and subscribed only after they are found.
        P_GameCtrl.JackEventUpdate += udateJackPoint;
        JPtxt.text = PlatformData.instance.getJackpoint(int.Parse(this.gameObject.name));
        Lock = transform.FindChild("LOCK").gameObject;
        PLAYNOW = transform.FindChild("PLAYNOW").gameObject;
        level = transform.FindChild("LEVEL/Text").GetComponent<Text>();
        if(PlatformData.instance.isPlayerInfo)
             updataPlayerInfo();
        P_GameCtrl.playerInfoEventUpdate += updataPlayerInfo;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    private void udateJackPoint(int _type, string _point) {
        if(int.Parse(this.gameObject.name) == _type)
        {
            JPtxt.text = PlatformData.instance.AddComma(_point);
        }
    }
    private void updataPlayerInfo() {
        // A result of 0 unlocks the tile, and -1 locks it without a level label. Any other value
        // locks it and shows that value; for example, 15 shows the lock and "15" with the button
        // disabled.
        int opengame = PlatformData.instance.gamescene.isOpenGameWithLv(int.Parse(this.gameObject.name));
        if (opengame == 0)
        {
            Lock.SetActive(false);
            PLAYNOW.SetActive(true);
            level.gameObject.transform.parent.gameObject.SetActive(false);
            btn.interactable = true;
        }
        else {
            Lock.SetActive(true);
            PLAYNOW.SetActive(false);
            if (opengame == -1)
            {
                level.gameObject.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                level.gameObject.transform.parent.gameObject.SetActive(true);
                level.text = opengame.ToString();
            }
            btn.interactable = false;
        }
    }
    void OnDestroy()
    {
        // Without this, the static events would keep calling handlers on the destroyed tile.
        P_GameCtrl.JackEventUpdate -= udateJackPoint;
        P_GameCtrl.playerInfoEventUpdate -= updataPlayerInfo;
    }
}
