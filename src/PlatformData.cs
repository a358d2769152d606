/*
 * Keeps the player's session state in one Unity singleton and fills it from server strings.
 * updateData reads tab-separated NAME=value pairs and writes each value by reflection onto the
 * public field of that name. Friend lists, item counts, jackpot values and queued mail messages
 * are held alongside. After player data, items or sign-in data are stored, P_GameCtrl.instance is
 * told to refresh, so it must exist by then. The serializable classes below look values up by
 * shared index across parallel lists.
 */
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
public class PlatformData : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it is null until that runs; GameJsonData.isOpenGameWithLv reads LEVEL
    /// through it.
    /// </summary>
    public static PlatformData instance;
    //player DATA
    //=====================================================
    public string ADMIN;
    public string BONUS;
    public string BPOINT;
    public string CLOTHES;
    public string CTTP;
    public string EXP;
    public string FBLINK;
    public string FPOINT;
    public string GDRING;
    public string GGRING;
    public string GID;
    public string GIFTGOLD;
    public string GOLDENRING;
    public string GPOINT;
    public string ID;
    public string LEVEL;
    public string MODEL;
    public string MPOINT;
    public string NEXT_EXP;
    public string NICKNAME;
    public string PPOINT;
    public string RICH;
    public string SCOREPOINT;
    public string SRICH;
    public string TICKET;
    public string TPOINT;
    public string VIP;
    public string VIPEXP;


    /// <summary>
    /// Set at the start of every updateData call to the GPOINT, VIPLV and LEVEL values held before
    /// that update.
    /// </summary>
    public string OLDGPOINT;
    public string OLDVIPLEVEL;
    public string OLDLEVEL;

    private bool bonusFlag = false;
    public bool isPlayerInfo = false;

    public GameMessageData messageData;
    public DailySigninData dailySigninDataJson;
    public BetTable betTable;
    public GameJsonData gamescene;
    public VIPBetLimit vipBetLimit;
    
    //=====================================================


    //daily singin
    //=====================================================
    public bool isSinginFlag = true;
    public int isCheckDailySingin = -1;
    /// <summary>
    /// Filled by setDailySiginData from one '$'-separated string.
    /// </summary>
    public string[] dailySigninData;
    public int dailySigninCount = 0;
    //=====================================================
    public GameFlag gameFlag;

    //Mail
    //=====================================================
    public int MAIL_COUNT;
    /// <summary>
    /// getVIPMachineTime uses it as an index, so it must parse to 0 through 10; updateData can also
    /// set it through a "VIPLV=" key.
    /// </summary>
    public string VIPLV = "0";
    /// <summary>
    /// Both stay null until updateFriendList runs, and Array.IndexOf throws on a null array, so the
    /// friend checks need that call first.
    /// </summary>
    private string[] GOODFRIENDS;
    private string[] BADFRIENDS;
    /// <summary>
    /// Messages waiting to be read; getMailCount adds their number to MAIL_COUNT.
    /// </summary>
    private List<MessageData> MD = new List<MessageData>();

    //delegate
    //=====================================================
    public delegate void MessageToMailEvent();
    /// <summary>
    /// Raised once for each message added by setMessageToMail.
    /// </summary>
    public static event MessageToMailEvent onSetMail;

    //=====================================================
    private int m_GameType;
    private string m_PlayerAccount = string.Empty;
    private string m_PlayerPassword = string.Empty;
    private string m_GameHost = string.Empty;
    private string m_GamePort = string.Empty;
    private Dictionary<int, string> m_JackPoint = new Dictionary<int, string>();
    private string m_GameScene = string.Empty;
    private string m_GameToken = string.Empty;
    private Dictionary<string, int> playerItem = new Dictionary<string, int>();

    private bool audioPlayFlag = false;

    public bool hasEvent = true;

    public void setDailySiginData(string _value)
    {
        Debug.Log("setDailySiginData  :  "+ _value);
        // For example, "a$b$c" gives three entries before the sign-in view is opened.
        dailySigninData = _value.Split('$'); 
        P_GameCtrl.instance.openDaiySigninView();
    }

    public string playerAccount
    {
        get { return m_PlayerAccount; }
        set { m_PlayerAccount = value; }
    }

    public string playerPassword
    {
        get { return m_PlayerPassword; }
        set { m_PlayerPassword = value; }
    }

    public string gameHost
    {
        get { return m_GameHost; }
        set { m_GameHost = value; }
    }
    public string gamePort
    {
        get { return m_GamePort; }
        set { m_GamePort = value; }
    }


    public int gameType
    {
        get { return m_GameType; }
        set { m_GameType = value; }
    }

    public string gameScene
    {
        get { return m_GameScene; }
        set { m_GameScene = value; }
    }

    public string gameToken
    {
        get { return m_GameToken; }
        set { m_GameToken = value; }
    }

    void Start()
    {

    }

    
    void Update()
    {

    }

    /// <summary>
    /// Sets the singleton that other code reaches through PlatformData.instance.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 遊戲中的音樂是否播放
    /// </summary>
    public bool AudioPlayFlag
    {
        get { return audioPlayFlag; }
        set {
            audioPlayFlag = value;
            // Saved as 1 or 0 under AUDIOPLAY_FLAG; the getter returns only the in-memory value
            // and does not read PlayerPrefs.
            PlayerPrefs.SetInt("AUDIOPLAY_FLAG", value ? 1 : 0);
        }
    }

    /// <summary>
    /// 更新資料
    /// </summary>
    public void updateData(string data)
    {
        // For example, "GPOINT=100\tLEVEL=5" stores "100" in GPOINT and "5" in LEVEL. Every entry
        // needs an '=' because upDataArray[1] is read. For "A=b=c", only "b" is kept.
        string[] dataArray = data.Split('\t');
        string[] upDataArray;

        // GetField finds only public fields. The value is always a string, so a key naming a
        // public non-string field, such as isCheckDailySingin, makes SetValue throw.
        System.Type playerData = typeof(PlatformData);

        // The snapshot has to come before the loop, or these would hold the new values.
        OLDGPOINT = GPOINT;
        OLDVIPLEVEL = VIPLV;
        OLDLEVEL = LEVEL;
        foreach (string playerField in dataArray)
        {
            upDataArray = playerField.Split('=');
            if (upDataArray[0] != null)
            {
                FieldInfo fi = playerData.GetField(upDataArray[0]);
                if (fi != null)
                {
                    fi.SetValue(this, upDataArray[1]);
                }
                else
                {
                    Debuger.Log("PLAY DATA 沒有這個欄位" + upDataArray[0]);
                }
            }

        }
        // Runs once, after every pair has been applied.
        P_GameCtrl.instance.upDatePlayerMoney();
    }

    /// <summary>
    /// 更新好友資料
    /// </summary>
    public void updateFriendList(string _goodData,string _badData)
    {
        // An empty argument splits to one empty entry, so the matching check then returns true for
        // "".
        GOODFRIENDS = _goodData.Split('#');
        BADFRIENDS = _badData.Split('#');
    }

    /// <summary>
    /// 黑名單檢查
    /// </summary>
    public bool hasTheBadFriend(string _value)
    {
        // Needs an exact, case-sensitive match against one split entry.
        if(System.Array.IndexOf(BADFRIENDS, _value) != -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 好友名單檢查
    /// </summary>
    public bool hasTheGoodFriend(string _value)
    {
        if (System.Array.IndexOf(GOODFRIENDS, _value) != -1)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 取得mail數量
    /// </summary>
    public int getMailCount()
    {
        return (MAIL_COUNT + MD.Count);
    }

    /// <summary>
    /// 設定mail訊息列表
    /// </summary>
    public void setMessageToMail(string _ID, string _name, string _message, int _type)
    {
        MD.Add(new MessageData(_ID, _name, _message, _type));
        if (onSetMail != null)
        {
            onSetMail();
        }
    }

    public MessageData getMessageData()
    {
        // Returned as is when the queue is empty, so callers get "none" fields and type 0 instead
        // of null.
        MessageData _md = new MessageData("none", "none", "none", 0);
        if (MD.Count > 0)
        {
            _md = MD[0];
            // Taking from the front hands messages out in the order they were added.
            MD.RemoveAt(0);
        }

        return _md;
    }

    public void setJackpointData(int _gameType,string _point)
    {
        // The indexer adds a new game type or overwrites the value already stored.
        m_JackPoint[_gameType] = _point;
    }

    public string getJackpoint(int _gameType)
    {
        if (m_JackPoint.ContainsKey(_gameType))
        {
          return  m_JackPoint[_gameType];
        }

        // An unknown game type reads as "0".
        return "0";

    }

    public void setPlayerItem(string _data)
    {
        // For example, "A#3,B#5" sets A to 3 and B to 5, overwriting older counts. A non-numeric
        // count makes int.Parse throw: earlier entries stay stored, and upDatePlayerItem is not
        // called.
        string[] dataArray = _data.Split(',');
        for (int i = 0; i < dataArray.Length; i++)
        {
            string[] playerItemData = dataArray[i].Split('#');
            playerItem[playerItemData[0]] = int.Parse(playerItemData[1]);
        }

        P_GameCtrl.instance.upDatePlayerItem();
    }
    public int getPlayerItem( string _item)
    {
        if (playerItem.ContainsKey(_item))
        {
            return playerItem[_item];
        }

        return 0;
    }
    public string AddComma(string _data)
    {
       // "1234567" becomes "1,234,567" with the current culture's group separator. The final 0
       // placeholder turns "0" into "0" rather than an empty string.
       return long.Parse(_data).ToString("###,#0");
    }

    /// <summary>
    /// 是否正在進bonus
    /// </summary>
    public bool isInbonusGame
    {
        get { return bonusFlag; }
        set { bonusFlag = value; }
    }

    /// <summary>
    /// NonSerialized keeps Unity serialization from replacing these values. There are eleven
    /// ascending entries, indexed 0 to 10.
    /// </summary>
    [System.NonSerialized]
    public int[] VIP_LEVEL_UP_VALUES = new int[]
    {
        0,
        300,
        600,
        1000,
        3000,
        8000,
        15000,
        30000,
        50000,
        80000,
        120000
    };

    /// <summary>
    /// Read by getVIPMachineTime, using VIPLV as the index.
    /// </summary>
    [System.NonSerialized]
    public string[] VIP_MACHINE_TIME = new string[]
    {
        "0",
        "30",
        "45",
        "60",
        "90",
        "120",
        "150",
        "180",
        "240",
        "300",
        "360"
    };

    public string getVIPMachineTime()
    {
        // VIPLV "3" returns "60"; a value outside 0 to 10 throws IndexOutOfRangeException, and a
        // non-numeric one throws FormatException.
        return VIP_MACHINE_TIME[int.Parse(VIPLV)];
    }
}

/// <summary>
/// accout holds the _id passed to the constructor. Being a struct, it is copied when read from the
/// list.
/// </summary>
public struct MessageData
{
    public string accout;
    public string name;
    public string message;
    public int type;

    public MessageData(string _id, string _name, string _message, int _type)
    {
        accout = _id;
        name = _name;
        message = _message;
        type = _type;
    }

}

[System.Serializable]
public class GameJsonData
{
    public List<int> GameNo;
    public List<string> Scene;
    public List<int> Level;

    /// <summary>
    /// 是否有開賓果機及最低等級
    /// </summary>
    /// <param name="_gameNo"></param>
    /// <returns>-1 沒有該遊戲 0 等級不夠 N 玩家最低需要開啟的等級</returns>
    public int isOpenGameWithLv(int _gameNo)
    {
        // GameNo, Scene and Level share one index per game.
        int _gameIndex = GameNo.IndexOf(_gameNo);
        if (_gameIndex == -1)
        {
            return -1;
            
        }
        // A required level of 0 skips parsing LEVEL. If the game needs level 10 and LEVEL is "7",
        // the method returns 10; at "12" it returns 0.
        if (Level[_gameIndex] == 0 || int.Parse(PlatformData.instance.LEVEL) >= Level[_gameIndex])
        {
            return 0;
        }


        return Level[_gameIndex];
    }

}

[System.Serializable]
public class GameMessageData
{
    public List<string> keys;
    public List<string> values;

    

    public string GetMessage (string _key)
    {
        // keys and values are parallel lists; a missing key gives an empty string.
        int _index = keys.IndexOf(_key);
        if (_index != -1)
        {
            return values[_index];
            
        }
        return string.Empty;
    }

}
[System.Serializable]
public class GameVersion
{
    public int Version;
}

[System.Serializable]
public class DailySigninData
{
    public List<int> giftsID;
    public List<int> giftsItem;

    public string GetGift(int id)
    {
         
        int _index = giftsID.IndexOf(id);
        if (_index != -1)
        {
            // "###,##" turns 1500 into "1,500", but 0 into an empty string because it has no 0
            // placeholder.
            return giftsItem[_index].ToString("###,##");
        }
        return string.Empty;
    }
    

}

/// <summary>
/// 累積禮物表(accumulategift)，與簽到表同格式
/// </summary>
[System.Serializable]
public class AccumulateGift : DailySigninData
{
}

[System.Serializable]
public class GameFlag
{
    public bool openCacshView;
    public bool openActivityView;
}

[System.Serializable]
public class BetTable
{
    public List<int> G40;
    public List<int> G47;
    public List<int> G49;
    public List<int> G50;
}

[System.Serializable]
public class VIPBetLimit
{
    public List<int> VIPLv;
    public List<int> BetLimit;
    /// <summary>
    /// 取得使用VIP等級的最大BET值，
    /// </summary>
    /// <param name="_vipLv">vip等級</param>
    public int getBetLimit(int _vipLv)
    {
        // VIPLv and BetLimit share one index per level; an unlisted level gives 0.
        int _index = VIPLv.IndexOf(_vipLv);
        if (_index != -1)
        {
            return BetLimit[_index];
        }
        return 0;

    }
}
