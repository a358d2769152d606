/*
 * Turns a server spin result into reel animation, win displays and follow-up screens for a
 * five-column slot. getBet, startSpin and freeSpin take a flat symbol array in 20-entry blocks,
 * each five columns by four rows. From it they derive the wild respin count, the jackpot and bonus
 * flags, the listen flag and the win tier, then give each column its symbols and give lineCtrl its
 * line data. checkWild then either starts the next wild respin or ends the spin with the VIP win
 * movie, free spin continuation or auto spin. winType, isJackPot, isFretureGame and
 * isPlayeingMvoie are shared flags that later steps read and clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

namespace G49
{

    public class SPMainGame : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if another SPMainGame runs Awake later, it replaces this one.
        /// </summary>
        public static SPMainGame instance;

        public SPGameDefine define;                         // 遊戲的一些遊戲參數
        public SPColumn[] m_ColumnAnim;                  // 五行
        public SPLineCtrl lineCtrl;                         // 得獎中獎線控制器
        /// <summary>
        /// totalWildCount is the number of wild respins still to run, and nowWildCount is the
        /// number already started.
        /// </summary>
        public int totalWildCount;                          // 總共的Wild數量
        public int nowWildCount;                            // 現在的Wild數量
        /// <summary>
        /// Keeps the whole symbol array from the latest getBet, startSpin or freeSpin; getNowBarNo
        /// reads 20-entry blocks from it.
        /// </summary>
        private int[] symbolNo;                              // 原本GetBET取得的內容  125

        /// <summary>
        /// Positions 0–19 of the first block that hold symbol 10, filled by
        /// chkIsJacrkPotAndFreturnGame; jackpotSlotPos does the same for symbol 9.
        /// </summary>
        public List<int> fretureSlotPos = new List<int>();
        public List<int> jackpotSlotPos = new List<int>();

        /// <summary>
        /// Running total shown by addWinMoney; only getBet sets it back to zero, so free spins keep
        /// adding to it.
        /// </summary>
        private long nowAllWinMoney;                        // 現在獲得的總贏分
        /// <summary>
        /// Sum of the line wins from getNowWinPoint, not the server's total; getBet logs a warning
        /// when the two differ.
        /// </summary>
        public long WinPoint;                               // 這一次滾動總共可以贏幾分
        public SPBonusGame bonusGame;                       // 賓果
        public SPMainGameUI mainGameUI;              // 拿取UI介面
        public bool isFretureGame;                          // 是否為Bonus Game
        public bool isJackPot;                              // 是否為JackPot遊戲
        public int fretureGameType;                         // Bonus Game類型   1-直 2-橫 3-斜
        /// <summary>
        /// 0 means no special win. chkIsJacrkPotAndFreturnGame sets 3 and chkIsBigWinAndMegaWin
        /// sets 0–2. It goes back to 0 once a win board or movie is shown.
        /// </summary>
        public int winType;                                 // 種類  1-BigWin 2-MegaWin 3-JackPot

        public bool _isSlotOver;

        public bool isHasWild;                              // 是否有Wild
        private bool isInWild;                              // 是否正在Wild狀態中
        private bool isStopNow;                             // 是否停止
        public bool isListen;                               // 聽牌
        public bool isFreeSpin;                             // 是否為FreeSpin

        /// <summary>
        /// Slot indices recorded by showScatterSymbol for symbols 9 and 10 and used by
        /// destroyScatterSymbol; resetSpin clears both lists.
        /// </summary>
        public List<int> jackpotScatterIdx;
        public List<int> fretureScatterIdx;

        /// <summary>
        /// True while the VIP win movie is up; autoSpin does nothing while it is set, and
        /// closeSpecialUI clears it.
        /// </summary>
        public bool isPlayeingMvoie;

        /// <summary>
        /// Registers the instance and zeroes auto spin state and bonus win counters before any
        /// spin; isSlotOver starts as true.
        /// </summary>
        void Awake()
        {
            instance = this;
            isPlayeingMvoie = false;

            SPServerModel.inst._Auto.AutoSpinTimes = 0;
            SPServerModel.inst._Auto.isAuto = false;
            SPServerModel.inst._Auto.isAutoAndPlay = false;
            SPServerModel.inst._machineBonus.LastWinPoint = 0;
            SPServerModel.inst._machineBonus.WinPoint = 0;
            SPServerModel.inst._States.RunbarSendTime = 0;
            SPServerModel.inst._machineBonus.LastPoint = 0;

            // 取得UI腳本
            mainGameUI = this.transform.GetComponent<SPMainGameUI>();

            // 預設為Slot遊戲不是回合制
            isSlotOver = true;

        }

        public bool isSlotOver
        {
            get
            {
                return _isSlotOver ; 
            }
            set
            {
                _isSlotOver = value;
            }
        }
 

        // Use this for initialization
        void Start()
        {
            // 初始化
            foreach (SPColumn ac in m_ColumnAnim)
            {
                ac.stop();                              // 停止所有轉動
            }

            // 設定上次總贏分的部分量尺縮放為0
            View.inst.setMainGameWinMoney(0, 0, 0.3f);
        }

        /// <summary>
        /// 重置拉霸，將重置BonusGame模式、BonusGame次數、Wild數量、行轉速、行停轉秒數
        /// 轉輪停止秒數
        /// </summary>
        public void resetSpin() {

            // 先把Wild的數量和Bonus的數量歸0 

            // 把Scatter Idx紀錄的數量歸0
            nowWildCount = 0;
            jackpotScatterIdx.Clear();
            fretureScatterIdx.Clear();

            //  再把Wild效果刪除 
            isInWild = false;
            isSlotOver = false;
            SPWildEffect.instance.closeColumnWildEffect();
            // 將五行的秒數、轉速、圖片移動位置、資料歸零
            for (int i = 0; i < m_ColumnAnim.Length; i++)
            {
                // Each column goes back to the start speed and takes its own stop count from
                // define.ColumnSpintCount, which needs an entry per column; resetBtn and checkWild
                // repeat this same reset.
                SPColumn ac = m_ColumnAnim[i];
                ac.spinCount = 0;
                ac.speed = define.StartColumnSpeed;
                ac.maxSpeed = define.MaxColumnSpeed;
                ac.runCount = 0;
                ac.isEnd = false;
                ac.endCount = define.ColumnSpintCount[i];
            }
            // 將中獎線的資料歸0
            lineCtrl.resetLineInfo();

            // 設定上次總贏分的部分量尺縮放為0
            if(!isFreeSpin)
            {
                // During free spins the win display is left as it is.
                View.inst.setMainGameWinMoney(0, 0, 0.3f);

            }
        }

        // ***************  ----拉霸的開始------------ ****************

        /// <summary>
        /// 獲取BET資料
        /// </summary>
        /// <param name="_BarNo"></param>
        /// <param name="_LineSymbols"></param>
        /// <param name="_LineCount"></param>
        /// <param name="_LineWin"></param>
        /// <param name="_WinPoint"></param>
        /// <param name="_NowPoint"></param>
        /// <param name="_Mode"></param>
        /// <returns></returns>
        public IEnumerator getBet(int[] _BarNo, int[] _LineSymbols, int[] _LineCount, int[] _LineWin, double _WinPoint, double _NowPoint, int _Mode)
        {
            // A full reset comes first, so column state, scatter lists and line info from the last
            // spin are gone before the new result is applied.
            resetSpin();                                                                // 重設結果
            isListen = false;                                                           // 不聽牌
            // 設定基本變數
            isFretureGame = false;                                                      // 設定為非Bonus Game
            isJackPot = false;                                                          // 設定非為JackPot Game
            winType = 0;
            // Example: a LineWin of {0, 50, 0, 25} gives WinPoint 75, which is compared with
            // _WinPoint below.
            WinPoint = getNowWinPoint(_LineWin);                                        // 算出目前總贏分

            nowAllWinMoney = 0;                                                         // 現在獲得的總贏分

            // 加上角色上次的總贏分
            if (SPServerModel.inst._machineBonus.LastWinPoint > 0)
            {
                // A win from the previous round is first written to the player's win counter.
                // After 0.7 s it is moved into the balance, shown as NowPoint minus TotalBet, and
                // there is a further 1 s pause before the reels start.
                GameObject winObj = P_GameCtrl.instance.playerUI.getWinCoinObj();
                winObj.GetComponent<Text>().text  = SPServerModel.inst._machineBonus.LastWinPoint.ToString("#,###");
                yield return new WaitForSeconds(0.7f);

                View.inst.MainGameWinMoneyToNowMoney(
                    SPServerModel.inst._machineBonus.LastWinPoint,
                    SPServerModel.inst._machineBonus.NowPoint - SPServerModel.inst._machineBonus.TotalBet,
                    0.8f
                );

                yield return new WaitForSeconds(1.0f);

            }

            View.inst.setBetNowMoney((long)_WinPoint);
            View.inst.clickSpinBtnState();
            // 將獲得的圖紙資訊轉存
            symbolNo = _BarNo;
            
            // 圖紙idx依照位置分為上、中、下三個List
            List<List<int>> newBarNo = new List<List<int>>();

            // 加上目前的贏分
            SPServerModel.inst._machineBonus.WinPoint += (long)_WinPoint; 
            
            // 取得總共Wild數量
            setTotalWildCount(_BarNo);

            // 檢查是否為JackPot或Bonus
            chkIsJacrkPotAndFreturnGame(_BarNo);

            // 檢查BigWin、MegaWin
            chkIsBigWinAndMegaWin((long)_WinPoint);

            // 檢查是否和加總的錢一樣
            if (_WinPoint != WinPoint)
            {
                // A mismatch is only logged; the spin continues and WinPoint keeps the summed
                // value.
                UnityEngine.Debug.LogWarning("獲得的錢和加總的錢不一樣 遊戲狀態 : " + winType);
                UnityEngine.Debug.LogWarning("獲得的錢和加總的錢不一樣 真正的錢 : " + _WinPoint);
                UnityEngine.Debug.LogWarning("獲得的錢和加總的錢不一樣 加總的錢 : " + WinPoint);
            }

            Audio.inst.ReelStart();

            // 設定五行下注結果
            for (int i = 0; i < 5; i++)
            {
                // 取得五行
                SPColumn colum = m_ColumnAnim[i];
                // Waiting before each betResult spaces the columns 0.1 s apart, so all five have
                // results after about 0.5 s; m_ColumnAnim needs at least five entries.
                yield return new WaitForSeconds(0.1f);
                // 下注
                colum.betResult(getBarNo(_BarNo, i));
            }

            // 設定賠率
            setLineCountAndWin(_LineCount, _LineWin);

        }

        // ***************  ----拉霸的開始 結束 ------------ ****************

        /// <summary>
        /// 拉霸開始
        /// </summary>
        /// <param name="BarNo"></param>
        /// <param name="LineSymbols"></param>
        /// <param name="LineCount"></param>
        /// <param name="LineWin"></param>
        /// <param name="WinPoint"></param>
        /// <param name="NowPoint"></param>
        /// <param name="Mode"></param>
        /// <returns></returns>
        IEnumerator startSpin(int[] BarNo, int[] LineSymbols, int[] LineCount, int[] LineWin, double WinPoint, double NowPoint, int Mode)
        {
            // Unlike getBet, this path does not call resetSpin. It sets machineBonus.WinPoint to
            // the server value instead of adding to it. It runs the jackpot check after the BigWin
            // check, so a jackpot still ends with winType 3.
            yield return new WaitForSeconds(1f);
            // 將獲得的圖紙資訊轉存
            symbolNo = BarNo;

            // 圖紙idx依照位置分為上、中、下三個List
            List<List<int>> newBarNo = new List<List<int>>();

            // 加上目前的贏分
            SPServerModel.inst._machineBonus.WinPoint = (long)WinPoint;

            // 取得總共Wild數量
            setTotalWildCount(BarNo);

            // 檢查BigWin、MegaWin
            chkIsBigWinAndMegaWin((long)WinPoint);

            // 檢查是否為JackPot或Bonus
            chkIsJacrkPotAndFreturnGame(BarNo);

            View.inst.clickSpinBtnState();

            // 設定五行下注結果
            for (int i = 0; i < 5; i++)
            {
                // 取得五行
                SPColumn colum = m_ColumnAnim[i];
                yield return new WaitForSeconds(0.1f);
                // 下注
                colum.betResult(getBarNo(BarNo, i));
            }

            // 設定賠率
            setLineCountAndWin(LineCount, LineWin);
        }

        /// <summary>
        /// FreeSpin的開始
        /// </summary>
        /// <param name="_BarNo"></param>
        /// <param name="_LineCount"></param>
        /// <param name="_LineWin"></param>
        /// <returns></returns>
        public IEnumerator freeSpin(int[] _BarNo, int[] _LineCount, int[] _LineWin)
        {
            // Free spin path: it does not move the prior win, update machineBonus.WinPoint or run
            // the BigWin check, so winType only becomes 3 on a jackpot.
            resetSpin();                                                                // 重設結果
            isListen = false;                                                           // 不聽牌

            winType = 0;
            WinPoint = getNowWinPoint(_LineWin);                                        // 算出目前總贏分
            // 將獲得的圖紙資訊轉存
            symbolNo = _BarNo;

            // 圖紙idx依照位置分為上、中、下三個List
            List<List<int>> newBarNo = new List<List<int>>();

            // 取得總共Wild數量
            setTotalWildCount(_BarNo);

            // 檢查是否為JackPot或Bonus
            chkIsJacrkPotAndFreturnGame(_BarNo);

            // 設定五行下注結果
            for (int i = 0; i < 5; i++)
            {
                // 取得五行
                SPColumn colum = m_ColumnAnim[i];
                // 下注
                colum.betResult(getBarNo(_BarNo, i));
                // Here each column gets its result before the 0.1 s wait, so the first column
                // starts at once.
                yield return new WaitForSeconds(0.1f);
            }

            // 設定賠率
            setLineCountAndWin(_LineCount, _LineWin);
        }

        /// <summary>
        /// 設定總共Wild數量
        /// </summary>
        /// <param name="BarNo"></param>
        private void setTotalWildCount(int[] BarNo)
        {
            // 有無Wild
            int wildCount = 0;
            // Counts entries of 255 or more across the whole array and maps the count to respins:
            // none gives 2, 40 or more gives 0, anything in between gives 1. For example, 10 such
            // entries give totalWildCount 1 and isHasWild true.
            isHasWild = false;          // 是否有Wild符號
            totalWildCount = 0;         // 總共Wild的數量

            foreach (int symbolNo in BarNo)
            {
                if (symbolNo >= 255)
                {
                    wildCount++;
                }
            }

            if (wildCount == 0)
            {
                totalWildCount = 2;
                isHasWild = true;

            }
            else if (wildCount >= 40)
            {
                totalWildCount = 0;
            }
            else
            {
                totalWildCount = 1;
                isHasWild = true;
            }
        }
        
        /// <summary>
        /// 檢查是否為JackPot or Bonus
        /// 若為JackPot或Bonus依照結果做顯示
        /// </summary>
        /// <param name="_BarNo"></param>
        public void chkIsJacrkPotAndFreturnGame(int[] _BarNo)
        {
            // Only the first 20 entries, the initial layout, are scanned, and a shorter array
            // throws. This method only ever sets isJackPot and isFretureGame to true; getBet
            // clears them beforehand.
            fretureGameType = 0;            // 進入BonusGame的方式和類型
            fretureSlotPos.Clear();
            jackpotSlotPos.Clear();

            // 計算出有幾個Scatter出現
            int jackpotCount = 0;
            int fretureCount = 0;
            for (int i = 0; i < 20; i++)
            {
                int idx = _BarNo[i];
                // 檢查是否為JackPot
                if (idx == 9)
                {
                    jackpotCount++;
                    jackpotSlotPos.Add(i);
                }

                // 檢查是否為Bonus Game
                if (idx == 10)
                {
                    fretureCount++;
                    fretureSlotPos.Add(i);
                }
            }

            // 若為JackPot 直接進入JackPot
            if (jackpotCount >= 3)
            {
                // Three or more 9s make a jackpot with winType 3; chkIsBigWinAndMegaWin then
                // returns early, which is why getBet runs this check first.
                winType = 3;
                isJackPot = true;
            }

            // 若進入BonusGame 直接進入Bonus Game
            if (fretureCount >= 3)
            {
                isFretureGame = true;
            }

            // 出現聽牌
            if (jackpotCount >= 3 || fretureCount >= 3)
            {
                // Listen is on when either feature triggers. When there are exactly two jackpot
                // symbols, the two-bonus case is not checked.
                isListen = true;

            }
            else if (jackpotCount == 2)
            {
                // 出現聽牌A
                int remineder = jackpotSlotPos[1] % 5;
                // With two hits, the column of the second hit (position % 5) decides. Positions 2
                // and 8 give column 3, so listen is on; positions 2 and 9 give column 4, so it is
                // off. Two bonus symbols follow the same rule below.
                if (remineder == 4)
                {
                   isListen = false;
                }
                else
                {
                    isListen = true;
                }
            }
            else if (fretureCount == 2)
            {
                int remineder = fretureSlotPos[1] % 5;
                if (remineder == 4)
                {
                    isListen = false;
                }
                else
                {
                    isListen = true;
                }
            }
        }

        /// <summary>
        /// 檢查是否為打賞行情
        /// </summary>
        public void chkIsBigWinAndMegaWin(long _winPoint)
        {
            // 若為JessPot 表示為 Super MegaWin
            if (isJackPot == true)
            {
                return;
            }

            // Integer division of the win by the total bet gives the multiple. 1000 / 50 = 20
            // gives MegaWin (2), 400 / 50 = 8 gives BigWin (1), and 399 / 50 = 7 gives none. A
            // TotalBet of 0 throws DivideByZeroException.
            long totalMoney = _winPoint / SPServerModel.inst._machineBonus.TotalBet;

            // 判斷是否為BigWin或MegaWin
            if (totalMoney >= 20)
            {
                winType = 2;
            }
            else if (totalMoney >= 8)
            {
                winType = 1;
            }
            else
            {
                winType = 0;
            }
        }

        /// <summary>
        /// 設定中獎線的賠率和種類
        /// </summary>
        /// <param name="LineCount"></param>
        /// <param name="LineWin"></param>
        public void setLineCountAndWin(int[] LineCount, int[] LineWin)
        {
            int twoLine = 40;

            List<List<int>> cou = new List<List<int>>();
            List<List<int>> symbol = new List<List<int>>();

            for (int i = 0; i < 3; i++)
            {
                List<int> one = new List<int>();
                List<int> two = new List<int>();
                for (int j = (i * twoLine); j < ((i * twoLine) + twoLine); j++)
                {
                    int s = LineCount[j];
                    int c = LineWin[j];
                    one.Add(s);
                    two.Add(c);
                }

                cou.Add(one);
                symbol.Add(two);
            }
            lineCtrl.LinesCountInfo = cou;
            lineCtrl.LineWinInfo = symbol;
        }

        /// <summary>
        /// 拿取圖紙ID
        /// </summary>
        /// <param name="BarNo"></param>
        /// <param name="columnIdx"></param>
        /// <returns></returns>
        private List<List<int>> getBarNo(int[] BarNo, int columnIdx)
        {
            // 依照位置劃分
            int IdOneLine = 20;
            // Within each 20-entry block, index j belongs to column j % 5. Column 2 takes 2, 7, 12
            // and 17 from block 0 and 22, 27, 32 and 37 from block 1. The result is three lists of
            // four symbols, and BarNo needs at least 60 entries.
            int columLength = 5;
            List<List<int>> newBarNo = new List<List<int>>();

            // 算出
            for (int i = 0; i < 3; i++)
            {
                List<int> symbolNoList = new List<int>();
                for (int j = (i * IdOneLine); j < ((i * IdOneLine) + IdOneLine); j++)
                {
                    if (columnIdx == j % columLength)
                    {
                        symbolNoList.Add(BarNo[j]);
                    }
                }

                newBarNo.Add(symbolNoList);
            }

            return newBarNo;
        }

        /// <summary>
        /// 在每一次Wild變動後都會新增五行的Wild次數
        /// </summary>
        public void addColumnWildCount()
        {
            for (int i = 0; i < 5; i++)
            {
                SPColumn colum = m_ColumnAnim[i];
                colum.wildCount++;
            }
        }

        /// <summary>
        /// 由特定的Wild停止行，將該行速度和圈數固定後，其他行將繼續下去
        /// </summary>
        /// <param name="columnIdx"></param>
        /// <param name="speed"></param>
        public void changeColumnSpeedAndCount(int columnIdx, int speed)
        {
            // 設定停止的行
            m_ColumnAnim[(columnIdx - 1)].setColumnSpeed(speed);
            // columnIdx is one-based, so 1 selects m_ColumnAnim[0]. Clearing isEnd lets that
            // column run on with the speed and the wild column count just set.
            m_ColumnAnim[(columnIdx - 1)].setColumnCount(define.WildColumnCount);
            m_ColumnAnim[(columnIdx - 1)].isEnd = false;
        }

        /// <summary>
        /// 等待五行全數停止後，顯示該Slot的Row的線
        /// </summary>
        /// <returns></returns>
        public IEnumerator showLineAll()
        {

            // ------- 顯示JackPot的線 和 特別符號 ---------
            if (isJackPot == true)
            {
                // A jackpot or bonus result pauses 1 s, clears all lines and plays its symbol
                // animation for 1 s before the normal winning lines show. The jackpot is chosen
                // when both flags are set.
                yield return new WaitForSeconds(1f);
                lineCtrl.closeLineAll();
                lineCtrl.showJackPotSymbolAnim();
                yield return new WaitForSeconds(1f);
                lineCtrl.destroyBarAnim();
            }
            // ------- 顯示FreBonus的線 和 特別符號 -------
            else if (isFretureGame == true)
            {
                yield return new WaitForSeconds(1f);
                lineCtrl.closeLineAll();
                lineCtrl.showFretureSymbolAnim();
                yield return new WaitForSeconds(1f);
                lineCtrl.destroyBarAnim();
            }

            // -------- 顯示正常得分的線 
            lineCtrl.showLineAll();

            // -------- 若有Wild的地方要顯示Wild的動畫
            if (totalWildCount > 0 || nowWildCount > 0)
            {
                SPWildEffect.instance.openWildWinAnim(nowWildCount);
            }
        }
        
        public void showLineAllOnce() {
            StartCoroutine(lineCtrl.showLineAllOnce());
        }

        /// <summary>
        /// 改變五行底色
        /// </summary>
        /// <param name="isOpen"></param>
        public void changeAllBarColor(bool isOpen)
        {
            foreach (SPColumn ac in m_ColumnAnim)
            {
                ac.changeAllBarColor(isOpen);
            }
        }

        
        /// <summary>
        /// 增加贏分
        /// </summary>
        /// <param name="winMoney"></param>
        public void addWinMoney(long winMoney, float dTime = 0.3f)
        {
            // Adds to the running total and animates from the old value to the new one; a total of
            // 50 plus 30 animates 50 to 80.
            long lastWinMoney = nowAllWinMoney;
            nowAllWinMoney += winMoney;

            // 在主遊戲場景顯示
            View.inst.setMainGameWinMoney(lastWinMoney, nowAllWinMoney, dTime);
        }

        /// <summary>
        /// 取得現在的symbolNo
        /// </summary>
        /// <returns></returns>
        public List<int> getNowBarNo(int wildCount)
        {
            // 依照位置劃分
            int IdOneLine = 20;
            // Returns block wildCount of the stored array, entries 20·wildCount through
            // 20·wildCount+19. Values 0 to 2 match the three blocks getBarNo splits, and a spin
            // must have set symbolNo first.
            List<int> newBarNo = new List<int>();

            // 算出
            for (int j = (IdOneLine * wildCount); j < ((IdOneLine * wildCount) + IdOneLine); j++)
            {
                newBarNo.Add(symbolNo[j]);
            }

            return newBarNo;
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void stopNow()
        {
            // Ignores calls while resetBtn is already running, so repeated presses start only one
            // reset.
            if (isStopNow == true)
            {
                return;
            }
            // Started by name, so the coroutine has to keep the name resetBtn.
            StartCoroutine("resetBtn");
        }

        /// <summary>
        /// 無特殊
        /// </summary>
        public void stopSlot()
        {
            // Stops the reels at once only for a plain result, with no win tier, feature, wild
            // respin or listen; any of those lets the full animation run.
            if (winType == 0 && isFretureGame == false && isJackPot == false && totalWildCount == 0 && isHasWild == false && isListen == false)
            {
                foreach (SPColumn ac in m_ColumnAnim)
                {
                    ac.stopNow(WinPoint);
                }
            }
        }

        IEnumerator resetBtn()
        {
            // Holds isStopNow for about 1.5 s. It waits 0.5 s before moving a positive WinPoint
            // into the balance, then 1 s more before columns, lines and buttons are reset, with
            // the columns reset as in resetSpin.
            isStopNow = true;

            if (WinPoint > 0)
            {
                yield return new WaitForSeconds(0.5f);
                
                View.inst.MainGameWinMoneyToNowMoney(
                    WinPoint,
                    SPServerModel.inst._machineBonus.NowPoint,
                    0.8f
                );
            }
           
            yield return new WaitForSeconds(1f);

            SPWildEffect.instance.closeColumnWildEffect();
            for (int i = 0; i < m_ColumnAnim.Length; i++)
            {
                SPColumn ac = m_ColumnAnim[i];
                ac.spinCount = 0;
                ac.speed = define.StartColumnSpeed;
                ac.maxSpeed = define.MaxColumnSpeed;
                ac.runCount = 0;
                ac.isEnd = false;
                ac.endCount = define.ColumnSpintCount[i];
            }
            lineCtrl.resetLineInfo();

            View.inst.resetBtnState();
            isStopNow = false;
        }

        public void opneWildAnimImage()
        {
        }

        /// <summary>
        /// 確認是否由WILD触发，与其他效果一同执行(yield其他效果后执行)  
        /// </summary>
        /// <returns></returns>
        public bool checkWild()
        {
            // Returns true when a wild respin was started or the spin was wrapped up, and false
            // when neither branch applies.
            bool isWild = false;
            // 檢查是否有Wild
            if (totalWildCount > 0)
            {
                // 設定是否為Wild模式
                isInWild = true;

                // 減少Wild次數
                totalWildCount -= 1;
                // Each call spends one respin. With totalWildCount 2, the first two calls respin;
                // the third falls to the wrap-up branch because nowWildCount is then 2 and
                // totalWildCount is 0.
                nowWildCount += 1;
                isWild = true;

                // 亮線
                lineCtrl.showWildLine();

                // 重設五行
                for (int i = 0; i < 5; i++)
                {
                    SPColumn colum = m_ColumnAnim[i];
                    // Every column gets wildSpin and the same reset as resetSpin, so it spins
                    // again from the start speed.
                    colum.wildSpin();
                    colum.spinCount = 0;
                    colum.speed = define.StartColumnSpeed;
                    colum.maxSpeed = define.MaxColumnSpeed;
                    colum.runCount = 0;
                    colum.isEnd = false;
                    colum.endCount = define.ColumnSpintCount[i];
                }

            } else if( nowWildCount > 0 && totalWildCount == 0 ||  SPWildEffect.instance.isHasWildEffect() || isFreeSpin ) {

                // 關閉Wild效果
                SPWildEffect.instance.closeColumnWildEffect();

                // 檢查是否為FreeSpin
                if (isFreeSpin == true)
                {
                    // The wrap-up branch runs when respins are used up, when a column wild effect
                    // is still open, or during free spins, because && binds before ||. In free
                    // spins it only clears lines and passes control back to the free spin
                    // sequence.
                    lineCtrl.resetLineInfo();
                    isWild = true;
                    isInWild = false;

                    bonusGame.freeSpin.continueFreeSpin();
                    return isWild;
                }

                // 顯示大獎、超級大獎
                showVipSpecialWin();

                lineCtrl.resetLineInfo();

                isWild = true;
                isInWild = false;
                // 是否自動Spin
                if (SPServerModel.inst._Auto.isAutoAndPlay && winType == 0)
                {
                    // showVipSpecialWin sets winType back to 0 when it shows a movie, so this auto
                    // spin starts anyway. It does nothing while isPlayeingMvoie is true, and
                    // closeSpecialUI then starts the next one.
                    StartCoroutine( autoSpin(1.5f));

                }

            }
            return isWild;
        }

        /// <summary>
        /// 機率讓不同的輪帶上的Wild符號改變成其他效果
        /// </summary>
        public void randomChangeWildSymbol(int idx)
        {
            // Indices 0, 1 and 2 map to columns 2, 3 and 1; any other idx changes nothing.
            if (idx == 0)
            {
                m_ColumnAnim[2].randomChangeWildSymbol();
            }
            else if (idx == 1)
            {
                m_ColumnAnim[3].randomChangeWildSymbol();
            }
            else if (idx == 2)
            {
                m_ColumnAnim[1].randomChangeWildSymbol();
            }
        }

        /// <summary>
        /// 顯示Win Board的UI
        /// </summary>
        public void shwoSpecialWinType()
        {
            // Every WinImage child is hidden first, so only the matching JACKPOT, MEGAWIN or
            // BIGWIN image shows. The amount counts up from 0 over 3 s, using MyJP_WinPoint for a
            // jackpot and WinPoint otherwise.
            GameObject winBoardObj = mainGameUI.bigWinAndMegaWinEffect;
            GameObject winImageObj = winBoardObj.transform.FindChild("WinImage").gameObject;
            Text winMoneyTxt = winBoardObj.transform.FindChild("MoneyTxt").GetComponent<Text>();
            winMoneyTxt.text = "0";

            for (int i = 0; i < winImageObj.transform.childCount; i++)
            {
                winImageObj.transform.GetChild(i).gameObject.SetActive(false);
            }

            if (winType == 3)
            {
                Audio.inst.BigWinBGM();
                Audio.inst.PointCountDown();
                winImageObj.transform.FindChild("JACKPOT").gameObject.SetActive(true);
                SPTweenTxt.valueTo(winMoneyTxt.gameObject, 0, SPServerModel.inst._machineBonus.MyJP_WinPoint, 3f, true);
            }
            else if (winType == 2)
            {
                Audio.inst.BigWinBGM();
                Audio.inst.PointCountDown();
                winImageObj.transform.FindChild("MEGAWIN").gameObject.SetActive(true);
                SPTweenTxt.valueTo(winMoneyTxt.gameObject, 0, WinPoint, 3f, true);
            }
            else if (winType == 1)
            {
                Audio.inst.BigWinBGM();
                Audio.inst.PointCountDown();
                winImageObj.transform.FindChild("BIGWIN").gameObject.SetActive(true);
                SPTweenTxt.valueTo(winMoneyTxt.gameObject, 0, WinPoint, 3f, true);
            }

            if (winType != 0)
            {
                winBoardObj.SetActive(true);

                // winType goes back to 0 once the board is shown, and closeSpecialUI runs 5 s
                // later; with winType 0 nothing is shown and no close is scheduled.
                winType = 0;
                Invoke("closeSpecialUI", 5f);
            }
        }

        /// <summary>
        /// 顯示VIP大獎的UI
        /// </summary>
        public void showVipSpecialWin()
        {
            // winType 0 shows nothing; 1, 2 and 3 pick VIP_SpecialWin[0], [1] and [2].
            if (winType == 0)
            {
                return;
            }
            isPlayeingMvoie = true;
            // 取得UI物件
            GameObject specialUI = mainGameUI.VIP_SpecialWin[winType - 1];
   
            // 取得動畫
            GameMovie movieTx = specialUI.transform.FindChild("movie").GetComponent<GameMovie>();
            // Random.Range with ints excludes the upper bound, so one of clips 0 to 6 is picked.
            movieTx.PcMoviePlay(UnityEngine.Random.Range(0, 7));

            // 取得獲得的金幣數值
            Text winMoneyTxt = specialUI.transform.FindChild("WinMoney/moneyTxt").GetComponent<Text>();
            winMoneyTxt.text = "0";

            // The music volume ceiling is raised for the win and set back to 0.65 in
            // closeSpecialUI.
            Audio.inst.BGM.BGMax = 1.0f;
            Audio.inst.BigWinBGM();
            Audio.inst.BigWinPointAddSound();

            // 金額上升動畫
            if (winType == 3)
            {
                 SPTweenTxt.valueTo(winMoneyTxt.gameObject, 0, SPServerModel.inst._machineBonus.MyJP_WinPoint, 8f, true);
            }
            else
            {
                // Non-jackpot wins count up to machineBonus.WinPoint rather than this class's
                // WinPoint field.
                SPTweenTxt.valueTo(winMoneyTxt.gameObject, 0, SPServerModel.inst._machineBonus.WinPoint, 8f, true);
            }

            if (winType != 0)
            {
                specialUI.SetActive(true);
                winType = 0;

                if (isFretureGame == false)
                {
                    // During a bonus game no timed close is scheduled, so the movie and
                    // isPlayeingMvoie stay until closeSpecialUI is called.
                    Invoke("closeSpecialUI", 10f);
                }

            }
        }

        /// <summary>
        /// 取得現在的贏分
        /// </summary>
        /// <param name="lineWin"></param>
        /// <returns></returns>
        public long getNowWinPoint(int[] lineWin)
        {
            // Sums every line win into a long, so the total cannot overflow int; an empty array
            // gives 0.
            long _returnWinPoint = 0;

            foreach (int linewin in lineWin)
            {
                _returnWinPoint += linewin;
            }

            return _returnWinPoint;
        }


        /// <summary>
        /// 全退出JackPot、FreeSpin、Wild效果
        /// </summary>
        public void closeSpecialUI()
        {
            foreach (GameObject all in mainGameUI.VIP_SpecialWin)
            {
                all.SetActive(false);
            }

            isPlayeingMvoie = false;
           
            if (isJackPot == true)
            {
                // A jackpot animates the win display from WinPoint to WinPoint plus the jackpot
                // amount over 1 s, then clears isJackPot.
                View.inst.setMainGameWinMoney(WinPoint, WinPoint + SPServerModel.inst._machineBonus.MyJP_WinPoint, 1f);
                isJackPot = false;
            }
            
            Audio.inst.BGM.BGMax = 0.65f;
            Audio.inst.MainGame();

            if(  SPServerModel.inst._Auto.isAutoAndPlay)
            {
                StartCoroutine(autoSpin(1.5f));
            }
            else
            {
                // Without auto play, the normal lines show again unless a bonus game or wild
                // respins are under way.
                if( isFretureGame || nowWildCount > 0 )
                {
                    return;
                }
                lineCtrl.showLineAll();
            }
        }

        /// <summary>
        /// 自動Spin
        /// </summary>
        /// <param name="dTime"></param>
        /// <returns></returns>
        public IEnumerator autoSpin( float dTime = 1.5f)
        {
            // There is no delay when machineBonus.WinPoint is 0 or less; otherwise the coroutine
            // waits dTime.
            if(SPServerModel.inst._machineBonus.WinPoint <= 0)
            {
                dTime = 0f;
            }

            yield return new WaitForSeconds( dTime);
            // While a movie plays nothing happens, and closeSpecialUI starts autoSpin again later.
            // Otherwise another spin runs if auto is on or spins remain; if not, auto play ends
            // and the buttons reset.
            if (!isPlayeingMvoie)
            {
                if (SPServerModel.inst._Auto.isAuto || SPServerModel.inst._Auto.AutoSpinTimes > 0)
                {
                    Control.inst.RunBar();
                }
                else
                {
                    SPServerModel.inst._Auto.isAutoAndPlay = false;
                    View.inst.resetBtnState();
                }
            }
        }


        /// <summary>
        /// 顯示Scatter符號
        /// </summary>
        /// <param name="slotIdx"></param>
        public void showScatterSymbol(int slotIdx, int symbolId)
        {
            // Symbols 9 and 10 play a sound and are recorded for later removal. Any symbolId still
            // gets a Scatter prefab centred in the slot at unit scale.
            if (symbolId == 9)
            {
                Audio.inst.ScatterJPSound();
                jackpotScatterIdx.Add(slotIdx);
            }
            else if (symbolId == 10)
            {
                Audio.inst.ScatterJPSound();
                fretureScatterIdx.Add(slotIdx);
            }

            GameObject barObj = lineCtrl.m_slots[slotIdx];
            GameObject symbolObj = (Instantiate(Game_Item.inst.Scatter) as GameObject).gameObject;

            symbolObj.transform.SetParent(barObj.transform);
            symbolObj.transform.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 0, 0);
            symbolObj.transform.localScale = new Vector3(1, 1, 1);
        }

        /// <summary>
        /// 移除不需要的Scatter符號
        /// </summary>
        /// <param name="symbolId"></param>
        public void destroyScatterSymbol(int symbolId)
        {
            // Destroys every child of each recorded slot, not only the Scatter object. Destroy
            // takes effect after the frame, so childCount stays fixed and the forward loop reaches
            // every child. The index lists are not cleared here; resetSpin clears them.
            if (symbolId == 10)
            {
                foreach (int idx in fretureScatterIdx)
                {
                    GameObject barObj = lineCtrl.m_slots[(int)idx];
                    for (int i = 0; i < barObj.transform.childCount; i++)
                    {
                        GameObject childObj = barObj.transform.GetChild(i).gameObject;
                        Destroy(childObj);
                    }

                }
            }

            if (symbolId == 9)
            {
                    foreach (int idx in jackpotScatterIdx)
                    {
                        GameObject barObj = lineCtrl.m_slots[(int)idx];
                        for (int i = 0; i < barObj.transform.childCount; i++)
                        {
                            GameObject childObj = barObj.transform.GetChild(i).gameObject;
                            Destroy(childObj);
                        }
                    }
       
            }
        }


        /// <summary>
        /// 遊戲結束
        /// </summary>
        public void bonusGameEnd()
        {
            // Clears the bonus flag, shows WildObject again, resumes auto play if isAutoAndPlay is
            // still set, and switches back to the main game music.
            isFretureGame = false;

            mainGameUI.WildObject.SetActive(true);

            // 是否自動Spin
            if (SPServerModel.inst._Auto.isAutoAndPlay)
            {
                StartCoroutine(autoSpin(1.5f));
            }

            Audio.inst.MainGame();
        }

        
    }
}
