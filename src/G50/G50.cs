/*
 * Plain serializable containers for a slot game's machine, player, reel, server message and
 * table-list state, mostly public fields with no logic. Two members carry behavior. The
 * RunbarSendTime setter notifies View.inst when set to 1 and logs a warning above 1 before storing
 * the value. PlayerInfo.updateData fills its fields by name from a tab-separated key=value string
 * using reflection. Arrays created by field initializers start at fixed lengths, and
 * reference-type elements stay null until code assigns them.
 */
using System;

namespace G50
{
    /// <summary>
    /// Point totals and bets use Int64, while table, mode and round values use int.
    /// </summary>
    [Serializable]
    public class MachineBonus
    {
        public int TableNo;
        public int WinMode;
        public int LineBet;
        public Int64 LastTotalBet;   //上一次壓分
        public Int64 TotalBet;       //本次下壓分
        public Int64 LastLinkBonus;   //本次連線累計可得Bonus(Win按鍵之後重新歸零)
        public Int64 RealLinkBonus;   //本次連線累計實際可得Bonus(含倍數加成,Win按鍵之後重新歸零)
        public Int64 LinkBonus;       //連線狀態下累積的Bonus
        public Int64 NowPoint;        //本次開牌後的總分
        public Int64 FPoint;           //本次Free的Point
        public Int64 WinPoint;        //本次開牌後的Win分數
        public Int64 LastWinPoint;    //上次開牌後的Win分數
        public Int64 LastPoint;    //上次開牌前的總分
        public Int64 LastFPoint;    //上次開牌前的FPoint
        public Int64 BetResultTotalPoint;//Bet Result Point加總再除以倍率，搭配後補角色倍率
        public Int64 MyJP_WinPoint;//My JP累計的Win分
        public Int64 BonusGame_WinPoint;//Boss Bonus Win分
        public Int64 BonusGame_NowPoint;//Boss Bonus 開牌前Point
        public int NextBonusRound;
        public int JackPotRound;
        public int lastBonus;
        /// <summary>
        /// Null until assigned, since no initializer sizes it.
        /// </summary>
        public int[] historyList;
        public bool isGetHistory;
        public Int64[] WinPointSlice;
    }

    [Serializable]
    public class MachineState
    {
        public int AliveCheck;
        public int NetworkLoad;
        public int loadTimes;
        public int getTimes;
        public int SetTokenTime;
        public string FSMState;
        public int SpinState;
        public int WinLineShowTimes;
        public bool isCountBoard;
        public bool isCarousel;

        /// <summary>
        /// Five entries each, fixed here; an index of 5 or more throws.
        /// </summary>
        public bool[] isSlotRotate = new bool[5];
        public int[] SlotRotateTime = new int[5];
        /// <summary>
        /// Starts at -1, while the other counters start at the zero default.
        /// </summary>
        public int FreeSpinTime = -1;
        /// <summary>
        /// Public, so writing it directly stores the value without the setter's view call or
        /// warning.
        /// </summary>
        public int _RunbarSendTime;
        public int CheckNormalCountBoardTimes;

        public int PointAddTimes;
        /// <summary>
        /// Zero and negative values are just stored; 1 calls View.inst.clickSpinBtnState first;
        /// anything above 1 logs a warning and is still stored.
        /// </summary>
        public int RunbarSendTime {
            get { return _RunbarSendTime; }
            set 
            {
                if (value == 0)
                {

                }
                else if (value == 1)
                {
                    // Runs before the assignment below, so _RunbarSendTime still holds the old
                    // value during this call.
                    View.inst.clickSpinBtnState();
                }
                else if(value > 1)
                {
                    UnityEngine.Debug.LogWarning("@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
                }
                _RunbarSendTime = value; 
            }
        }
    }

