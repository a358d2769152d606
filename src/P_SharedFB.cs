/*
 * Level-up share panel shown over the lobby. init picks the VIP or normal badge, fills in the
 * message and builds the content and image to share. Sharing hands them to FB_Manager and closes
 * the panel when the feed share returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class P_SharedFB : MonoBehaviour {
    P_Lobby lobby;
    string sharedContent;
    string sharedImg;
    public void init(bool isVIP, string _value, P_Lobby _lobby) {
        lobby = _lobby;
        transform.SetParent(lobby.transform, false);
        transform.SetSiblingIndex(12);
        Transform vip = transform.FindChild("level_up/vip");
        Transform star = transform.FindChild("level_up/star");
        Text txt2 = transform.FindChild("level_up/bg2/Text").GetComponent<Text>();
        vip.gameObject.SetActive(isVIP);
        star.gameObject.SetActive(!isVIP);
        if (isVIP)
        {
            txt2.text = "我在黃金樂園VIP已達到"+_value+"級了，不要太羨慕我，快來吧！";
            vip.GetComponentInChildren<Text>().text = _value;
            // The '|' separates title from description, matching how FB_Manager.showMessage splits
            // them.
            sharedContent = "黃金樂園VIP提升|" + txt2.text;
            // _value must parse as an integer and is padded to two digits, so "7" gives
            // VIP_levelup_07.png.
            sharedImg = ServerModel.inst.downloadPath + "/asset/Art/VIP_levelup_" + int.Parse(_value).ToString("00") + ".png";
        }
        else
        {
            txt2.text = "我在黃金樂園等級已達到" + _value + "級了，快來樂園找我吧！";
            star.GetComponentInChildren<Text>().text = _value;
            sharedContent = "黃金樂園等級提升|" + txt2.text;
            sharedImg = ServerModel.inst.downloadPath + "/asset/Art/G_levelup.png";
        }
        transform.FindChild("level_up/closeButton").GetComponent<Button>().onClick.AddListener(closeSharedView);
        transform.FindChild("level_up/Button (1)").GetComponent<Button>().onClick.AddListener(sharedToFB);
    }
    void sharedToFB() {

        // Set before sharing so that FeedCallback closes this panel once the share finishes.
        FB_Manager.inst.feedCB = closeSharedView;
        FB_Manager.inst.showMessage(sharedContent, sharedImg);        
    }
    void closeSharedView()
    {
        lobby.OpenviewsTier2();
        Destroy(gameObject);
    }
}
