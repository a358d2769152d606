/*
 * Serializable data classes hold login details, bonus and point totals, per-frame machine timing,
 * auto-spin flags, free-spin line results and count-board digits. Model is a singleton component:
 * its readonly fields fix reel, page and timing constants, bet tiers and their level notices. Its
 * Awake publishes Model.inst and fills the 100-entry payline table. The state classes read WinMode
 * and _ReelList from it, and anything that reads Model.inst before this Awake sees null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace STRIPPER
{
	#region Struct
	[Serializable]
	public class IDLogin
	{
		public string ID;//and-uuid
		public string PW;//and-.apk/or-ip
	}

	[Serializable]
	public class MachineBonus
	{
		public int TableNo;
		public int LineBet;
		public long LastTotalBet, TotalBet;
		public long LastLinkBonus,RealLinkBonus,LinkBonus;
		public PointTable[] LinkBonusPool = new PointTable[3];
		/// <summary>
		/// When the main game opens, MainGameScene.SetDefault sets RealNowPoint and LastPoint to
		/// NowPoint, so all three start equal.
		/// </summary>
		public long LastPoint,RealNowPoint,NowPoint;
		public long LastWinPoint,RealWinPoint,WinPoint;
		/// <summary>
		/// Starts as an empty list, never null.
		/// </summary>
		public List<long> WinPointSlice = new List<long> ();
		public long MyJP_WinPoint;
		public long MyFreeGame1_WinPoint;
		public long MyFreeGame2_WinPoint;
		public long MyFreeGame3_WinPoint;
		/// <summary>
		/// Has no initializer, so it is null until assigned.
		/// </summary>
		public ArrayList LuckySpinResult;
	}

	//state 在updata變數
	[Serializable]
	public class MachineState
	{		
		[HideInInspector]
		public int AliveCheck;//alive檢查, 檢查是否要送alive訊號
		[HideInInspector]
		public int NetworkLoad;//網路的狀態, 設定的時間把變數改掉做loading動畫
		[HideInInspector]
		public int loadTimes;//delay幾個 updata才做事情
		[HideInInspector]
		public int getTimes;//delay幾個 updata才做事情
		[HideInInspector]
		public int SetTokenTime;//每秒set一次token
		public string FSMState;//狀態
		public int SpinState;//呼叫轉wheel的狀態,從Awake後一直做轉wheel動作
		public int WinLineShowTimes;//秀中獎線轉圈的時間
		public bool isCountBoard;//仍未結算, 或正在結算中
		public bool isCarousel;//是否執行Carousel
		public int RunbarSendTime;//幾次highlight後送訊息
		public int CheckNormalCountBoardTimes;//幾次Detail Win後，數字開始加總
		public int PointAddTimes;//PointAdd.NowPoint[i], PointAdd.GoalPoint[i]在幾次迴圈後做點事
		/// <summary>
		/// Both arrays have one slot per reel, matching ReelLength 5 and the five entries of
		/// SlotBodyRotate and ReelSamePrize.
		/// </summary>
		public bool[] isSlotRotate = new bool[5];//滾輪狀態 start or stop
		public int[] SlotRotateTime = new int[5];//滾輪轉幾個 updata才做事情
		public int FreeSpinTime = -1;//Show Big Picture 的次數
	}

	[Serializable]
	public class MachineSetting
	{
	}
	[Serializable]
	public class InitGame
	{
		public int SID;//--sid
		public string ID;
		public string Option;//-- LV1,LV2,LV3 配套在MachineBonus.LinkBonusPool[]
	}

	[Serializable]
	public class AutoSpin
	{
		public bool isAuto;//自動轉狀態
		/// <summary>
		/// OnSlotStop clears it once AutoSpinTimes is not above 0 and isAuto is false.
		/// </summary>
		public bool isAutoAndPlay;//true:自動轉檔期期間，該值為true
		public int AutoSpinTimes;//設定自動轉的值
	}

	/// <summary>
	/// 免費情境，包括第1-4種圖型
	/// </summary>
	[Serializable]
	public class FreeSpin
	{
		/// <summary>
		/// 條線對應到的圖型編號
		/// </summary>
		public int[] BarNo;//---BarNo[$rcnt]
		/// <summary>
		/// 該條線，最大連圖，圖型編號
		/// </summary>
		public int[] LineSymbols;//---LineSymbols[$rcnt] 
		/// <summary>
		/// 該條線，最大連圖，數量
		/// </summary>
		public int[] LineCount;//---LineCount[$rcnt]
		/// <summary>
		/// 該條線，最大連圖，得分
		/// </summary>
		public int[] LineWin;//---LineWin[$rcnt] 
		/// <summary>
		/// 得分的轉換
		/// </summary>
		public long WinPoint;//--LineWin
		/// <summary>
		/// 此次免費Scene得分的總和，也是Model.inst._MachineBonus.NowPoint的值
		/// </summary>
		public long NowPoint;//--NowPoint
		/// <summary>
		///特別的免費遊戲，表示出圖的最大連線數量 12345:5; BB123:4; 
		/// </summary>
		public int Mode;
	}

	[Serializable]
	public class CountBoard
	{
		public long MyBonus;
		public string MyDigiString;//[x]:字符
		public int MyDigiLength;
		public int ShowDigi;
		public string[] DigiArray;
		public bool isCountBoardTime;//停止結算時,會在螢幕停1秒, 再開始做進位等或一筆筆減到0的動作
	}
	#endregion

	#region class
	public class Model : MonoBehaviour {
		public static Model inst = null;
		public readonly bool isLobbyShowName=false;
		public readonly float SlotRotateMinTime;
		public readonly float MaxKeepTime = 24;
		public readonly float KeepTime = 3.0f;
		public readonly float SuperKeepTime = 8f;
		public readonly float FreeKeepTime=0.5f;
		public readonly float VIP_FreeKeepTime=3f;
		public readonly float SuperVIP_FreeKeepTime=6f;
		
		/// <summary>
		/// 120 machines at 30 per page give 4 pages, and 30 at 10 per line give 3 lines per page.
		/// </summary>
		public readonly int MachineLength=120;//--machine-no[] 的形成紀錄
		public readonly int MachinePerPage=30;
		public readonly int MachinePerLine=10;
		public readonly int MachineMagnify=2;
		public readonly int ReelLength=5;
		public readonly int SlotMachineLength=1;
		public readonly int SlotBodyLength=15;
		
		public readonly int PrizeImgLength = 11;
		/// <summary>
		/// Matches the 100 slots of _WinLineType and the 100 SetWinLine calls in DoSetWinLine.
		/// </summary>
		public readonly int MachineLine = 100;//這機種遊戲線數為100

		//特別權譜       12 - 99.9, 20,40,60,80, 100,120,140, 200,400,600,800, 1000, 2000, 3000, 5000, 10000, 50000, 100000
		public readonly int[] HighPayID = new int[] {0,1,2,3};                             //20: 12 bet 20, 20-9.9
		/// <summary>
		/// Each tier repeats the previous tier and appends higher bets: BetA has 4 values, BetB 8,
		/// BetC 12, BetD 15 and BetE 19, all starting at 2.
		/// </summary>
		public readonly int[] BetA = new int[] {2,5,10,20};                             //20: 12
		public readonly int[] BetB = new int[] {2,5,10,20,40,80,100,300};               //40: 15
		public readonly int[] BetC = new int[] {2,5,10,20,40,80,100,300,600,1200,2000,4000};  //60: 16（含）以上可押 1200（含）以上-1999
		public readonly int[] BetD = new int[] {2,5,10,20,40,80,100,300,600,1200,2000,4000,6000,8000,10000}; //80: 18（含）以上可押 2000（含）以上-9999
		public readonly int[] BetE = new int[] {2,5,10,20,40,80,100,300,600,1200,2000,4000,6000,8000,10000,20000,40000,80000,100000}; //100: 19（含）以上可押 10000（含）以上-99999
		//尊寵特別倍率 20bet-60000bet  20-2m 1000bet
		public readonly int[] BetT = new int[] {20,40,100,200,400,600,800,1000,1500,2000,3000,4000,6000,8000,10000,12500,15000,17500,20000};//00以上可押2000（含）以上-49999
		//特別倍率字串
		[HideInInspector]
		public string BetString=String.Empty;
		/// <summary>
		/// BetString, declared above, starts empty, and this class never assigns it.
		/// </summary>
		public readonly string BetStringA = "遊戲等級滿6級以後可調高注額";                      //20: 12 bet 20, 20-9.9
		public readonly string BetStringB = "遊戲等級需滿50級(含)以上才可押60,000金幣(含)以上注額";               //40: 15
		public readonly string BetStringC = "遊戲等級需滿100級(含)以上才可押600,000金幣(含)以上注額";  //60: 16（含）以上可押 1200（含）以上-1999
		public readonly string BetStringD = "遊戲等級需滿200級(含)以上才可押2,000,000金幣(含)以上注額"; //80: 18（含）以上可押 2000（含）以上-9999
		
		/// <summary>
		/// Starts as Null; OnRotate and OnSlotShow branch on SuperSpin, OnSuperSpin and WildBurst
		/// to choose their update and display paths.
		/// </summary>
		public WinModeDef WinMode = WinModeDef.Null;//新盤面的情境
		
		[HideInInspector]
		public bool isSound = true;//BGM
		
		//--reel100000 為canvas的關係 [0,1,2,3,4], //-doSettingInit()動態生成在遊戲中
		public readonly int[] SlotBodyRotate = new int[] {10,15,20,25,30};//Slot m-2是20,m-1是15,m是10,m+1是15,m+2是20
		/// <summary>
		/// At 0.02 s per roll step there are 50 steps a second, or 125 over SlotRotateThroughTime's
		/// 2.5 s.
		/// </summary>
		public readonly float SlotBodyRotateTimer = 0.02f;//滾輪轉動一次的時間
		public readonly float SlotRotateThroughTime = 2.5f;//wheel轉動多久
		public readonly float SlotPerWaiTime = 0.1f;//Wheel到底部所經歷秒數後，繼續啟動下一輪Roll
		public readonly float SlotStopDelay = 1f;//Wheel停止秒數，才開始檢查得分線
		/// <summary>
		/// Five Null entries, one per reel index, the same count as SlotBodyRotate.
		/// </summary>
		public PrizeNo[] ReelSamePrize = new PrizeNo[] {PrizeNo.Null,PrizeNo.Null,PrizeNo.Null,PrizeNo.Null,PrizeNo.Null};//走Carousel時，記錄開始的圖
		/// <summary>
		/// Both lists start empty rather than null, so they can be cleared or appended to before
		/// any result arrives.
		/// </summary>
		public List<WinLine>  _WinLine = new List<WinLine>();
		public List<FreeSpin>  _FreeSpin = new List<FreeSpin>();
		public ReelList[] _ReelList;
		/// <summary>
		/// Slot LineNo-1 holds payline LineNo; the elements get their Type arrays only in Awake,
		/// through DoSetWinLine.
		/// </summary>
		public WinLineType[] _WinLineType = new WinLineType[100];
		public bool WildBurst = false;//是否為BB圖型
		/// <summary>
		/// 10 counts taken 0.05 s apart come to 0.5 s in total.
		/// </summary>
		public readonly int CountUpTimes = 10;//幾次/Interval計數到win
		public readonly float CountUpInterval = 0.05f;//幾次/Interval計數到win
		public bool isWinLine =false;

		/// <summary>
		/// inst is set before the paylines are built, and both happen in Awake, so other
		/// components' Start methods can already use Model.inst and _WinLineType.
		/// </summary>
		void Awake()
		{
			inst = this;
			DoSetWinLine();
		}

		/// <summary>
		/// Copies the first five values of reelType into a new array at slot LineNo-1, so the
		/// caller's array is not shared. LineNo must be 1 to 100 and reelType needs at least five
		/// entries, or the indexing throws; a repeated LineNo overwrites the earlier line. Example:
		/// SetWinLine(4, {1,2,3,2,1}) fills _WinLineType[3].Type.
		/// </summary>
		private void SetWinLine(int LineNo,int[] reelType)
		{
			_WinLineType[LineNo-1].Type = new int[5];
			for(int i=0;i<_WinLineType[LineNo-1].Type.Length;i++)
			{
				_WinLineType[LineNo-1].Type[i] = reelType[i];
			}
		}

		private void DoSetWinLine()
		{
			SetWinLine(1, new int[]{2,2,2,2,2});
			SetWinLine(2, new int[]{1,1,1,1,1});
			SetWinLine(3, new int[]{3,3,3,3,3});
			SetWinLine(4, new int[]{1,2,3,2,1});
			SetWinLine(5, new int[]{3,2,1,2,3});
			SetWinLine(6, new int[]{2,1,1,1,2});
			SetWinLine(7, new int[]{2,3,3,3,2});
			SetWinLine(8, new int[]{1,1,2,3,3});
			SetWinLine(9, new int[]{3,3,2,1,1});
			SetWinLine(10, new int[]{2,3,2,1,2});
			SetWinLine(11, new int[]{2,1,2,3,2});
			SetWinLine(12, new int[]{1,2,2,2,1});
			SetWinLine(13, new int[]{3,2,2,2,3});
			SetWinLine(14, new int[]{1,2,1,2,1});
			SetWinLine(15, new int[]{3,2,3,2,3});
			SetWinLine(16, new int[]{2,2,1,2,2});
			SetWinLine(17, new int[]{2,2,3,2,2});
			SetWinLine(18, new int[]{1,1,3,1,1});
			SetWinLine(19, new int[]{3,3,1,3,3});
			SetWinLine(20, new int[]{1,3,3,3,1});
			SetWinLine(21, new int[]{3,1,1,1,3});
			SetWinLine(22, new int[]{2,3,1,3,2});
			SetWinLine(23, new int[]{2,1,3,1,2});
			SetWinLine(24, new int[]{1,3,1,3,1});
			SetWinLine(25, new int[]{3,1,3,1,3});
			SetWinLine(26, new int[]{1,3,2,1,3});
			SetWinLine(27, new int[]{3,1,2,3,1});
			SetWinLine(28, new int[]{2,1,3,2,3});
			SetWinLine(29, new int[]{1,3,2,3,1});
			SetWinLine(30, new int[]{3,2,1,1,2});
			SetWinLine(31, new int[]{1,2,3,3,2});
			SetWinLine(32, new int[]{2,1,2,1,2});
			SetWinLine(33, new int[]{2,3,2,3,2});
			SetWinLine(34, new int[]{1,2,1,2,3});
			SetWinLine(35, new int[]{3,2,3,1,1});
			// 37 comes before 36 here; because the slot is picked from LineNo, call order does not
			// change the table.
			SetWinLine(37, new int[]{3,1,1,2,3});
			SetWinLine(36, new int[]{2,3,3,1,1});
			SetWinLine(38, new int[]{1,1,2,2,3});
			SetWinLine(39, new int[]{3,3,1,2,1});
			SetWinLine(40, new int[]{1,1,3,3,3});
			SetWinLine(41, new int[]{3,3,1,1,1});
			SetWinLine(42, new int[]{2,3,1,2,3});
			SetWinLine(43, new int[]{2,1,3,2,1});
			SetWinLine(44, new int[]{1,2,3,2,2});
			SetWinLine(45, new int[]{3,2,1,3,2});
			SetWinLine(46, new int[]{2,3,2,1,1});
			SetWinLine(47, new int[]{2,1,2,3,3});
			SetWinLine(48, new int[]{3,3,2,3,3});
			SetWinLine(49, new int[]{1,1,2,1,1});
			SetWinLine(50, new int[]{3,2,3,1,2});
			SetWinLine(51, new int[]{1,2,1,3,2});
			SetWinLine(52, new int[]{3,3,3,3,2});
			SetWinLine(53, new int[]{2,2,2,2,3});
			SetWinLine(54, new int[]{3,1,1,1,1});
			SetWinLine(55, new int[]{1,3,3,3,3});
			SetWinLine(56, new int[]{2,2,2,2,1});
			SetWinLine(57, new int[]{1,1,1,1,2});
			SetWinLine(58, new int[]{3,3,3,3,1});
			SetWinLine(59, new int[]{2,2,2,1,3});
			SetWinLine(60, new int[]{1,1,1,2,2});
			SetWinLine(61, new int[]{3,3,3,2,3});
			SetWinLine(62, new int[]{2,2,2,3,2});
			SetWinLine(63, new int[]{2,1,1,1,1});
			SetWinLine(64, new int[]{1,3,3,3,2});
			SetWinLine(65, new int[]{3,2,2,2,1});
			SetWinLine(66, new int[]{1,1,1,1,3});
			SetWinLine(67, new int[]{3,3,3,2,2});
			SetWinLine(68, new int[]{2,2,2,3,3});
			SetWinLine(69, new int[]{1,3,1,1,1});
			SetWinLine(70, new int[]{3,1,3,3,3});
			SetWinLine(71, new int[]{2,2,2,1,2});
			SetWinLine(72, new int[]{1,1,1,2,1});
			SetWinLine(73, new int[]{3,3,3,2,1});
			SetWinLine(74, new int[]{2,2,1,3,3});
			SetWinLine(75, new int[]{1,1,2,1,2});
			SetWinLine(76, new int[]{3,3,3,1,3});
			SetWinLine(77, new int[]{2,2,2,3,1});
			SetWinLine(78, new int[]{3,1,1,2,2});
			SetWinLine(79, new int[]{1,3,3,2,3});
			SetWinLine(80, new int[]{2,2,2,1,1});
			SetWinLine(81, new int[]{1,1,1,3,2});
			SetWinLine(82, new int[]{3,3,3,1,2});
			SetWinLine(83, new int[]{2,2,1,3,1});
			SetWinLine(84, new int[]{3,1,2,2,3});
			SetWinLine(85, new int[]{1,3,3,2,2});
			SetWinLine(86, new int[]{2,2,1,1,3});
			SetWinLine(87, new int[]{1,1,2,3,1});
			SetWinLine(88, new int[]{3,3,3,1,1});
			SetWinLine(89, new int[]{2,2,1,3,2});
			SetWinLine(90, new int[]{2,1,2,2,3});
			SetWinLine(91, new int[]{1,3,3,2,1});
			SetWinLine(92, new int[]{1,3,3,1,1});
			SetWinLine(93, new int[]{3,1,1,1,2});
			SetWinLine(94, new int[]{1,3,3,1,3});
			SetWinLine(95, new int[]{2,2,1,2,1});
			SetWinLine(96, new int[]{1,1,2,3,2});
			SetWinLine(97, new int[]{3,3,2,3,2});
			SetWinLine(98, new int[]{2,2,3,2,3});
			SetWinLine(99, new int[]{1,2,1,1,1});
			SetWinLine(100, new int[]{3,1,3,3,2});
		}
	}
	#endregion
}
