/*
 * The jackpot flop (card) game on MainGameInterface.JackpotGame, started by View.DoJackpotGame
 * with the awarded jackpot in YouWinWhich (0..2 = JP1..JP3). FlopGameGenerate scripts what the
 * cards show: each card the player flips shows the next jackpot of the drama, and its last card
 * is the awarded jackpot's JackpotLimit-th match. Then the Jackpot count board counts up
 * MyJP_WinPoint, the game is removed and the complete callback runs once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace STRIPPER
{
	public class FlopGamePrefabs : MonoBehaviour
	{
		public int YouWinWhich;
		public int JackpotLimit = 3;	//翻到幾張相同的 JP 才中獎
		/// <summary>
		/// Face-down cards, at least (JackpotLimit - 1) * 3 + 1 of them; child i of a card is the
		/// face of jackpot i, shown when the card is flipped.
		/// </summary>
		public Button[] Cards;
		ArrayList Drama;
		int FlopTimes;
		JackpotGameComplete CompleteDelegate;

		public void SetCompleteDelegate(JackpotGameComplete function)
		{
			CompleteDelegate = function;
		}

		void Start()
		{
			Drama = FlopGameGenerate.GenerateDrama(ServerModel.inst._machineBonus.LinkBonusPool.Length, YouWinWhich, JackpotLimit);
			Audio.inst.JackpotGame();
			foreach (Button card in Cards)
			{
				card.onClick.AddListener(() => { Flop(card); });
			}
		}

		void Flop(Button card)
		{
			card.interactable = false;
			card.transform.GetChild((int)Drama[FlopTimes]).gameObject.SetActive(true);
			FlopTimes++;
			if (FlopTimes < Drama.Count)
			{
				Audio.inst.BonusChooseBTN();
				return;
			}
			foreach (Button other in Cards)
			{
				other.interactable = false;
			}
			Audio.inst.ThirdBonusShow();
			StartCoroutine(JackpotWin());
		}

		IEnumerator JackpotWin()
		{
			float CountBoardWait = View.inst.DoCountScreen("Jackpot", true, ServerModel.inst._machineBonus.MyJP_WinPoint);
			yield return new WaitForSeconds(CountBoardWait);
			View.inst.DoCountScreen("Jackpot");
			Audio.inst.MainGame();
			View.inst.DeleJackpotGame();
			CompleteDelegate();
		}
	}
}
