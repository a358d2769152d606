using UnityEngine;

namespace G49
{
    public class Model : MonoBehaviour
    {

        //公開屬性
        public static Model inst;

        public readonly bool isLobbyShowName = false;                   // 大廳是否顯示玩家名稱

        /// <summary>
        /// 是否使用假資料
        /// </summary>
        public bool useFake;

        /// <summary>
        /// 最大維持時間
        /// </summary>
        public readonly float MaxKeepTime = 24f;

        /// <summary>
        /// 一般
        /// </summary>
        public readonly float KeepTime = 3f;

        /// <summary>
        /// 打小ㄧ槍GO!
        /// </summary>
        public readonly float SuperKeepTime = 8f;

        /// <summary>
        /// 一般FreeSpin
        /// </summary>
        public readonly float FreeKeepTime = 0.5f;

		public readonly float VIP_FreeKeepTime = 3f;

        /// <summary>
        /// Wild
        /// </summary>
        public readonly float SuperVIP_FreeKeepTime = 6f;

        /// <summary>
        /// 中獎時的時間
        /// </summary>
        public readonly float SlotRotateMinTime;

        /// <summary>
        /// 拉霸機器圖長度
        /// </summary>
        public readonly int MachineLength = 120;

        /// <summary>
        /// 拉霸機器每頁顯示數量 30
        /// </summary>
        public readonly int MachinePerPage = 30;

        /// <summary>
        /// 拉霸機器每頁行數 10
        /// </summary>
        public readonly int MachinePerLine = 10;

        /// <summary>
        /// 拉霸機器每格高度 2
        /// </summary>
        public readonly int MachineMagnify = 2;

        /// <summary>
        /// 轉動 數量5
        /// </summary>
        public readonly int ReelLength = 5; // slot Num

        /// <summary>
        /// 一欄
        /// </summary>
        public readonly int SlotMachineLength = 1;

        /// <summary>
        /// 圖案數量20
        /// </summary>
        public readonly int SlotBodyLength = 20; // 生成的slotBody

        /// <summary>
        /// 獎勵圖ID 11個不同種類的圖
        /// </summary>
        public readonly int PrizeImgLength = 11;

        /// <summary> 多少條線 40
        /// 滿倍遊戲
        /// </summary>
        public readonly int MachineLine = 40;                                 // 線的數量
        
        /// <summary>
        /// 圖紙號碼 
        /// 最高倍數
        /// </summary>
        public readonly int[] HighPayID = { 4, 5, 6, 7 };                    //最高

        /// <summary>
        /// 普通
        /// </summary>
        public readonly int[] NormalSymbolID = { 0, 1, 2, 3 };             //一般

        /// <summary>
        /// Wild圖紙ID
        /// </summary>
        public readonly int WildID = 8;                                     // Wild

        /// <summary>
        /// JackPotID
        /// </summary>
        public readonly int JPID = 9;                                       // JackPot

        /// <summary>
        /// Bonus ID
        /// </summary>
        public readonly int BonusID = 10;                                   // Bonus

        public readonly int QuestID  = 11;                                  //wildQuest

        /// <summary>
        /// 旋轉圖
        /// </summary>
        public readonly int[] SlotBodyRotate = { 10, 15, 20, 25, 30 };   // 不同滾輪快慢改變

        /// <summary>
        /// 旋轉圖時間
        /// </summary>
        public readonly float SlotBodyRotateTimer = 0.02f;              // 圖片循環時間

        /// <summary>
        /// Slot本體轉動秒數
        /// </summary>
        public readonly float SlotRotateThroughTime = 2.5f;             // Slot本體轉動秒數

        /// <summary>
        /// 滾輪間隔時間
        /// </summary>
        public readonly float SlotPerWaiTime = 0.1f;                    // 圖片間隔時間

        /// <summary>
        /// 滾輪停止秒數
        /// </summary>
        public readonly float SlotStopDelay = 1f;                       // Slot停止秒數

        public readonly int CountUpTimes = 10;                          // 數字Counter次數

        public readonly float CountUpInterval = 0.05f;                  // 數字Counter間隔

        public bool isSound = true;

        #region 實際帳號

        /// <summary>
        /// 下注的文字 可修改
        /// </summary>
        public readonly int[] BetA = { 2, 5, 10, 20 };                      // A
        public readonly int[] BetB = { 2, 5, 10, 20, 40, 80, 100, 300 }; // B
        public readonly int[] BetC = { 2, 5, 10, 20, 40, 80, 100, 300, 600, 1200, 2000, 4000 };    // C
        public readonly int[] BetD = { 2, 5, 10, 20, 40, 80, 100, 300, 600, 1200, 2000, 4000, 6000, 8000, 10000 };//D
        public readonly int[] BetE = { 2, 5, 10, 20, 40, 80, 100, 300, 600, 1200, 2000, 4000, 6000, 8000, 10000 ,20000,40000, 80000,100000};//e

        public string BetString = string.Empty;                                             // 你限制JP的訊息

        /// <summary>
        /// 下注限制的訊息
        /// </summary>
        public readonly string BetStringA = @"遊戲等級滿6級(含)以上才可押1,600金幣(含)以上注額";
        public readonly string BetStringB = @"遊戲等級需滿50級(含)以上才可押24,000金幣(含)以上注額";
        public readonly string BetStringC = @"遊戲等級需滿100級(含)以上才可押240,000金幣(含)以上注額";
        public readonly string BetStringD = @"遊戲等級需滿200級(含)以上才可押800,000金幣(含)以上注額";
        public ReelList[] _ReelList = new ReelList[5];

        #endregion

        /// <summary>
        /// 中獎線的種類
        /// </summary>
        public int[] WinLineSymbo = new int[50];

        /// <summary>
        /// 中獎線的中獎次數
        /// </summary>
        public int[] WinLineCount = new int[50];

        /// <summary>
        /// 中獎模式
        /// </summary>
        public int WinMode = 0;

        /// <summary>
        /// 是否為中獎線
        /// </summary>
        public bool isWinLine = false;

        /// <summary>
        /// 是否為線
        /// </summary>
        public bool isLine = false;

        /// <summary>
        /// 免費轉動結果
        /// </summary>
        public FreeSpin[] _FreeSpin = new FreeSpin[6];

        public ServerReel[] _FakeReel = new ServerReel[5];

        void Awake() { 
            inst = this;
        }

    }

}
