/*
 * One friend entry in a list. It shows a name and an image and remembers the account. On click it
 * passes the account and name to the lobby and opens the friend info page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class P_Friend : MonoBehaviour {
    Text player_name;
    Image isOnline;
    P_Lobby lobby;
    bool isInited;
    private string player_accout;

    // Use this for initialization
    void Start()
    {
        if (!isInited)
        {
            init();
        }
    }
    void init() {
        player_name = GetComponentInChildren<Text>();
        isOnline = transform.FindChild("Image").GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(onClickBtn);
        isInited = true;
    }
    /// <summary>
    /// init runs here as well as in Start, because this can be called right after instantiation,
    /// before Start has run.
    /// </summary>
    public void setFriendData(string _name, string _accout, Sprite _isOnline = null)
    {
        if (!isInited)
        {
            init();
        }
        isOnline.sprite = _isOnline;
        player_name.text = _name;
        player_accout = _accout;
    }
    void onClickBtn() {
        if (lobby == null)
        {
            lobby = GameObject.Find("Lobby").GetComponent<P_Lobby>();
        }
        lobby.friendinfoAccout = player_accout;
        lobby.friendinfoNickname = player_name.text;
        lobby.onOpenFriendInfoPage();
    }
    /// <summary>
    /// Must be run with StartCoroutine. On success the downloaded picture replaces the online
    /// image, using the texture's bottom-left 50×50 pixels.
    /// </summary>
    public IEnumerator setPhotoImg(string _url)
    {
        using (WWW www = new WWW(_url))
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                isOnline.sprite = Sprite.Create(www.texture, new Rect(0, 0, 50f, 50f), Vector2.zero);
            }
        }
        
    }
	
}