    [Serializable]
    public class PlayerInfo
    {
        public bool GetPlayerInfo;
        public int LengthTest;
        public int SID;
        public String ADMIN;
        public String BONUS;
        public String BPOINT;
        public String CLOTHES;
        public String CTTP;
        public String EXP;
        public String FBLINK;
        public String FPOINT;
        public String GDRING;
        public String GGRING;
        public String GID;
        public String GIFTGOLD;
        public String GOLDENRING;
        public String GPOINT;
        public String ID;
        public String LEVEL;
        public String MODEL;
        public String MPOINT;
        public String NEXT_EXP;
        public String NICKNAME;
        public String PPOINT;
        public String RICH;
        public String SCOREPOINT;
        public String SRICH;
        public String TICKET;
        public String TPOINT;
        public String VIP;
        public String VIPEXP;
        public String VIPLV;
        /// <summary>
        /// Starts empty rather than null, unlike the other String fields.
        /// </summary>
        public string Option = string.Empty;

        /// <summary>
        /// Parses entries such as "NICKNAME=abc\tLEVEL=5", setting NICKNAME to "abc" and LEVEL to
        /// "5"; each value is assigned as a string, and names with no matching field are logged and
        /// skipped.
        /// </summary>
        public void updateData(String data)
        {
            String[] a = data.Split('\t');
            String[] b;
            
            Type objectType = typeof(PlayerInfo);
            
            foreach (var temp in a)
            {
                // For an entry like "A=b=c", only the part between the first and second '=', here
                // "b", is stored.
                b = temp.Split('=');
                if (b[0] != null)
                {
                    // Type.GetField(string) matches public fields by exact, case-sensitive name,
                    // so "nickname" does not reach NICKNAME.
                    var fieldInfo =  objectType.GetField(b[0]);
                    if (fieldInfo != null)
                    {
                        fieldInfo.SetValue(this, b[1]);
                    }
                    else
                    {
                        UnityEngine.Debug.Log("PLAY DATA 沒有這個欄位" + b[0]);
                    }
                }
            }
        }
    }
    
    [Serializable]
    public class PlayerItem
    {
        public int LengthTest;
        public string items;
        public int KeepCount;
        public int SuperKeepCount;
    }

    [Serializable]
    public class ReelList
    {
        /// <summary>
        /// The client-side arrays hold four entries each, the Server ones three.
        /// </summary>
        public int[] Reel = new int[4];
        public bool[] ReelQuestion = new bool[4];
        public int[] ServerReel = new int[3];
        public bool[] ServerReelQuestion = new bool[3];
        public bool[] isWin = new bool[4];
        public int[] LastReel = new int[4];

        public int[] RandomReel;
        public bool[] QuestionReel;
    }

    [Serializable]
    public class ServerMessage
    {
        public String[] XmlMessages;
        public String LastAwardMessage;
        public String AwardMessage;
        public String LastSysMessage;
        public String SysMessage;
    }

    [Serializable]
    public class ServerReel
    {
        public int[] MyPrize = new int[3];
    }

    [Serializable]
    public class Slot
    {
        public Int16 ImgSelector;
    }

    [Serializable]
    public class SlotMachine
    {
        public int WinMode;
        public Int64 WinPoint;
    }

    [Serializable]
    public class TableList
    {
        public bool isInTable;
        public int KeepTable;
        public int GoTable;
        public int MyType;
        public string MyData;
        public int ShowPage;
        public int Page;
        public int PageNo;
        public int TotalPage;
        public int Code;
        public int Keep;
        public int KeepCount;
        public int SuperKeepCount;
        public float TotalHold;
        /// <summary>
        /// Holds 120 slots, each null until a TableListData is assigned.
        /// </summary>
        public TableListData[] _data = new TableListData[120];
        public String[] historyList = new String[7];
        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public string PW = string.Empty;
    }

    [Serializable]
    public class TableListData
    {
        public int TableNo;
        public String ID;
        public String Nickname;
        public String TablePW;
        public String KeepTime;
        public int MyHour;
        public int MyMin;
        public int MySec;
    }
}
