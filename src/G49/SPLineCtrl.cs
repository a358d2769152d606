/*
 * Shows the paylines and win animations after a spin. Per-line match counts and payouts are read
 * as [wildCount][line]. showLineAll collects the winning lines, and the showLine coroutine shows
 * them one per second. It then enters the feature game, shows the jackpot, or loops through
 * loopShowLineAll. showLineAllOnce instead flashes every winning line at once and drives auto or
 * free spins. showWildLine moves to the next result set, and resetLineInfo returns to the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
	public class SPLineCtrl : MonoBehaviour
	{
		public GameObject[] m_lines;
		public GameObject m_lightPoint;
		public GameObject[] m_slots;
		public SPWinLinCount m_winMoneyEffect;
		public int wildCount = 0;

		/// <summary>
		/// The outer index is wildCount and the inner index is the line, 0 to 39. A count above 0
		/// marks a winning line, and it is also the number of leading cells along lineSite that get
		/// animated.
		/// </summary>
		private List<List<int>> _linesCountInfo = new List<List<int>>();
		private List<List<int>> _linesWinInfo = new List<List<int>>();
		/// <summary>
		/// Each entry holds the keys "Line", "Money" and "Count". showLineAll rebuilds the list.
		/// </summary>
		private List <Dictionary<string,int>> nowWinLineInfo = new List<Dictionary<string, int>>();

		public List<List<int>> LinesCountInfo
		{
			get{
				return _linesCountInfo;
			}
			set{
				_linesCountInfo = value;
			}
		}
		
		public List<List<int>> LineWinInfo
		{
			get{
				return _linesWinInfo;
			}
			set{
				_linesWinInfo = value;
			}
		}

		public void checkIsWin()
		{

		}



		/// <summary>
		/// 一次性展示所有押注線
		/// </summary>
		/// <returns>The line all one.</returns>
		public IEnumerator showLineAllOnce()
		{
			nowWinLineInfo.Clear ();
			long winMoney = 0;
			// Sums the payouts of all 40 lines. The current result set and m_lines must each have
			// at least 40 entries.
			for (int i = 0; i < 40; i++) {

				GameObject m_line = m_lines [i];
				if (LinesCountInfo [wildCount] [i] > 0) {
					m_line.GetComponent<Image> ().fillAmount = 0;
					m_line.SetActive (true);
					m_line.GetComponent<Animator> ().enabled = true;
				}

				int money =  LineWinInfo [wildCount] [i];
				winMoney += money;
			}

			if (winMoney > 0) {
				Audio.inst.ShowAllLineSound ();
				View.inst.showLineEffect (true);
			}

			// During free spins, the wild check runs 3 s later. Invoke finds checkWild by its
			// name, so renaming that method breaks this call.
			if (SPMainGame.instance.isFreeSpin) {
				if (winMoney > 0) {
					View.inst.setMoneyCount (winMoney, 1.5f);
				} else {
					SPWildEffect.instance.closeColumnWildEffect ();
				}

				Invoke ("checkWild", 3f);
				yield break;
			}

			// Outside auto play, the coroutine ends here and the lines stay on screen.
			if (SPServerModel.inst._Auto.isAutoAndPlay) {

				if(SPMainGame.instance.isFretureGame || SPMainGame.instance.isJackPot)
				{
					StartCoroutine ("showAutoSpinAnim");
					yield break;
				}

				if (SPWildEffect.instance.isHasWildEffect()) {
					if (winMoney > 0) {
						View.inst.setMoneyCount (winMoney, 1.5f);
					} else {
						SPWildEffect.instance.closeColumnWildEffect ();
					}

					Invoke ("checkWild", 3f);
				} else {
					if (SPMainGame.instance.winType != (int)SPGameDefine.winType.Normal) {
						yield return new WaitForSeconds (1.5f);

						SPMainGame.instance.showVipSpecialWin ();
					} else {
						
						// StopAllCoroutines also halts this coroutine at its next yield. The new
						// autoSpin must therefore start after the stop, or it would be killed too.
						StopAllCoroutines ();
						
						StartCoroutine (SPMainGame.instance.autoSpin (1.5f));
					}
				}
				
			}
		}
		private void checkWild()
		{
			SPMainGame.instance.checkWild ();
		}

		/// <summary>
		/// 自动摇杆中奖动画
		/// </summary>
		/// <returns>The auto spin anim.</returns>
		private IEnumerator showAutoSpinAnim()
		{
			// The timing is 1 s with the lines shown, then 1.5 s of feature or jackpot cell
			// animations before the hand-off.
			yield return new WaitForSeconds (1f);
			closeLineAll ();
			if (SPMainGame.instance.isFretureGame) {
				showFretureSymbolAnim ();
			} else if (SPMainGame.instance.isJackPot) {
				showJackPotSymbolAnim ();
			}
			yield return new WaitForSeconds (1.5f);
			
			if (SPMainGame.instance.isFretureGame) {
				destroyBarAnim ();
				SPMainGame.instance.bonusGame.enterFeatureGame ();
				StopAllCoroutines ();
				yield return null;
			} else if (SPMainGame.instance.isJackPot) {
				destroyBarAnim ();
				SPMainGame.instance.showVipSpecialWin ();
				StopAllCoroutines ();
				yield return null;
			}


		}

		/// <summary>
		/// 已连线方式展示中奖连线
		/// </summary>
		public void showLineAll()
		{
			// Stops any running showLine cycle, so two cycles never interleave.
			StopAllCoroutines ();
			nowWinLineInfo.Clear ();
			for (int i = 0; i < 40; i++) {
				
				GameObject m_line = m_lines [i];
				if (LinesCountInfo [wildCount] [i] > 0) {
					Dictionary<string,int>lineInfo = new Dictionary<string, int>();
					lineInfo["Line"] = i;
					lineInfo["Money"] = LineWinInfo [wildCount] [i];
					lineInfo["Count"] = LinesCountInfo [wildCount] [i];
					nowWinLineInfo.Add (lineInfo);

					m_line.GetComponent<Image> ().fillAmount = 0;
					m_line.SetActive (true);
					m_line.GetComponent<Animator> ().enabled = true;
				} 
				
			}

			if (nowWinLineInfo.Count > 0) {
				
				Audio.inst.ShowAllLineSound ();
				View.inst.showLineEffect (true);
				// The 2 s delay lets the full-line sweep play before the cycle begins. With no
				// winners, showLine goes straight to the feature, jackpot and loop checks.
				StartCoroutine ("showLine", 2f);
			} else {
				StartCoroutine ("showLine", 0f);
			}
		}
		/// <summary>
		/// 关闭所有连线
		/// </summary>
		public void closeLineAll()
		{
			for (int i = 0; i < 40; i++) {
				GameObject m_line = m_lines [i];
				m_line.SetActive (false);
				
			}
		}

		/// <summary>
		/// 显示中奖连线
		/// </summary>
		/// <returns>The line.</returns>
		/// <param name="offset">Offset.</param>
		private IEnumerator showLine(float offset)
		{
			yield return new WaitForSeconds (offset);

			// Each winning line gets 1 s, with the previous line and its slot animations cleared
			// first. So 3 winners take 3 s after the offset.
			for (int c = 0; c < nowWinLineInfo.Count; c++) {
				closeLineAll ();
				destroyBarAnim ();
				SPMainGame.instance.changeAllBarColor (false);
				Dictionary<string,int>lineInfo = nowWinLineInfo [c];
				showWinCountSlotAnim (lineInfo, c);
				
				yield return new WaitForSeconds (1f);
			}

			destroyBarAnim ();
			SPMainGame.instance.changeAllBarColor (true);

			// The feature game takes priority. After StopAllCoroutines, the next yield is where
			// this coroutine halts, so the jackpot check and the loop below are not reached.
			if (SPMainGame.instance.isFretureGame) {

				closeLineAll ();
				showFretureSymbolAnim ();

				yield return new WaitForSeconds (1f);

				destroyBarAnim ();

				SPMainGame.instance.bonusGame.enterFeatureGame ();
				StopAllCoroutines ();
				yield return null;

			}


			if (SPMainGame.instance.isJackPot) {
				closeLineAll ();
				showJackPotSymbolAnim ();
				
				yield return new WaitForSeconds (1.5f);
				
				destroyBarAnim ();
				
				SPMainGame.instance.showVipSpecialWin ();
				StopAllCoroutines ();
				yield return null;
			}

			// The cycle repeats through showLineAll until checkWild returns true or the win tier
			// is not Normal.
			loopShowLineAll ();
		}
		/// <summary>
		/// 自动摇杆中奖特数字动画
		/// </summary>
		public void showFretureSymbolAnim()
		{
			Audio.inst.BigGiftSound ();
			// The feature positions index m_slots, one animation per cell.
			foreach (int pos in SPMainGame.instance.fretureSlotPos) {
				GameObject m_slot = m_slots [pos];
				GameObject m_slotAnim;
				m_slotAnim = GameObject.Instantiate(Game_Item.inst.imageAnim[10]).gameObject;
				m_slotAnim.transform.SetParent (m_slot.transform);


				m_slotAnim.transform.GetComponent<RectTransform>().anchoredPosition =  new Vector3(0, 0, 0);
				m_slotAnim.transform.localScale = new Vector3 (1f, 1, 1);
			}
		}
		/// <summary>
		/// 自动摇杆中奖JACKPOT动画
		/// </summary>
		public void showJackPotSymbolAnim() {

			Audio.inst.BigGiftSound ();
			foreach (int pos in SPMainGame.instance.jackpotSlotPos) {
				GameObject m_slot = m_slots [pos];
				GameObject m_slotAnim;
				m_slotAnim = GameObject.Instantiate(Game_Item.inst.imageAnim[9]).gameObject;
				m_slotAnim.transform.SetParent (m_slot.transform);
				
				m_slotAnim.GetComponent<RectTransform>().anchoredPosition =  new Vector2(1, -4);
				m_slotAnim.transform.localScale = new Vector3 (1f, 1, 1);
			}
		}
		private void loopShowLineAll()
		{
			if(SPMainGame.instance.checkWild())
				return;

			if (SPMainGame.instance.winType != (int)SPGameDefine.winType.Normal) {
				SPMainGame.instance.showVipSpecialWin ();
				return;
			}

			showLineAll ();
		}

		/// <summary>
		/// 展示符号中奖动画
		/// </summary>
		/// <param name="lineInfo">Line info.</param>
		public void showWinCountSlotAnim(Dictionary<string,int>lineInfo, int lineIdx)
		{
			// The list holds the symbol id of each grid cell for the current result set, indexed
			// the same way as lineSite cells.
			List<int>no = SPMainGame.instance.getNowBarNo (wildCount);

			int idx = lineInfo["Line"];
			int money = lineInfo["Money"];
			int count = lineInfo["Count"];

			int[] wincountPos = SPMainGame.instance.define.lineSite [idx];
			GameObject m_line = m_lines [idx];
			// Shows the line fully drawn and static, unlike the animated sweep in showLineAll.
			m_line.GetComponent<Image> ().fillAmount = 100;
			m_line.GetComponent<Animator> ().enabled = false;
			m_line.SetActive (true);

			Audio.inst.ShowLienSound ();
			if (money > 0) {

				Audio.inst.PointAddSound ();

				// Clears this line's payout, so later passes of the loop redraw the line without
				// adding the money again.
				LineWinInfo [wildCount] [idx] = 0;

				m_winMoneyEffect.startAnim (money);
			}

			for (int i = 0; i < count; i++) {
				int pos = wincountPos [i];
				int symbol = no [pos];
				if(symbol == (int)SPGameDefine.symbol.Symbol_Wild)
				continue;

				GameObject m_slot = m_slots [pos];
				GameObject m_slotAnim;
				m_slotAnim = GameObject.Instantiate(Game_Item.inst.imageAnim[symbol]).gameObject;
				m_slotAnim.transform.SetParent (m_slot.transform);
				m_slotAnim.transform.localPosition =  new Vector3(0, 0, 0);
				m_slotAnim.transform.localScale = new Vector3 (1f, 1, 1);
			}
		}

		/// <summary>
		/// 杀掉所有slot子物件
		/// </summary>
		public void destroyBarAnim()
		{
			// Destroy takes effect at the end of the frame, so childCount does not shrink during
			// the loop and every child is removed.
			foreach (GameObject m_slot in m_slots) {
				for (int i = 0; i < m_slot.transform.childCount; i++) {
					GameObject grids  = m_slot.transform.GetChild(i).gameObject;
					GameObject.Destroy (grids);
				}
			}
		}

		public void showWildLine()
		{
			// Later calls read the next result set, so LinesCountInfo and LineWinInfo must already
			// contain index wildCount.
			wildCount += 1;

			closeLineAll ();
			SPMainGame.instance.changeAllBarColor (true);
			StopAllCoroutines ();
			destroyBarAnim ();
			this.m_winMoneyEffect.stopNowAnim ();
			this.nowWinLineInfo.Clear ();

		}
		/// <summary>
		/// 重設計算資訊
		/// </summary>
		public void resetLineInfo()
		{
			// Returns to the first result set and clears every line, slot animation and pending
			// coroutine.
			wildCount = 0;
			closeLineAll ();
			SPMainGame.instance.changeAllBarColor (true);
			StopAllCoroutines ();
			destroyBarAnim ();
			this.m_winMoneyEffect.stopNowAnim ();
			this.nowWinLineInfo.Clear ();
		}
	}
}
