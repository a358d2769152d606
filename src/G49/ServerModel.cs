using UnityEngine;
using System;

namespace G49
{
    /// <summary>
    /// CheckTable For ServerTable
    /// </summary>
    [Serializable]
    public class InitGame
    {
        //玩家資料
        public int SID;
        public string ID;                               // 索引，可知道在哪一房 (索引)
        public string Option;
    }
    /// <summary>
    /// 帳密登入
    /// </summary>
    [Serializable]
    public class IDLogin
    {
        public string ID;
        public string PW;
    }

    /// <summary>
    /// MachinelBonus For ServerTable
    /// </summary>
    [Serializable]
    public class MachineBonus
    {
        //Server抓取的資料
        public int TableNo;                              // 桌號  50277
        public int WinMode;                              // 決定RandomReel  -1
        public int LineBet;                              // 一條線的下注金額  1 ~ 10
        public long LastTotalBet;                         // 上一局總的Bet金額
        public long TotalBet;                             // 用來檢查總下注金額  20 ~ 200000
        public long LastLinkBonus;
        public long RealLinkBonus;
        public long LinkBonus;
        public long NowPoint;                             // 現在擁有的點數
        public long FPoint;
        public long WinPoint;                             // 現在贏得的點數
        public long LastWinPoint;                         // 上一局贏得的點數
        public long LastPoint;                            // 上次擁有的點數 

        public long MyJP_WinPoint;                        // JackPot獲得的點數
        public long MyFreeGame1_WinPoint;                 // FreeSpin1獲得的點數
        public long MyFreeGame2_WinPoint;                 // FreeSpin2獲得的點數
        public long MyFreeGame3_WinPoint;                 // FreeSpin3獲得的點數
        public long MyFreeGame1_NowPoint;                 // FreeSpin1結束後獲得的Nowpoint點數數
        public long MyFreeGame2_NowPoint;                 // FreeSpin2結束後獲得的Nowpoint點數數
        public long MyFreeGame3_NowPoint;                 // FreeSpin3結束後獲得的Nowpoint點數數

        public int[] MyFreeGame3_CardList;              // Bonus Game番別圖紙 存為int
        public int[] MyFreeGame2_BarNo;                 // 單局停下的圖紙
        public int[] MyFreeGame2_LineCount;             // 單局的線數
        public int[] MyFreeGame2_LineWin;               // 單局的贏分
        public int GameType;                            // 遊戲 種類
        public long[] WinPointSlice;                      // 分段贏分
    }

    /// <summary>
    /// AutoSpin 的資料
    /// </summary>
    [Serializable]
    public class AutoSpin
    {
        public int AutoSpinTimes;
        public bool isAuto;                           // 自動Spin
        public bool isAutoAndPlay;
    }

    /// <summary>
    /// MachinelState For ServerTable
    /// </summary>
    [Serializable]
    public class MachineState
    {
        
        public bool[] isSlotRotate = new bool[5];
        public int[] SlotRotateTime = new int[5];

        public int AliveCheck;                          // 交互檢查次數 伺服端-1 /  客端  + 1  
       
        public int NetworkLoad;                         // 網路傳送延誤次數 伺服端+2 / 客端送出 -2 網路狀態
        
        //---------------------------------------

        public int loadTimes;                       
        public int getTimes;                        // 獲取 次數/  發送-1與回應+1
        public int FreeSpinTime = -1;               // 是否運行FreeSpin 0未執行/ -1執行繼續 / 1消失
        public int SetTokenTime;                    // 更新TOKEN次數
        public string FSMState;                     // 遊戲狀態 (MaingameSclne)

        public int _RunbarSendTime;
		public int RunbarSendTime
		{
			get{ return _RunbarSendTime; }

			set{
				#region 處理ＢＵＧ
				if (value == 0) {
					View.inst.resetBtnState ();
					Control.inst.SpinBtn (0);	// 空白鍵可再轉
				} else if (value == 1) {
					View.inst.clickSpinBtnState ();

				} else if (value> 1) {
					UnityEngine.Debug.LogWarning ("@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

				}

				#endregion

				_RunbarSendTime = value;
			}
		}

        /// <summary>
        /// 網路訊息 飢渴度
        /// </summary>
        public int SpinState;
        public int WinLineShowTimes;        // WinLan結束次數
        public bool isCountBoard;           // 點數板 true = 客端關閉 / false =暫停
        public bool isCarousel;             // true = 客戶端關閉

        #region 網路時間觸發CheckNormalCount

        public int CheckNormalCountBoardTimes;

		#endregion

        #region 數字增加時間

        public int PointAddTimes;

        #endregion


    }


    /// <summary>
    /// 聽牌
    /// </summary>
    [Serializable]
    public class CountBoard
    {
        public bool isCountBoardTime;       // 是否點數板運作時間
        public long MyBonus;
        public string MyDigiString;         // 點數板的顯示
        public int MyDigiLength;            // 點數板的數字內容
        public int ShowDigi;
        public string[] DigiArray;          // 數位化
    }


    /// <summary>
    /// FreeSpin
    /// </summary>
    [Serializable]
    public class FreeSpin
    {
        public int[] BarNo;                 // 圖紙結果
        public int[] LineSymbols;           // 線和圖紙的種類
        public int[] LineCount;             // 線的數量
        public int[] LineWin;               // 線可贏得的
        public long WinPoint;               // 總共贏得結果
        public long NowPoint;               // 目前點數
        public int Mode;                    // 呼叫方式
     
    }

}
