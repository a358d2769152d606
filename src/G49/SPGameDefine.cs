/*
 * Holds the slot game's shared definitions: enums for game mode, win tier and symbol ids, tuning
 * fields set on the component, and the table of 40 paylines. SPLineCtrl reads lineSite through
 * SPMainGame.instance.define and compares symbol ids and win tiers against these enums.
 */
using UnityEngine;

namespace G49
{
	public class SPGameDefine : MonoBehaviour
	{
		public enum gameType
		{
			Normal = 0,
			SubGame1 = 1,
			SubGame2 = 2,
			SubGame3 = 3,
		}

		public enum winType
		{
			/// <summary>
			/// SPLineCtrl treats any value other than Normal as a special win and hands off to
			/// showVipSpecialWin.
			/// </summary>
			Normal = 0,
			BigWin = 1,
			MegaWin = 2,
			JackPot = 3,
		}

		public enum symbol
		{
			/// <summary>
			/// Symbol values also index Game_Item.inst.imageAnim: SPLineCtrl spawns
			/// imageAnim[symbol] for line wins, imageAnim[9] for jackpot cells and imageAnim[10]
			/// for feature cells. Wild cells get no animation.
			/// </summary>
			Symbol_A = 0,
			Symbol_K = 1,
			Symbol_Q = 2,
			Symbol_J = 3,
			Symbol_Girl_1 = 4,
			Symbol_Girl_2 = 5,
			Symbol_Girl_3 = 6,
			Symbol_Girl_4 = 7,
			Symbol_Wild = 8,
			Symbol_JackPot = 9,
			Symbol_Freture = 10,
		}

		public int MaxColumnSpeed;
		public int StartColumnSpeed;
		public int WildColumnCount;

		public int[] ColumnSpintCount;

		/// <summary>
		/// Each row is one payline with one cell index per column, on a 5-column grid where cell =
		/// row * 5 + column. For example, { 0, 6, 12, 8, 4 } is rows 0, 1, 2, 1, 0 across columns 0
		/// to 4. The table has 40 rows because SPLineCtrl loops over 40 lines.
		/// </summary>
		public int[][] lineSite = new int[][] 
		{ 
			new[] { 0, 1, 2, 3, 4 }, 
			new[] { 5, 6, 7, 8, 9 }, 
			new[] { 10, 11, 12, 13, 14 }, 
			new[] { 15, 16, 17, 18, 19 }, 
			
			new[] { 0, 6, 12, 8, 4 }, 
			new[] { 5, 11, 17, 13, 9 }, 
			new[] { 10, 6, 2, 8, 14 }, 
			new[] { 15, 11, 7, 13, 19 }, 
			
			new[] { 0, 6, 7, 8, 4 }, 
			new[] { 5, 1, 2, 3, 9 }, 
			new[] { 10, 16, 17, 18, 14 }, 
			new[] { 15, 11, 12, 13, 19 }, 
			
			new[] { 0, 1, 7, 3, 4 }, 
			new[] { 5, 6, 2, 8, 9 }, 
			new[] { 10, 11, 17, 13, 14 }, 
			new[] { 15, 16, 12, 18, 19 }, 
			
			new[] { 0, 1, 2, 8, 14 }, 
			new[] { 5, 6, 12, 18, 19 }, 
			new[] { 10, 11, 7, 3, 4 }, 
			new[] { 15, 16, 17, 13, 9 }, 
			
			new[] { 0, 6, 12, 18, 19 }, 
			new[] { 5, 1, 2, 8, 9 }, 
			new[] { 10, 16, 17, 13, 14 }, 
			new[] { 15, 11, 7, 3, 4 }, 
			
			new[] { 0, 6, 2, 3, 4 }, 
			new[] { 5, 1, 7, 8, 9 }, 
			new[] { 10, 16, 12, 13, 14 }, 
			new[] { 15, 11, 17, 18, 19 }, 
			
			new[] { 0, 1, 7, 13, 19 }, 
			new[] { 5, 6, 2, 3, 9 }, 
			new[] { 10, 11, 17, 18, 14 }, 
			new[] { 15, 16, 12, 8, 4 }, 
			
			new[] { 0, 6, 7, 13, 14 }, 
			new[] { 5, 1, 2, 3, 4 }, 
			new[] { 10, 16, 17, 18, 19 }, 
			new[] { 15, 11, 12, 8, 9 }, 
			
			new[] { 0, 6, 2, 8, 4 }, 
			new[] { 5, 1, 7, 3, 9 }, 
			new[] { 10, 16, 12, 18, 14 }, 
			new[] { 15, 11, 17, 13, 19 }
		};
	}
}
