/*
 * Scene-wide store of slot machine settings, reached through the static inst that Awake sets.
 * Mutable fields hold reel arrays, win line arrays, the current bet text and mode flags. The
 * readonly fields fix timings, table sizes, symbol ids and bet tiers, and since Unity does not
 * serialize readonly fields they cannot be changed in the Inspector. MachineLength 90 is three
 * pages of MachinePerPage 30, each three rows of MachinePerLine 10.
 */
using UnityEngine;
namespace G50
{
    public class Model : MonoBehaviour
    {
        public static Model inst;
		/// <summary>
		/// Five entries each, matching ReelLength of 5.
		/// </summary>
		public ReelList[] _ReelList = new ReelList[5];
		public int[] WinLineSymbo = new int[50];
		public int[] WinLineCount = new int[50];
		public ServerReel[] _FakeReel= new ServerReel[5];

		/// <summary>
		/// No initializer and no constructor sets it, so it stays false.
		/// </summary>
		public readonly bool isLobbyShowName;

		//自動Keep時間
		public readonly float MaxKeepTime = 24f;
		//正常Keep時間
        public readonly float KeepTime = 3f;
		//超級Keep時間
        public readonly float SuperKeepTime = 8f;
		//Free Keep時間
		public readonly float FreeKeepTime = 0.5f;
		//(VIP)Free Keep時間
		public readonly float VIP_FreeKeepTime = 3f;
		//(超級VIP)Free Keep時間
		public readonly float SuperVIP_FreeKeepTime = 6f;
		//表格長	
		public readonly int MachineLength = 90;
		//一頁表格長
		public readonly int MachinePerPage = 30;
		//一排表格長
		public readonly int MachinePerLine = 10;
		//表格行數
		public readonly int MachineMagnify = 1;
		//slot長
		public readonly int ReelLength = 5;
		//(垂直)slot容器長
		public readonly int SlotMachineLength = 1;
		//(垂直)slot內部長
		public readonly int SlotBodyLength = 20;
		//停止圖案數(垂直)
		public readonly int PrizeImgLength = 11;
//背景行數
        public readonly int MachineLine = 1;
		/// <summary>
		/// Ids 4 to 7 are the high pays and 0 to 3 the normal symbols; ids 8 to 11 are the special
		/// symbols.
		/// </summary>
		public readonly int[] HighPayID = new int[] { 4, 5, 6, 7 };
		public readonly int[] NormalSymbolID = new int[] { 0,1 ,2 ,3 };
        //wild(8)
		public readonly int WildID = 8;
        //jp(9)
		public readonly int JPID = 9;
        //bonus(10)
		public readonly int BonusID = 10;
        //quest(11)
		public readonly int QuestID = 11;
		//選注
		public readonly int[] BetA = new int[] { 200, 500, 1000, 2000 };

        /// <summary>
        /// Each tier repeats the previous one and adds four larger amounts, giving 4, 8, 12, 16 and
        /// 20 bets; the first new amounts of BetC, BetD and BetE, 50,000, 400,000 and 2,000,000,
        /// are the thresholds named in BetStringB to BetStringD.
        /// </summary>
        public readonly int[] BetB = new int[] { 200, 500, 1000, 2000, 4000, 7000, 10000, 30000 };

        public readonly int[] BetC = new int[] { 200, 500, 1000, 2000, 4000, 7000, 10000, 30000, 50000, 100000, 200000, 300000 };

        public readonly int[] BetD = new int[] { 200, 500, 1000, 2000, 4000, 7000, 10000, 30000, 50000, 100000, 200000, 300000, 400000, 600000, 800000, 1000000 };

        public readonly int[] BetE = new int[] { 200, 500, 1000, 2000, 4000, 7000, 10000, 30000, 50000, 100000, 200000, 300000, 400000, 600000, 800000, 1000000, 2000000, 4000000, 8000000, 10000000 };

        public string BetString = string.Empty;

        /// <summary>
        /// Notice that bets can be raised after level 6; the three below give the level needed for
        /// each higher bet band.
        /// </summary>
        public readonly string BetStringA = "遊戲等級滿6級以後可調高注額";

        public readonly string BetStringB = "遊戲等級需滿50級(含)以上才可押50,000金幣(含)以上注額";

        public readonly string BetStringC = "遊戲等級需滿100級(含)以上才可押400,000金幣(含)以上注額";

        public readonly string BetStringD = "遊戲等級需滿200級(含)以上才可押2,000,000金幣(含)以上注額";

        //旋轉垂直slot圖案
        public readonly int[] SlotBodyRotate = new int[] { 10, 15, 20, 25, 30 };
        //旋轉計時器
        public readonly float SlotBodyRotateTimer = 0.02f;
        //slot快速下降持續時間
        public readonly float SlotRotateThroughTime = 2.5f;
		public readonly float SlotRotateMinTime=0f;

        public readonly float SlotPerWaiTime = 0.1f;

        public readonly float SlotStopDelay = 1f;

        public readonly int CountUpTimes = 10;

        public readonly float CountUpInterval = 0.05f;

        public int WinMode;
        public bool isSound = true;
        public bool isWinLine;
        public bool isLine;
        public bool useFake;
        private void Awake()
        {
            // Awake runs before any Start in the loaded scene, so other components can use
            // Model.inst from their Start.
            inst = this;//遊戲開始先做
        }
    }
}
