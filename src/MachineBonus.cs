/*
 * Serializable machine scoring state in which several values come as Last, Real and current
 * variants, and the FSM states copy between them: MainGameScene seeds LastPoint and RealNowPoint
 * from NowPoint, and OnRotate subtracts TotalBet.
 */
using System;
using System.Collections;
[Serializable]
public class MachineBonus
{
		public int  TableNo;
		public int  WinMode;
		public int LineBet;
		public long LastTotalBet;
		public long TotalBet;
		public long LastLinkBonus;
		public long RealLinkBonus;
		public long LinkBonus;
		public long LastPoint;
		public long RealNowPoint;
		public long NowPoint;
		public long LastWinPoint;
		public long RealWinPoint;
		public long WinPoint;//出現圖示的獎盤 

		
		public long MyJP_WinPoint;
		public long MyFreeGame1_WinPoint;
		public long MyFreeGame2_WinPoint;
		public long MyFreeGame3_WinPoint;

		public long[] WinPointSlice;

		public System.Collections.ArrayList LuckySpinResult;

}
