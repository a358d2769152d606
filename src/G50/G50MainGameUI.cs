/*
 * Scene references that G50MainGame uses to draw the board, win lines, combo counters, jackpot
 * HUD, history and win animations.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
	public class G50MainGameUI : MonoBehaviour
	{
		public GameObject NormalFrame;
		public GameObject SpecialFrame;

		public Text JackPotText;

		public Text[] OddsTableText;//連線賠率表Text

		/// <summary>
		/// Entries 0 to 3 are line pieces for the four step directions showWinLine detects; entry 4
		/// is the end piece.
		/// </summary>
		public GameObject[] LineList;

		public Text LastBonusText;

		public GameObject BearMask;
		public GameObject BonusGameAnim;
		public GameObject BonusCombo;
		public GameObject NormalCombo;

		public GameObject BonusGameJackPot;

		public GameObject NormalJackPot;

		public GameObject JackPotWinAnim;

		public GameObject JackPotDraw;

		/// <summary>
		/// Needs at least as many labels as the history values setBonusHistory writes.
		/// </summary>
		public UnityEngine.UI.Text[] HistoryTextList;

		public G50WinLineCount WinMoneyTextAnim;

		public GameObject LineContainer;

		public GameObject GameOver;

		public GameObject Tooltip;

		public UnityEngine.UI.Image[] JackPotBearList;

		public GameObject[] BearItemList;

		/// <summary>
		/// Indexed by board position 0 to 35; line pieces copy these anchored positions.
		/// </summary>
		public GameObject[] slotList;

		public GameObject[] BonusSlotList;

		/// <summary>
		/// Indexed by bear type when a new type fills a jackpot slot.
		/// </summary>
		public Sprite[] BearImageList; 

		public GameObject BigWinAnim, MegaWinAnim;
	}
}
