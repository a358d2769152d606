/*
 * Holds the slot game's fixed tables and tuning values in one scene instance, reached through the
 * static inst field. Awake sets inst and then fills the 50 pay-line shapes. Other code reads this
 * object for bet ladders, lobby paging, symbol ids and reel data. For example, SHNetWork divides
 * the lobby page by MachineMagnify, and symbolFuc reads _ReelList, JPID, BonusID and QuestID. Most
 * values are readonly, so they change only by editing their initializers, while the per-line and
 * per-reel arrays and the flags can be written at run time.
 */
using UnityEngine;

public class SHModel : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the SHModel that woke there; before that, or with no SHModel in the scene,
    /// it is null.
    /// </summary>
    public static SHModel inst;

    public readonly bool isLobbyShowName;

    //每行可押金額。
    public readonly int[] BetA = new int[] { 3, 5, 10, 20 };
    /// <summary>
    /// Each bet ladder repeats the one before it and adds higher steps. A has 4 entries, B 8, C 12,
    /// D 15, E 18 and F 22, and all of them start at 3 and rise.
    /// </summary>
    public readonly int[] BetB = new int[] { 3, 5, 10, 20, 40, 100, 200, 400 };
    public readonly int[] BetC = new int[] { 3, 5, 10, 20, 40, 100, 200, 400, 600, 800, 1000, 1500 };
    public readonly int[] BetD = new int[] { 3, 5, 10, 20, 40, 100, 200, 400, 600, 800, 1000, 1500, 2000, 3000, 4000 };
    public readonly int[] BetE = new int[] { 3, 5, 10, 20, 40, 100, 200, 400, 600, 800, 1000, 1500, 2000, 3000, 4000, 6000, 8000, 10000 };
    public readonly int[] BetF = new int[] { 3, 5, 10, 20, 40, 100, 200, 400, 600, 800, 1000, 1500, 2000, 3000, 4000, 6000, 8000, 10000, 12500, 15000, 17500, 20000 };

    public string BetString = string.Empty;

    /// <summary>
    /// Player-facing notices saying that bets above a given amount need a minimum game level: 6,
    /// 50, 100, 150 and 200 for A to E. They are plain text and are not compared with the bet
    /// ladders here.
    /// </summary>
    public readonly string BetStringA = "遊戲等級滿6級以後可調高注額";
    public readonly string BetStringB = "遊戲等級需滿50級(含)以上才可押30,000金幣(含)以上注額";
    public readonly string BetStringC = "遊戲等級需滿100級(含)以上才可押100,000金幣(含)以上注額";
    public readonly string BetStringD = "遊戲等級需滿150級(含)以上才可押300,000金幣(含)以上注額";
    public readonly string BetStringE = "遊戲等級需滿200級(含)以上才可押625,000金幣(含)以上注額";

    public readonly float MaxKeepTime = 24;

    //一般保留台。
    public readonly float KeepTime = 3f;
    //超級保留台。
    public readonly float SuperKeepTime = 8f;
    //換台。
    public readonly float FreeKeepTime = 0.5f;
    //VIP換台 3秒。
    public readonly float VIP_FreeKeepTime = 3f;
    //超級VIP換台 6秒。
    public readonly float SuperVIP_FreeKeepTime = 6f;

    //大廳機台最大數量(原為60，因作棋牌遊戲，暫時調大為120)。
    public readonly int MachineLength = 120;
    //每頁大廳機台數量。
    public readonly int MachinePerPage = 30;
    //每行大廳機台數量。
    public readonly int MachinePerLine = 10;

    //大廳機台放大數目。
    public readonly int MachineMagnify = 2;
    //Reel 數量。
    public readonly int ReelLength = 5;
    //機台數量。
    public readonly int SlotMachineLength = 1;
    // Serel 數量。
    public readonly int SlotBodyLength = 15;
    //獎勵圖示數量。
    public readonly int PrizeImgLength = 11;

    //押線數量。
    public readonly int MachineLine = 50;

    //高倍率獎圖漢字。
    public readonly int[] HighPayID = new int[] { 4, 5, 6, 7 };
    /// <summary>
    /// Reel symbol ids. HighPayID 4 to 7 match the anticipation table in symbolFuc, and
    /// symbolFuc.isDraw counts JPID 9 and BonusID 10. QuestID 11 is placed in a strip wherever the
    /// server flags a question cell.
    /// </summary>
    public readonly int WildID = 8;
    public readonly int JPID = 9;
    public readonly int BonusID = 10;
    public readonly int QuestID = 11;

    /// <summary>
    /// The per-line arrays are sized to the 50 lines of MachineLine. If that count changes, these
    /// sizes and the calls in DoSetWinLine have to change with it.
    /// </summary>
    public WinLine[] _WinLine = new WinLine[50];

    public int[] WinLineSymbo = new int[50];

    public int[] WinLineCount = new int[50];

    public WinLineType[] _WinLineType = new WinLineType[50];

    /// <summary>
    /// One entry per reel, matching ReelLength. symbolFuc reads each entry's ServerReel and
    /// ServerReelQuestion by the reel index it is given, so that index has to stay within 0 to 4.
    /// </summary>
    public ReelList[] _ReelList = new ReelList[5];

    public FreeSpin[] _FreeSpin = new FreeSpin[6];
    //Fake為假的轉輪，Fake轉完的碼應該是進入下一個真正的Reel。
    public ServerReel[] _FakeReel = new ServerReel[5];

    public int WinMode;
    public bool isSound = true;
    public bool useFake;

    public readonly float SlotRotateMinTime;

    /// <summary>
    /// 旋轉速度 預設值[10]。
    /// </summary>
    public readonly int[] SlotBodyRotate = new int[] { 10, 15, 20, 25, 30 };
    /// <summary>
    /// 旋轉時間。
    /// </summary>
    public readonly float SlotBodyRotateTimer = 0.02f;

    public readonly float SlotRotateThroughTime = 2.5f;

    public readonly float SlotPerWaiTime = 0.1f;

    public readonly float SlotStopDelay = 1f;

    /// <summary>
    /// 倒數。
    /// </summary>
    public readonly int CountUpTimes = 10;
    /// <summary>
    /// 倒數時間標準。
    /// </summary>
    public readonly float CountUpInterval = 0.05f;

    // Use this for initialization
    void Awake()
    {
        // inst is assigned before DoSetWinLine, so the pay lines are filled on the instance other
        // scripts reach. Reading win lines before this Awake has run finds them unset.
        inst = this;
        DoSetWinLine();
    }

    public bool isWinLine;
    public bool isLine;

    /// <summary>
    /// Sets the win line.
    /// </summary>
    /// <param name="LineNo">Line no.</param>
    /// <param name="reelType">Reel type.</param>
    void SetWinLine(int LineNo, int[] reelType)
    {
        for (int i = 0; i < _WinLineType[LineNo - 1].Type.Length; i++)
        {
            // Each value is a row from 1 to 3, top to bottom per the grid drawn in DoSetWinLine,
            // for reels A to E in order. For example, {1,2,3,2,1} runs top, middle, bottom,
            // middle, top. The slot written is the LineNo argument, not the numbered note above
            // each call.
            _WinLineType[LineNo - 1].Type[i] = reelType[i];
        }
    }

    /// <summary>
    /// Dos the set plane win line.
    /// </summary>
    void DoSetWinLine()
    {
        /*    A  B  C  D  E */
        /* 1  1  1  1  1  1 */
        /* 2  2  2  2  2  2 */
        /* 3  3  3  3  3  3 */

        /* 1 */
        SetWinLine(1, new int[] { 2, 2, 2, 2, 2 });


        /* 2 */
        SetWinLine(2, new int[] { 1, 1, 1, 1, 1 });

        /* 3 */
        SetWinLine(3, new int[] { 3, 3, 3, 3, 3 });

        /* 4 */
        SetWinLine(4, new int[] { 1, 2, 3, 2, 1 });
        /* 5 */
        SetWinLine(5, new int[] { 3, 2, 1, 2, 3 });

        /* 6 */
        SetWinLine(6, new int[] { 2, 1, 1, 1, 2 });

        /* 7 */
        SetWinLine(7, new int[] { 2, 3, 3, 3, 2 });

        /* 8 */
        SetWinLine(8, new int[] { 1, 1, 2, 3, 3 });

        /* 9 */
        SetWinLine(9, new int[] { 3, 3, 2, 1, 1 });

        /* 10 */
        SetWinLine(11, new int[] { 2, 1, 2, 3, 2 });

        /* 11 */
        SetWinLine(10, new int[] { 2, 3, 2, 1, 2 });
        /* 12 */
        SetWinLine(12, new int[] { 1, 2, 2, 2, 1 });
        /* 13 */
        SetWinLine(13, new int[] { 3, 2, 2, 2, 3 });
        /* 14 */
        SetWinLine(14, new int[] { 1, 2, 1, 2, 1 });
        /* 15 */
        SetWinLine(15, new int[] { 3, 2, 3, 2, 3 });

        /* 16 */
        SetWinLine(16, new int[] { 2, 2, 1, 2, 2 });
        /* 17 */
        SetWinLine(17, new int[] { 2, 2, 3, 2, 2 });

        /* 18 */
        SetWinLine(18, new int[] { 1, 1, 3, 1, 1 });
        /* 19 */
        SetWinLine(19, new int[] { 3, 3, 1, 3, 3 });
        /* 20 */
        SetWinLine(20, new int[] { 1, 3, 3, 3, 1 });
        /* 21 */
        SetWinLine(21, new int[] { 3, 1, 1, 1, 3 });

        /* 22 */
        SetWinLine(23, new int[] { 2, 1, 3, 1, 2 });
        /* 23 */
        SetWinLine(22, new int[] { 2, 3, 1, 3, 2 });

        /* 24 */
        SetWinLine(24, new int[] { 1, 3, 1, 3, 1 });
        /* 25 */
        SetWinLine(25, new int[] { 3, 1, 3, 1, 3 });

        /* 26 */
        SetWinLine(26, new int[] { 1, 3, 2, 1, 3 });
        /* 27 */
        SetWinLine(27, new int[] { 3, 1, 2, 3, 1 });

        /* 28 */
        SetWinLine(28, new int[] { 2, 1, 3, 2, 1 });
        /* 29 */
        SetWinLine(29, new int[] { 1, 3, 2, 3, 1 });

        /* 30 */
        SetWinLine(30, new int[] { 3, 2, 1, 1, 2 });
        /* 31 */
        SetWinLine(31, new int[] { 1, 2, 3, 3, 2 });
        /* 32 */
        SetWinLine(32, new int[] { 2, 1, 2, 1, 2 });
        /* 33 */
        SetWinLine(33, new int[] { 2, 3, 2, 3, 2 });
        /* 34 */
        SetWinLine(34, new int[] { 1, 2, 1, 2, 3 });
        /* 35 */
        SetWinLine(35, new int[] { 3, 2, 3, 1, 1 });

        /* 36 */
        SetWinLine(37, new int[] { 2, 3, 3, 1, 1 });
        /* 37 */
        SetWinLine(36, new int[] { 3, 1, 1, 2, 3 });

        /* 38 */
        SetWinLine(38, new int[] { 1, 1, 2, 2, 3 });
        /* 39 */
        SetWinLine(39, new int[] { 3, 3, 1, 2, 1 });
        /* 40 */
        SetWinLine(40, new int[] { 1, 1, 3, 3, 3 });
        /* 41 */
        SetWinLine(41, new int[] { 3, 3, 1, 1, 1 });

        /* 42 */
        SetWinLine(43, new int[] { 2, 1, 3, 2, 1 });
        /* 43 */
        SetWinLine(42, new int[] { 2, 3, 1, 2, 3 });

        /* 44 */
        SetWinLine(44, new int[] { 1, 2, 3, 2, 2 });
        /* 45 */
        SetWinLine(45, new int[] { 3, 2, 1, 3, 2 });
        /* 46 */
        SetWinLine(47, new int[] { 2, 1, 2, 3, 3 });
        /* 47 */
        SetWinLine(46, new int[] { 2, 3, 2, 1, 1 });
        /* 48 */
        SetWinLine(48, new int[] { 3, 3, 2, 3, 3 });
        /* 49 */
        SetWinLine(49, new int[] { 1, 1, 2, 1, 1 });
        /* 50 */
        SetWinLine(50, new int[] { 3, 2, 3, 1, 2 });
    }
}
