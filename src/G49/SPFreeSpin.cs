/*
 * Plays the five free spins of bonus type 2. It slices each spin's reels and line data from flat
 * server arrays and passes them to SPMainGame.freeSpin. When the count reaches the limit, the next
 * spin request shows the total through SPCalculate8X instead.
 */
using UnityEngine;
using System.Collections;

namespace G49
{
    public class SPFreeSpin : MonoBehaviour
    {
        /// <summary>
        /// Five spins, so the server arrays must hold 5 × 60 bar values and 5 × 120 line values.
        /// </summary>
        const int totalCount = 5;
        int spinCount = 0;

        /// <summary>
        /// 初始化一開始
        /// </summary>
        void initFreeSpin()
        {
            spinCount = 0;
            updateSpinText();
            SPWildEffect.instance.openWildColumnEffect(0);
        }

        /// <summary>
        /// 更新次數
        /// </summary>
        void updateSpinText()
        {
            // The text shows spins left: 5 after init, then 4 after the first spin, because spin()
            // increments before it updates the text.
            string time = (totalCount - spinCount).ToString();
            SPMainGame.instance.mainGameUI.freeSpinBtn.transform.FindChild("text1").GetComponent<UnityEngine.UI.Text>().text = time;
            SPMainGame.instance.mainGameUI.freeSpinBtn.transform.FindChild("text2").GetComponent<UnityEngine.UI.Text>().text = time;
        }

        /// <summary>
        /// 開始免費轉法 
        /// </summary>
        /// <returns></returns>
        public IEnumerator startFreeSpin()
        {
			Audio.inst.FreeSpin();
            // 初始化
            initFreeSpin();

            yield return new WaitForSeconds (1);

            // 做個轉法
            spin();
        }

        /// <summary>
        /// 繼續轉法
        /// </summary>
        public void continueFreeSpin()
        {
            spin();
        }

        public void spin()
        {
            // When spinCount equals 5, this call shows the result instead of another spin.
            if(spinCount >= totalCount)
            {
                StartCoroutine(showResult());
                
                return;
            }

            int[] barNo    = SPServerModel.inst._machineBonus.MyFreeGame2_BarNo;
            int[] lineCount = SPServerModel.inst._machineBonus.MyFreeGame2_LineCount;
            int[] lineWin = SPServerModel.inst._machineBonus.MyFreeGame2_LineWin;

            

            int[] barNo2 = new int[60];
            int[] lineCount2 = new int[120];
            int[] lineWin2 = new int[120];

           // Spin n reads from a fixed offset. For example, spin 2 copies bar entries 120 to 179
           // and line entries 240 to 359.
           int barIdx = spinCount * 60;
           int lineCountidx = spinCount * 120;
           System.Array.Copy(barNo,  barIdx  , barNo2  , 0, 60);
           System.Array.Copy(lineCount, lineCountidx, lineCount2, 0, 120);
           System.Array.Copy(lineWin  , lineCountidx, lineWin2  , 0, 120);
           spinCount++;

            updateSpinText();
            
            StartCoroutine(SPMainGame.instance.freeSpin(barNo2, lineCount2, lineWin2));
        }

        IEnumerator showResult()
        {
            yield return new WaitForSeconds (1);
            SPMainGame.instance.bonusGame.calculate8X.freeSpinResult();
        }
    }
}
