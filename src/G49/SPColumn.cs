/*
 * Drives one reel column of a five-column slot display: a spin request stores the result rows in
 * symbolResult, restarts the column's Animator and lets it call changeSlot repeatedly, each call
 * recycling one slot image to the top and shifting the others down. The column runs until runCount
 * reaches endCount, then lays the final row in, stops and, in spinEnd, checks for wild and scatter
 * symbols and reports them to SPMainGame, SPWildEffect and View. symbolResult is indexed by
 * wildCount, so each wild re-spin reads the next result row. Column 5, finishing last, decides
 * whether to show winning lines, start the next auto spin or close wild effects.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class SPColumn : MonoBehaviour
    {
        /// <summary>
        /// Slot images and their RectTransforms in slotComps share indices; slot i rests at y =
        /// -175 + 115 * i.
        /// </summary>
        public Image[] Slot;
        /// <summary>
        /// Number of full five-slot cycles the column runs before it may stop; setColumnCount
        /// raises it and stopNow ends the run at it.
        /// </summary>
        public int endCount;
        public RectTransform[] slotComps;
        public Image[] bigImages;

        public int column;
        public int maxSpeed;
        public int startSpeed;
        public int speed;
        /// <summary>
        /// Index of the result row in use; 0 for the base spin, raised by one on each wildSpin.
        /// </summary>
        public int wildCount;
        /// <summary>
        /// Position in the current five-slot cycle, 0 to 4; it picks which slot changeSlot
        /// recycles.
        /// </summary>
        public int spinCount;
        public int runCount;
        int spriteIdx;
        public bool isEnd;
        bool isStopNow;

        List<List<int>> symbolResult = new List<List<int>>();
        List<Dictionary<string, int>> lineCountPointResult = new List<Dictionary<string, int>>();

        /// <summary>
        /// Last slot index passed to changeSlotSymbol; changeSlot uses a local of the same name
        /// instead.
        /// </summary>
        int changeNum = -1;
        void Start()
        {
            isStopNow = false;
        }

        /// <summary>
        /// Resets the Animator flags for a fresh run and sets its playback speed to maxSpeed;
        /// wildSpin skips this, so a wild re-spin keeps the current speed.
        /// </summary>
        void initSpin()
        {
            transform.GetComponent<Animator>().SetBool("reset", true);
            transform.GetComponent<Animator>().SetBool("isEnd", false);
            isStopNow = false;
            WinPoint = 0;

            transform.GetComponent<Animator>().speed = maxSpeed;
        }

        long WinPoint;
        /// <summary>
        /// If row 0 holds symbol 8, that row is rebuilt as four entries with 8 at one random
        /// position and values 0 to 6 elsewhere, e.g. exceptionNum 2 gives [r, r, 8, r]; the list
        /// passed in is changed as well, since row 0 is replaced in it.
        /// </summary>
        public void betResult(List<List<int>> barNo)
        {
            List<int> newBarNo = new List<int>();
            if (barNo[0].Contains(8))
            {
                int exceptionNum = Random.Range(0, 4);

                for (int i = 0; i < 4; i++)
                {
                    int ranVal = Random.Range(0, 7);

                    if (i == exceptionNum)
                    {
                        newBarNo.Add(8);
                    }
                    else
                    {
                        newBarNo.Add(ranVal);
                    }
                }
                barNo[0] = newBarNo;
            }



            symbolResult = barNo;
            wildCount = 0;

            spin();
        }

        /// <summary>
        /// Free-game spin: stores the rows unchanged and opens wild column effect 0 before
        /// spinning.
        /// </summary>
        public void freeBet(List<List<int>> barNo)
        {
            symbolResult = barNo;
            wildCount = 0;
            SPWildEffect.instance.openWildColumnEffect(wildCount);
            spin();
        }

        /// <summary>
        /// Moves on to the next result row and opens its wild column effect, then restarts the
        /// Animator two seconds later through Invoke by method name, so startColumnAnim must keep
        /// that name.
        /// </summary>
        public void wildSpin()
        {
            transform.GetComponent<Animator>().SetBool("reset", true);
            transform.GetComponent<Animator>().SetBool("isEnd", false);

            wildCount++;

            SPWildEffect.instance.openWildColumnEffect(wildCount);
            Invoke("startColumnAnim", 2);
        }

        public void startColumnAnim()
        {
            transform.GetComponent<Animator>().enabled = true;
        }

        public void spin()
        {
            initSpin();
            startColumnAnim();
        }

        /// <summary>
        /// Snaps every slot back to its rest position, e.g. slot 0 to -175 and slot 4 to 285,
        /// before the Animator is told the column has ended.
        /// </summary>
        public void stop()
        {
            for (int i = 0; i < Slot.Length; i++)
            {
                int slotPlusPosY = -175 + (115 * i);
                RectTransform comp = slotComps[i];

                comp.anchoredPosition = new Vector2(comp.anchoredPosition.x, slotPlusPosY);
            }
            transform.GetComponent<Animator>().SetBool("reset", false);
            transform.GetComponent<Animator>().SetBool("isEnd", true);
        }


        void onTweenEnd()
        {
            transform.GetComponent<Animator>().enabled = true;
        }

        public void changeSlotSymbol(int slotIdx)
        {
            changeNum = slotIdx;
            Debug.Log("idx : " + slotIdx);
            int ranVal = Random.Range(0, Game_Item.inst.showImage.Length);
            Slot[slotIdx].sprite = Game_Item.inst.showImage[ranVal];
        }

        public void setOrigenalPos()
        {

        }

        /// <summary>
        /// Picks a filler symbol while the column is spinning: half the time a random index, half
        /// the time a symbol drawn from row 0 of the result. Columns 2 and 4 turn 8 into 0, so only
        /// columns 1, 3 and 5 can show 8 this way; columns 1 and 5 draw from 0 to 7, the others
        /// from the whole showImage range. Finally, on a roll of 50 or more out of 100, the choice
        /// is replaced by a value from 4 to 7.
        /// </summary>
        public int getRandomSymbol(int column)
        {
            int idx = 0;
            int ranVal = Random.Range(0, 2);
            switch (column)
            {
                case 1:
                    if (ranVal == 0)
                    {
                        idx = Random.Range(0, 8);
                    }
                    else
                    {
                        idx = symbolResult[0][Random.Range(0, symbolResult[0].Count)];
                    }

                    break;
                case 2:
                    if (ranVal == 0)
                    {
                        idx = Random.Range(0, Game_Item.inst.showImage.Length);
                    }
                    else
                    {
                        idx = symbolResult[0][Random.Range(0, symbolResult[0].Count)];
                    }

                    if (idx == 8)
                    {
                        idx = 0;
                    }

                    break;
                case 3:
                    if (ranVal == 0)
                    {
                        idx = Random.Range(0, Game_Item.inst.showImage.Length);
                    }
                    else
                    {
                        idx = symbolResult[0][Random.Range(0, symbolResult[0].Count)];
                    }
                    break;
                case 4:
                    if (ranVal == 0)
                    {
                        idx = Random.Range(0, Game_Item.inst.showImage.Length);
                    }
                    else
                    {
                        idx = symbolResult[0][Random.Range(0, symbolResult[0].Count)];
                    }
                    if (idx == 8)
                    {
                        idx = 0;
                    }
                    break;
                case 5:
                    if (ranVal == 0)
                    {
                        idx = Random.Range(0, 8);
                    }
                    else
                    {
                        idx = symbolResult[0][Random.Range(0, symbolResult[0].Count)];
                    }
                    break;
                default:
                    break;
            }

            ranVal = Random.Range(0, 100);
            if (ranVal >= 50)
            {
                idx = Random.Range(4, 8);
            }
            return idx;
        }

        /// <summary>
        /// Runs when the column has stopped: it parks the slots and the column at rest and disables
        /// the Animator, then handles wilds, scatter clean-up and listen effects, and on column 5
        /// settles the whole spin.
        /// </summary>
        public void spinEnd()
        {
            Audio.inst.StopColumnSound();

            transform.GetComponent<Animator>().SetBool("reset", false);
            transform.GetComponent<Animator>().SetBool("isEnd", false);
            for (int i = 0; i < Slot.Length; i++)
            {
                int slotPlusPosY = -175 + (115 * i);
                RectTransform comp = slotComps[i];

                comp.anchoredPosition = new Vector2(comp.anchoredPosition.x, slotPlusPosY);
            }

            // Column y is reset to 0 so the next spin starts from the same place.
            GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x, 0);
            transform.GetComponent<Animator>().enabled = false;

            // A wild in this column's current row clears both scatter lists; the first time the
            // wild effect for this row is opened, column 3 also passes 10 to
            // changeColumnSpeedAndCount for columns 4 and 5.
            if (chkColumnWild())
            {
                SPMainGame.instance.jackpotScatterIdx.Clear();
                SPMainGame.instance.fretureScatterIdx.Clear();

                if (!SPWildEffect.instance.isOpenWildColumnEffect(wildCount))
                {
                    if (column == 3)
                    {
                        SPMainGame.instance.changeColumnSpeedAndCount(4, 10);
                        SPMainGame.instance.changeColumnSpeedAndCount(5, 10);
                    }
                    SPWildEffect.instance.openWildColumnEffect(wildCount);
                }


            }

            //  deltetScatter
            if (column == 3 && wildCount == 0)
            {
                if (!symbolResult[wildCount].Contains(10))
                {
                    if (SPMainGame.instance.fretureScatterIdx.Count > 0)
                    {
                        SPMainGame.instance.destroyScatterSymbol(10);
                    }
                }
            }
            else if (column == 4 && wildCount == 0)
            {
                if (!symbolResult[wildCount].Contains(9))
                {
                    if (SPMainGame.instance.jackpotScatterIdx.Count > 0)
                    {
                        SPMainGame.instance.destroyScatterSymbol(9);
                    }
                }
            }
            else if (column == 5 && wildCount == 0)
            {
                if (!symbolResult[wildCount].Contains(9))
                {
                    SPMainGame.instance.destroyScatterSymbol(9);
                }

                if (!symbolResult[wildCount].Contains(10))
                {
                    SPMainGame.instance.destroyScatterSymbol(10);
                }
            }


            // Listen effects are shown only outside free spins and while no wild column effect is
            // open.
            if (!SPMainGame.instance.isFreeSpin && !SPWildEffect.instance.isHasWildEffect())
            {
                chkListenSymbol();
            }

            // Two or more scatters of either kind when column 4 stops passes 10 to
            // changeColumnSpeedAndCount for column 5 and turns on the listen box effect.
            if (SPMainGame.instance.fretureScatterIdx.Count >= 2 || SPMainGame.instance.jackpotScatterIdx.Count >= 2)
            {
                if (column == 4)
                {
                    SPMainGame.instance.changeColumnSpeedAndCount(5, 10);
                    View.inst.isOpenListenBoxEffect(true);
                }
            }

            // Column 5 is the last to stop, so it clears the listen box, marks the slot round over
            // and picks what comes next.
            if (column == 5)
            {
                if (SPMainGame.instance.totalWildCount == 0)
                {
                    SPServerModel.inst._States.RunbarSendTime = 0;
                }

                View.inst.isOpenListenBoxEffect(false);
                SPMainGame.instance.isSlotOver = true;

                if (SPMainGame.instance.isFreeSpin)
                {
                    SPMainGame.instance.showLineAllOnce();
                }
                else if (SPServerModel.inst._Auto.isAutoAndPlay)
                {
                    if (SPServerModel.inst._machineBonus.WinPoint > 0 || SPMainGame.instance.isFretureGame || SPMainGame.instance.isJackPot || SPMainGame.instance.totalWildCount > 0)
                    {
                        SPMainGame.instance.showLineAllOnce();
                    }
                    else if (SPWildEffect.instance.isHasWildEffect())
                    {
                        SPWildEffect.instance.closeColumnWildEffect();
                        StartCoroutine(SPMainGame.instance.autoSpin(1.5f));
                    }
                    else if (SPServerModel.inst._machineBonus.WinPoint <= 0)
                    {
                        StartCoroutine(SPMainGame.instance.autoSpin(1.5f));
                    }
                }
                else
                {
                    if (SPServerModel.inst._machineBonus.WinPoint > 0 || SPMainGame.instance.isFretureGame || SPMainGame.instance.isJackPot || SPMainGame.instance.totalWildCount > 0)
                    {
                        StartCoroutine(SPMainGame.instance.showLineAll());
                    }
                    else if (SPWildEffect.instance.isHasWildEffect())
                    {
                        SPWildEffect.instance.closeColumnWildEffect();
                    }
                }
            }
        }

        /// <summary>
        /// Advances the reel by one step: slot spinCount is moved to y 285 and given a new symbol,
        /// and every other slot drops 115. While the run is still going, or past the end of the
        /// result row, the symbol is random; in the final cycle slots 0 to 3 take result entries 3,
        /// 2, 1 and 0 through Mathf.Abs(spinCount - 3), so the row reads top to bottom.
        /// </summary>
        public void changeSlot()
        {
            int slotNum = Slot.Length - 1 - spinCount;
            int changeNum = spinCount;
            if (!isEnd || spinCount >= symbolResult[wildCount].Count)
            {
                spriteIdx = getRandomSymbol(column);
            }
            else
            {
                spriteIdx = symbolResult[wildCount][Mathf.Abs(spinCount - 3)];
                
            }
            for (int i = 0; i < Slot.Length; i++)
            {
                RectTransform comp = slotComps[i];

                int plusPosY = 115;
                if (i == changeNum)
                {
                    comp.anchoredPosition = new Vector2(comp.anchoredPosition.x, 285);
                    // Slot 4 always gets a random symbol from 0 to 3, since it sits outside the
                    // four visible result rows.
                    if (i == 4)
                    {
                        Slot[changeNum].sprite = Game_Item.inst.showImage[Random.Range(0,4)];
                      
                    }
                    else if (spriteIdx > 3)
                    {
                        bigImages[changeNum].enabled = true;
                        Slot[changeNum].sprite = Game_Item.inst.showImage[0];
                        bigImages[changeNum].sprite = Game_Item.inst.showImage[spriteIdx];
                    }
                    else
                    {
                        Slot[changeNum].sprite = Game_Item.inst.showImage[spriteIdx];
                        bigImages[changeNum].enabled = false;
                    }
                }
                else
                {
                    comp.anchoredPosition = new Vector2(comp.anchoredPosition.x, comp.anchoredPosition.y - plusPosY);
                }
            }

            spinCount++;

            // After five steps a cycle is done: an ended column stops, otherwise the run count is
            // checked so the cycle after endCount is the final one. With endCount 3, cycles run at
            // runCount 0 to 3, isEnd is set at runCount 3, and the next cycle lays in the result
            // and stops.
            if (spinCount > 4)
            {

                if (isEnd)
                {
                    stop();
                    return; //spin이 끝난 상태
                }

                if (runCount >= endCount)
                {
                    isEnd = true;
                }
                runCount++;

                spinCount = 0;
            }
        }

        /// <summary>
        /// Returns whether the current row holds symbol 8; in column 3 outside free spins, with
        /// nowWildCount 0, it also shows the wild bomb at the first row holding 8 and plays its
        /// sound.
        /// </summary>
        bool chkColumnWild()
        {
            bool isHasWild = false;

            List<int> columnData = symbolResult[wildCount];
            isHasWild = columnData.Contains(8);

            if (column == 3 && !SPMainGame.instance.isFreeSpin)
            {
                if (SPMainGame.instance.nowWildCount == 0)
                {
                    for (int i = 0; i < columnData.Count; i++) // checkBig
                    {
                        if (columnData[i] == 8)
                        {
                            View.inst.showWildBomb(true, i);
                            Audio.inst.BigGiftSound();
                            break;
                        }
                    }
                }
            }
            return isHasWild;
        }

        public void setColumnSpeed(int newSpeed)
        {
            speed = newSpeed;
            transform.GetComponent<Animator>().speed = speed;
        }

        /// <summary>
        /// Adds extra cycles to this run; endCount is not reset anywhere in this class.
        /// </summary>
        public void setColumnCount(int addCount)
        {
            endCount += addCount;
        }

        /// <summary>
        /// Sets runCount to endCount so the next completed cycle sets isEnd and the one after it
        /// stops the column.
        /// </summary>
        public void stopNow(long _winPoint)
        {
            WinPoint = _winPoint;
            isStopNow = true;
            runCount = endCount;
        }

        /// <summary>
        /// Replaces every slot sprite with a random symbol from 0 to 3.
        /// </summary>
        public void randomChangeWildSymbol()
        {
            foreach (Image img in Slot)
            {
                img.sprite = Game_Item.inst.showImage[Random.Range(0, 4)];
            }
        }

        /// <summary>
        /// Chooses which scatter symbols to highlight: column 1 always checks 10, and column 3
        /// always checks 9 but checks 10 only after a feature scatter is already shown. Column 4
        /// checks 9 after one jackpot scatter, and column 5 checks each kind only after two of it
        /// are shown.
        /// </summary>
        void chkListenSymbol()
        {
            if (column == 1)
            {
                showListenSymbol(10);
            }
            else if (column == 3)
            {
                if (SPMainGame.instance.fretureScatterIdx.Count >= 1)
                {
                    showListenSymbol(10);
                }

                showListenSymbol(9);
            }
            else if (column == 4)
            {
                if (SPMainGame.instance.jackpotScatterIdx.Count >= 1)
                {
                    showListenSymbol(9);
                }
            }
            else if (column == 5)
            {
                if (SPMainGame.instance.jackpotScatterIdx.Count >= 2)
                {
                    showListenSymbol(9);
                }

                if (SPMainGame.instance.fretureScatterIdx.Count >= 2)
                {
                    showListenSymbol(10);
                }
            }
        }

        /// <summary>
        /// Row 0 is scanned regardless of wildCount; each match maps to grid index column + 5 * row
        /// - 1, e.g. column 3, row 2 gives 12.
        /// </summary>
        void showListenSymbol(int id)
        {
            for (int i = 0; i < symbolResult[0].Count; i++)
            {
                int symbol = symbolResult[0][i]; // 0  고정

                if (symbol == id)
                {
                    SPMainGame.instance.showScatterSymbol(column + 5 * i - 1, symbol);
                }
            }
        }

        /// <summary>
        /// Dims every slot and big image with a blue-violet tint when closed, and restores full
        /// white when open.
        /// </summary>
        public void changeAllBarColor(bool isOpen)
        {
            foreach (Image i in Slot)
            {
                if (!isOpen)
                    i.color = new Color32(106, 101, 241, 247);
                else
                    i.color = new Color32(255, 255, 255, 255);
            }
            foreach (Image i in bigImages)
            {
                if (!isOpen)
                    i.color = new Color32(106, 101, 241, 247);
                else
                    i.color = new Color32(255, 255, 255, 255);
            }
        }
    }
}
