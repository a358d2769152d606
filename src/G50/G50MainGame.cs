/*
 * Runs the bear board. getBet takes the server's boards and win lines and lays out 36 bears in
 * shuffled order. showRound and clearWinItem then start each other once per winning round,
 * exploding line bears, refilling positions and applying the next board, until roundEnd shows the
 * win tier and may start an auto spin. At the server's bonus round, enterBonusGame runs a separate
 * loop over BonusBearItemList through startBonusGame and clearBonusWinItem while the main loop
 * waits on bonusFlag; a jackpot sequence inside it waits on jackPotFlag. init resets counters and
 * flags and stops this component's coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
	public class G50MainGame : MonoBehaviour
	{
		/// <summary>
		/// Bear at each board position 0 to 35; a null entry marks a bear taken off by removeBear,
		/// which clearWinItem then refills.
		/// </summary>
		private G50BearSprite[] BearItemList = new G50BearSprite[36];	

		/// <summary>
		/// Board positions in the order bears are created; init shuffles it, so each spin and the
		/// opening animation fill the board in a different order.
		/// </summary>
		private List<int> pack = new List<int>(36);

		public G50MainGameUI mainGameUI;

		public G50MainGameDefine mainGameDefine;

		/// <summary>
		/// round indexes NewSymbolDict and WinSymbolDict; maxRound is the number of win entries, so
		/// showRound repeats while round is at most maxRound - 1.
		/// </summary>
		private int round;
		private int maxRound;

		/// <summary>
		/// One more than the bonus win entries, because the last bonus board has no win line.
		/// </summary>
		private int maxBonusRound;

		/// <summary>
		/// Set by getBet when Mode is above zero and cleared only by endBonusGame; clearWinItem
		/// holds the main round while it is true.
		/// </summary>
		public bool bonusFlag = false;

		/// <summary>
		/// Set when the jackpot sequence starts and cleared by showJackPotWinAnim;
		/// clearBonusWinItem waits on it before the next bonus board.
		/// </summary>
		public bool jackPotFlag = false;

		/// <summary>
		/// Next free slot in the jackpot bear HUD, advanced once per new bear type.
		/// </summary>
		private int jackPotBearIdx = 0;

		private int bonusRound = 0;

		private bool isInBonusGame = false;

		/// <summary>
		/// Running total behind the player's win counter; roundEnd calls setRoundMoney only when it
		/// is above zero.
		/// </summary>
		public long winMoneyCount;

		public static G50MainGame instance;

		public Dictionary<int, string> NewSymbolDict = new Dictionary<int, string>(); //盤面轉熊資訊

		public Dictionary<int, Dictionary<string, object>> WinSymbolDict = new Dictionary<int, Dictionary<string, object>>(); //連線資訊

		public Dictionary<int, string> BonusNewSymbolDict = new Dictionary<int, string>(); //盤面轉熊資訊

		public Dictionary<int, Dictionary<string, object>> BonusWinSymbolDict = new Dictionary<int, Dictionary<string, object>>(); //連線資訊

		private int lastBonus;

		private Dictionary<int, Dictionary<string, object>> jackPotBearInfo = new Dictionary<int, Dictionary<string, object>>();//每回合連線的彩虹熊資訊，Pos為加到JackPot進度條上的熊索引

		/// <summary>
		/// True from getBet until a roundEnd that starts no auto spin.
		/// </summary>
		public bool isGamePlayine; //遊戲進行中

		/// <summary>
		/// Line counts shown by the combo counter, kept apart for the bonus and main boards and
		/// reset by init.
		/// </summary>
		private int bonusLineCount = 0;

		private int mainGameLineCount = 0;

		/// <summary>
		/// Server win totals, used only to pick the big or mega win tier.
		/// </summary>
		private double bonusWinPoint = 0;

		private double mainGameWinPoint = 0;

		private bool isInitHistory;

		private void Awake()
		{
			instance = this;
			G50ServerModel.inst._States.RunbarSendTime = 0;
			// pack gets every board position once; init only swaps entries, so it always holds 0
			// to 35.
			for (var i = 0; i < 36; i++)
			{
				pack.Add(i);
			}		
		}

		// Use this for initialization
		private void Start()
		{
			init();
			sholRainbowBear ();
		}

		private void Update()
		{
			// Clearing the server flag and setting isInitHistory means Update applies the history
			// only once.
			if (G50ServerModel.inst._machineBonus.isGetHistory && !isInitHistory) {
				isInitHistory = true;
				G50ServerModel.inst._machineBonus.isGetHistory = false;
				setBonusHistory ();
			}
		}

		private void sholRainbowBear()
		{
			// Each position gets a type 7 bear, its open animation starting 0.04 s after the
			// previous one, so the 36 bears start over about 1.4 s.
			float delay=0;
			foreach (int pos in pack)
			{
				BearItemList[pos] = new G50BearSprite(7, pos, false);	
				StartCoroutine(BearItemList[pos].openAnimator(delay));
				delay += 0.04f;
			}
		}

		private void init()
		{
			StopAllCoroutines();
			for (var i = 0; i < BearItemList.Length; i++)
			{
				var bear = BearItemList[i];

				if (bear == null)
				{
					continue;
				}
				bear.removeBear();
				BearItemList [i] = null;
			}
			System.Random rand = new System.Random();

			// Fisher–Yates shuffle: position i swaps with a random index from 0 to i.
			for (int i = pack.Count - 1; i >= 0; i--){
				int rn = rand.Next(0,i + 1);
				int save = pack[rn];
				pack[rn] = pack[i];
				pack[i] = save;
			}

			P_GameCtrl.instance.playerUI.upDataWinCoinTxt("0");
			mainGameUI.JackPotDraw.SetActive (false);
			showBearMask (false);
			round = 0;
			jackPotBearInfo.Clear ();
			maxRound = 0;
			maxBonusRound = 0;
			jackPotBearIdx = 0;
			bonusRound = 0;
			winMoneyCount = 0;
			isInBonusGame = false;
			bonusFlag = false;
			jackPotFlag = false;
			isGamePlayine = false; //遊戲進行中
			bonusLineCount = 0;
			mainGameLineCount = 0;
			bonusWinPoint = 0;
			mainGameWinPoint = 0;

		}

		private IEnumerator autoSpin(float dTime = 1.5f)
		{
			// A zero or negative server win drops the delay, so the next spin starts at once.
			if (G50ServerModel.inst._machineBonus.WinPoint <= 0) {
				dTime = 0;
			}
			yield return new WaitForSeconds (dTime);
			Control.inst.RunBar();
		}

		public IEnumerator getBet(Dictionary<int, string> NewSymbol, Dictionary<int, Dictionary<string, object>> WinSymbol, System.Double WinPoint = 0, System.Double NowPoint = 0, int Mode = 0,int LastBonus=0)
		{	
			// Each spin starts from a clean board and zeroed counters, which also cancels any
			// sequence left from the previous spin.
			init();
			if (Mode > 0) {
				bonusFlag = true;
			}
			isGamePlayine = true; //遊戲進行中
			P_GameCtrl.instance.playerUI.setSpinStopActive (true);
			NewSymbolDict = NewSymbol;
			WinSymbolDict = WinSymbol;
			mainGameWinPoint = WinPoint;
			maxRound = WinSymbolDict.Count;
			if (!NewSymbol.ContainsKey (round)) {
				Debug.Log ("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
			}
			// Board 0 is the opening layout, parsed into position-to-type pairs.
			var symbolDict = getBearItemDict(NewSymbol[round]);
				
			yield return new WaitForSeconds(0.6f);

			View.inst.setBetNowMoney();

			Audio.inst.CreateBear ();	
			// Bears appear in shuffled pack order 0.02 s apart, filling the board in about 0.7 s.
			foreach (int pos in pack)
			{
				yield return new WaitForSeconds(0.02f);
				var type = symbolDict[pos];
				BearItemList[pos] = new G50BearSprite(type, pos, false);	
			}

			// A spin with no win skips the line sequence and goes straight to roundEnd.
			if (WinPoint == 0)
			{
				StartCoroutine(roundEnd());
			}
			else
			{
				// Started by name so clearWinItem can stop and restart it through the string
				// overloads, which only act on coroutines started by name.
				StartCoroutine("showRound");
			}
		}

		private IEnumerator showRound()
		{
			// Each win entry holds an int Point and a List<string> Item with one string per
			// winning line; the unboxing casts need exactly these types.
			var lineInfo = WinSymbolDict[round];
			int point = (int)lineInfo["Point"];
			List<string> lineItemList = (List<string>)lineInfo["Item"];
			yield return new WaitForSeconds (1f);
			showWinFrame (true);
			// clearWinItem runs alongside the line drawing and later drives the next round, so
			// this coroutine only shows and clears the lines.
			StartCoroutine (clearWinItem (lineItemList, point));
			yield return new WaitForSeconds (0.2f);
			Audio.inst.Line ();
			foreach (var itemStr in lineItemList)
			{
				var symbolDict = getBearItemDict(itemStr);
				showWinLine (symbolDict);
			}
			// Accumulates across rounds so the combo counter keeps climbing within one spin.
			mainGameLineCount += lineItemList.Count;
			yield return new WaitForSeconds (1.5f);
			clearAllLine ();

		}

		private void showWinLine(Dictionary<int, int> symbolDict)
		{
			int index = 1;
			List<int>itemList = new List<int>();
			foreach (var item in symbolDict)
			{
				itemList.Add (item.Key);
				index++;
			}
						
			// The direction comes from the gap between the first two positions: 1, 6, 7 and 5
			// select LineList 0, 1, 2 and 3; for example positions 8 and 14 differ by 6 and use
			// LineList[1]. Every piece but the last uses that direction, the last uses
			// LineList[4], and a line needs at least two positions.
			int diff = Math.Abs(itemList[0] - itemList[1]);

			int linkIdx = -1;
			if (diff == 1)
			{
				//left
				linkIdx = 0;
			}
			else if (diff == 5)
			{
				//RightDown
				linkIdx = 3;
			}
			else if (diff == 6)
			{
				//down
				linkIdx = 1;
			}
			else if (diff == 7)
			{
				//leftDown
				linkIdx = 2;
			}

			int count = itemList.Count;
			for(var i=0;i<count;i++)
			{
				int pos = itemList [i];
				if (i == count - 1) {
					GameObject lineItem = (GameObject)GameObject.Instantiate (mainGameUI.LineList [4]);
					// Pieces go under LineContainer so clearAllLine can find and destroy them.
					lineItem.transform.SetParent (mainGameUI.LineContainer.transform);
					lineItem.transform.localScale = new Vector3 (1, 1, 1);
					lineItem.GetComponent<RectTransform> ().anchoredPosition = mainGameUI.slotList [pos].GetComponent<RectTransform> ().anchoredPosition;
				} else {
					GameObject lineItem = (GameObject)GameObject.Instantiate (mainGameUI.LineList [linkIdx]);
					lineItem.transform.SetParent (mainGameUI.LineContainer.transform);
					lineItem.transform.localScale = new Vector3 (1, 1, 1);
					lineItem.GetComponent<RectTransform> ().anchoredPosition = mainGameUI.slotList [pos].GetComponent<RectTransform> ().anchoredPosition;
				}

			}
				

		}

		private void clearAllLine()
		{
			// Destroy takes effect after the current frame, so children can still be read by index
			// inside this loop.
			int count = mainGameUI.LineContainer.transform.childCount;
			for (var i = 0; i < count; i++) {
				GameObject lineObj = mainGameUI.LineContainer.transform.GetChild (i).gameObject;
				GameObject.Destroy (lineObj);
			}
		}

		private IEnumerator clearWinItem(List<string> lineItemList, int winMoney)
		{
			foreach (var itemStr in lineItemList) {
				var symbolDict = getBearItemDict(itemStr);
				foreach (var item in symbolDict)
				{
					int pos = item.Key;
					BearItemList [pos].lienBoom ();
				}
			}
				
			yield return new WaitForSeconds (1.3f);
			Audio.inst.RemoveBear ();
			yield return new WaitForSeconds (1f);
			StartCoroutine (showComboAnim (false, winMoney));
			yield return new WaitForSeconds (2f);
			mainGameUI.NormalCombo.gameObject.SetActive (false);
			Audio.inst.CreateBear ();
			var isPlayBombSound = false;

			// After each clear every remaining bear rises one level; any bear past level 3 turns
			// on the bomb sound, and a type 6 bear also loses its bonus effect.
			foreach (var obj in BearItemList) {
				if (obj != null) {
					obj.bearLevel = obj.bearLevel + 1;
					if (obj.bearLevel > 3) {
						if (obj.type == 6) {
							obj.closeBonusEffect ();
						}
						isPlayBombSound = true;
					}
				}
			}
				
			if (isPlayBombSound) {
				yield return new WaitForSeconds (1.3f);
				Audio.inst.RemoveBear ();
			}
			yield return new WaitForSeconds (1.5f);
			// When this round is the server's bonus round the bonus game runs now, and this
			// coroutine polls each frame until endBonusGame clears bonusFlag; round 0 never
			// triggers it.
			if (round == G50ServerModel.inst._machineBonus.NextBonusRound && round > 0)
			{	
				yield return new WaitForSeconds (1f);
				StartCoroutine("enterBonusGame");
				while (bonusFlag)
				{
					yield return null;
				}
			}
				
			Audio.inst.CreateBear ();
			//換熊
			foreach (var itemStr in lineItemList)
			{
				var symbolDict = getBearItemDict(itemStr);
				foreach (var item in symbolDict)
				{
					int pos = item.Key;
					// Only emptied positions are refilled, with the type from the line string; a
					// bear still present keeps its place.
					if (BearItemList [pos] != null) {
						continue;
					}
					int newType = item.Value;
					BearItemList [pos] = new G50BearSprite (newType, pos, false);

				}
			}

			// From round 1 on, the positions listed on board round + 1 are replaced with that
			// board's bears.
			if (NewSymbolDict.ContainsKey(round + 1) && round > 0)
			{
				yield return new WaitForSeconds(2f);
				var symbolDict = getBearItemDict(NewSymbolDict[round + 1]);
				Audio.inst.CreateBear ();
				foreach (var item in symbolDict)
				{
					int pos = item.Key;
					int newType = item.Value;
					BearItemList[pos] = new G50BearSprite(newType, pos, false);
				}
				yield return new WaitForSeconds(1);
			}
				
			// Incrementing before the check runs maxRound rounds in all: with 3 win entries,
			// rounds 0, 1 and 2 show lines and the third clear goes to roundEnd.
			round++;
			showWinFrame (false);
			if (round <= maxRound - 1)
			{
				StopCoroutine("showRound");
				StartCoroutine("showRound");
			}
			else
			{
				StartCoroutine(roundEnd());
			}
		}

		private IEnumerator showComboAnim(bool isBonus,int winMoney = 0)
		{
			// Turning the combo object off and on restarts it before the AddCount trigger.
			mainGameUI.NormalCombo.gameObject.SetActive (false);

			GameObject textObj = (GameObject)mainGameUI.NormalCombo.transform.FindChild ("BoomNum").gameObject;
			mainGameUI.NormalCombo.gameObject.SetActive (true);
			mainGameUI.NormalCombo.GetComponent<Animator> ().SetTrigger ("AddCount");
			if (isBonus) {
				textObj.GetComponent<Text> ().text = bonusLineCount.ToString ();
			} else {
				textObj.GetComponent<Text> ().text = mainGameLineCount.ToString ();
			}
			if (winMoney > 0) {
				yield return new WaitForSeconds (0.5f);
				mainGameUI.WinMoneyTextAnim.startAnim (winMoney);
			}
		}

		private void showBonusAnim()
		{
			// Off then on makes the bonus animation play again from the start.
			mainGameUI.BonusGameAnim.gameObject.SetActive(false);
			mainGameUI.BonusGameAnim.gameObject.SetActive(true);
		}

		private IEnumerator roundEnd()
		{
			// The win is compared with the total bet: 20 times or more shows the mega win, 8 times
			// or more the big win, each counting up over 5 s; for example 6000 on a bet of 500 is
			// 12 times and shows the big win.
			float winBase =  ((long)mainGameWinPoint / G50ServerModel.inst._machineBonus.TotalBet);
			if (winBase >= 20) {
				//mega
				mainGameUI.MegaWinAnim.SetActive (true);
				var textObj = mainGameUI.MegaWinAnim.transform.FindChild("Text").gameObject;
				G50TweenTxt.valueTo (textObj, 0, (long)mainGameWinPoint, 5f);
				yield return new WaitForSeconds (6f);
				mainGameUI.MegaWinAnim.SetActive (false);
			} else if (winBase >= 8) {
				mainGameUI.BigWinAnim.SetActive (true);
				var textObj = mainGameUI.BigWinAnim.transform.FindChild("Text").gameObject;
				G50TweenTxt.valueTo (textObj, 0, (long)mainGameWinPoint, 5f);
				yield return new WaitForSeconds (6f);
				mainGameUI.BigWinAnim.SetActive (false);
			} else {
				yield return new WaitForSeconds (1.5f);
			}
			if (winMoneyCount > 0)
			{
				View.inst.setRoundMoney();
			}
			yield return new WaitForSeconds(0.5f);
			// With auto mode on or auto spins left, isGamePlayine stays true into the next spin.
			if (G50ServerModel.inst._Auto.isAuto || G50ServerModel.inst._Auto.AutoSpinTimes > 0)
			{
				StartCoroutine(autoSpin());
			} else {
				isGamePlayine = false; //遊戲進行中
			}

			G50ServerModel.inst._States.RunbarSendTime = 0;
			P_GameCtrl.instance.playerUI.setSpinStopActive (false);
			setBonusHistory ();
		}

		private double getLineRotation(GameObject LastNode, GameObject StartNode)
		{		
			// Angle in degrees from StartNode to LastNode in local space; a node 1 right and 1 up
			// of the start gives 45.
			double rotation = Math.Atan2(LastNode.transform.localPosition.y - StartNode.transform.localPosition.y, LastNode.transform.localPosition.x - StartNode.transform.localPosition.x) * 180 / Math.PI;
			return rotation;
		}

		public void removeBear(int pos)
		{
			// Takes a board position; the null left behind is what the refill loop and
			// clearAllBonusBear check.
			if (isInBonusGame) {
				BonusBearItemList [pos].removeBear();
				BonusBearItemList [pos] = null;
			}
			else
			{
				BearItemList[pos].removeBear();
				BearItemList[pos] = null;
			}
		}

		private void showBearMask(bool isShow)
		{
			mainGameUI.BearMask.SetActive (isShow);
		}

		private Dictionary<int, int> getBearItemDict(string symbolStr)
		{				
			Dictionary<int, int> symbolDict = new Dictionary<int, int>();
			// Input is pos,type pairs joined by '/', so "8,2/14,2/20,2" gives {8:2, 14:2, 20:2}; a
			// repeated position keeps its last type, and a pair that is not two integers makes
			// int.Parse throw.
			string[] symbol = symbolStr.Split('/');

			foreach (var item in symbol)
			{
				var pos = int.Parse(item.Split(',')[0]);
				var type = int.Parse(item.Split(',')[1]);
				symbolDict[pos] = type;
			}
			return symbolDict;
		}

		public void showJackPotStyle(bool isBonus)
		{
			if (isBonus) {
				mainGameUI.BonusGameJackPot.SetActive (true);
				mainGameUI.NormalJackPot.SetActive (false);
			} else {
				mainGameUI.BonusGameJackPot.SetActive (false);
				mainGameUI.NormalJackPot.SetActive (true);
			}
		}

		public void setBonusGameInfo(Dictionary<int, string> NewSymbol, Dictionary<int, Dictionary<string, object>> WinSymbol, System.Double WinPoint = 0, System.Double NowPoint = 0, int Mode = 0)
		{
			BonusNewSymbolDict = NewSymbol; //盤面轉熊資訊
			BonusWinSymbolDict = WinSymbol; //連線資訊
			bonusWinPoint = WinPoint;

			// startBonusGame stops when bonusRound + 1 reaches this, so with 3 win entries boards
			// 0 to 2 show lines and board 3 is shown last before endBonusGame.
			maxBonusRound = BonusWinSymbolDict.Count + 1;
		}

		private IEnumerator enterBonusGame()
		{
			Transform JackPotBearList = mainGameUI.BonusGameJackPot.transform.GetChild (0);
			// Empties the five jackpot bear slots and hides their highlight for a fresh bonus
			// game.
			for (var i = 0; i < 5; i++) {
				var bearObj = JackPotBearList.GetChild (i).gameObject;
				bearObj.GetComponent<Image> ().fillAmount = 0;
				bearObj.transform.GetChild (0).gameObject.SetActive (false);
			}
			Audio.inst.BGMPause (true);
			Audio.inst.EnterBonus ();
			showBonusAnim();

			yield return new WaitForSeconds(3.5f);
			Audio.inst.BonusGame ();
			showJackPotStyle(true);
			jackPotBearIdx = 0;
			bonusRound = 0;
			showBearMask(true);
			// Set before the first bonus board so removeBear works on BonusBearItemList from here
			// on.
			isInBonusGame = true;
			yield return new WaitForSeconds(1f);
			StartCoroutine(startBonusGame());
		}
			
		private G50BearSprite[] BonusBearItemList = new G50BearSprite[36];

		private IEnumerator startBonusGame()
		{			
			var symbolDict = getBearItemDict(BonusNewSymbolDict[bonusRound]);
			Audio.inst.CreateBear ();
			foreach (var item in symbolDict)
			{
				int pos = item.Key;
				int newType = item.Value;
				BonusBearItemList[pos] = new G50BearSprite(newType, pos, true);				
			}

			// The final board has no win entry, so it is only displayed before the bonus ends.
			if ((bonusRound + 1) >= maxBonusRound)
			{
				yield return new WaitForSeconds(2f);
				StartCoroutine("endBonusGame");
			}
			else
			{
				yield return new WaitForSeconds(1f);
				Audio.inst.Line ();
				var lineInfo = BonusWinSymbolDict[bonusRound];
				int point = (int)lineInfo["Point"];
				List<string> lineItemList = (List<string>)lineInfo["Item"];
				foreach (var itemStr in lineItemList)
				{
					var winSymbolDict = getBearItemDict(itemStr);				
					showWinLine(winSymbolDict);					
				}
				bonusLineCount += lineItemList.Count;

				yield return new WaitForSeconds(1f);
				clearAllLine ();
				StartCoroutine(clearBonusWinItem(lineItemList, point));
			}
		}

		private void clearAllBonusBear()
		{
			for (var i = 0; i < BonusBearItemList.Length; i++)
			{
				var bear = BonusBearItemList[i];

				if (bear == null)
				{
					continue;
				}
				bear.removeBear();
				BonusBearItemList [i] = null;
			}
		}

		private IEnumerator clearBonusWinItem(List<string> lineItemList, int winMoney)
		{
			// Only the last bear's type is kept, so each bonus round adds at most one type to the
			// jackpot progress.
			int bearType = 0;

			foreach (var itemStr in lineItemList)
			{
				var symbolDict = getBearItemDict(itemStr);
				foreach (var item in symbolDict)
				{
					int pos = item.Key;
					if (BonusBearItemList[pos] == null) {
						Debug.LogError ("錯誤回合 : " + bonusRound);
					}
					bearType = BonusBearItemList [pos].type;
					BonusBearItemList [pos].lienBoom();

				}
			}

			StartCoroutine (addJackPotBearCount (bearType));

			yield return new WaitForSeconds(1.3f);
			Audio.inst.RemoveBear();

			yield return new WaitForSeconds(0.5f);
			StartCoroutine(showComboAnim (true, winMoney));
			// The jackpot sequence runs only in the server's jackpot round, never round 0, and
			// only once five distinct bear types are collected.
			if (bonusRound == G50ServerModel.inst._machineBonus.JackPotRound && G50ServerModel.inst._machineBonus.JackPotRound > 0 && jackPotBearInfo.Count >= 5)
			{
				jackPotFlag = true;
				mainGameUI.JackPotDraw.SetActive (false);
				yield return new WaitForSeconds(1f);
				StartCoroutine("showJackPotWinAnim");
				while (jackPotFlag) {
					yield return null;
				}
			}
			yield return new WaitForSeconds(0.5f);
			// Each bonus board is cleared whole before the next is placed, unlike the main board,
			// which refills in place.
			clearAllBonusBear();
			bonusRound++;
			yield return new WaitForSeconds(1f);
			// bonusRound has already advanced, so the restarted coroutine shows the following
			// board.
			StopCoroutine("startBonusGame");
			StartCoroutine ("startBonusGame");
		}

		private IEnumerator endBonusGame()
		{
			// Same tiers as roundEnd but on the bonus total; below 8 times the bet the game-over
			// panel shows for 2.5 s instead.
			float winBase =  ((long)bonusWinPoint / G50ServerModel.inst._machineBonus.TotalBet);
			if (winBase >= 20) {
				//mega
				mainGameUI.MegaWinAnim.SetActive (true);
				GameObject textObj = mainGameUI.MegaWinAnim.transform.FindChild("Text").gameObject;
				G50TweenTxt.valueTo (textObj, 0, (long)bonusWinPoint, 5f);
				yield return new WaitForSeconds (6f);
				mainGameUI.MegaWinAnim.SetActive (false);
			} else if (winBase >= 8) {
				mainGameUI.BigWinAnim.SetActive(true);
				GameObject textObj = mainGameUI.BigWinAnim.transform.FindChild("Text").gameObject;
				G50TweenTxt.valueTo (textObj, 0, (long)bonusWinPoint, 5f);
				yield return new WaitForSeconds (6f);
				mainGameUI.BigWinAnim.SetActive (false);
			} else {
				mainGameUI.GameOver.SetActive(true);
				yield return new WaitForSeconds(2.5f);
				mainGameUI.GameOver.SetActive(false);
			}
			showJackPotStyle(false);
			clearAllBonusBear();
			isInBonusGame = false;
			// Clearing bonusFlag releases clearWinItem, which resumes the main round.
			bonusFlag = false;
			showBearMask(false);
			Audio.inst.MainGame ();
			mainGameUI.NormalCombo.gameObject.SetActive (false);
		}

		private IEnumerator showJackPotWinAnim()
		{
			mainGameUI.JackPotWinAnim.SetActive(true);
			GameObject textObj = mainGameUI.JackPotWinAnim.transform.FindChild("Text").gameObject;
			G50TweenTxt.valueTo (textObj, 0, G50ServerModel.inst._machineBonus.MyJP_WinPoint, 5f);
			yield return new WaitForSeconds(6f);
			// The jackpot amount joins the spin's win total only after its 6 s animation.
			addWinMoney(G50ServerModel.inst._machineBonus.MyJP_WinPoint);
			mainGameUI.JackPotWinAnim.SetActive(false);
			jackPotFlag = false;
		}

		private IEnumerator addJackPotBearCount(int bearType)
		{
			// A type already collected keeps its slot and changes nothing on screen; a new type
			// takes slot jackPotBearIdx, shows its sprite at full fill and flashes the slot's
			// child for 0.8 s.
			if (jackPotBearInfo.ContainsKey(bearType)) {
				int idx = (int)jackPotBearInfo [bearType] ["Pos"];
				GameObject bearObj = mainGameUI.BonusGameJackPot.transform.FindChild ("HUD_JPBear").GetChild(idx).gameObject;
			} else {
				Dictionary<string,object> info = new Dictionary<string, object> ();
				info ["Pos"] = jackPotBearIdx;
				info ["Percent"] = 1;
				jackPotBearInfo [bearType] = info;
				GameObject bearObj = mainGameUI.BonusGameJackPot.transform.FindChild ("HUD_JPBear").GetChild(jackPotBearIdx).gameObject;
				Image bearImgComp = bearObj.GetComponent<Image> ();							
				bearImgComp.sprite = mainGameUI.BearImageList [bearType];
				bearImgComp.fillAmount = 1;
				jackPotBearIdx++;
				bearObj.transform.GetChild (0).gameObject.SetActive (true);
				yield return new WaitForSeconds(0.8f);
				bearObj.transform.GetChild (0).gameObject.SetActive (false);
				// The draw indicator appears at four distinct types, one short of the five
				// clearBonusWinItem needs for the jackpot.
				if (jackPotBearInfo.Count >= 4) {
					mainGameUI.JackPotDraw.SetActive (true);
				}
			}
		}

		public void addWinMoney(long money)
		{
			// The tween runs from the old total to the new one over 0.3 s, so it must start before
			// the total is updated.
			G50TweenTxt.valueTo (P_GameCtrl.instance.playerUI.getWinCoinObj(), winMoneyCount, winMoneyCount + money, 0.3f);
			winMoneyCount += money;
		}

		private void showWinFrame(bool isShow)
		{
			if (isShow) {
				mainGameUI.SpecialFrame.gameObject.SetActive (true);
				mainGameUI.NormalFrame.gameObject.SetActive (false);
			} else {
				
				mainGameUI.SpecialFrame.gameObject.SetActive (false);
				mainGameUI.NormalFrame.gameObject.SetActive (true);
			}				 
		}

		public void setBonusHistory()
		{			
			int lastBonus = G50ServerModel.inst._machineBonus.lastBonus;
			int[] historyList = G50ServerModel.inst._machineBonus.historyList;
			mainGameUI.LastBonusText.text = lastBonus.ToString ();
			// One label per history value, so HistoryTextList needs at least as many labels as
			// historyList has entries.
			for (var i = 0; i < historyList.Length; i++) {
				mainGameUI.HistoryTextList [i].text = historyList [i].ToString ();
			}
		}


	}
}
