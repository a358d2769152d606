/*
 * Shows the bonus win panel. It counts up from 0 to a server win point, then ends the bonus.
 * open() serves GameType 1 and adds the win to the player's total. freeSpinResult serves the end
 * of the type 2 free spins and starts endBonus.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class SPCalculate8X : MonoBehaviour
    {
        public Text winText;
        public GameObject winObj;

        public void open()
        {
            winText.text = "0";
            this.transform.gameObject.SetActive(true);
            
            // Invoke uses the method's string name, so runTxt, runFreeSpinTxt and close must keep
            // their names.
            Invoke("runTxt", 1);
        }

        void runTxt()
        {
            Audio.inst.PointCountDown();
            SPTweenTxt.valueTo(winObj, 0, SPServerModel.inst._machineBonus.MyFreeGame1_WinPoint, 3, true);
            // 累計區域玩家遊戲成績
            SPMainGame.instance.addWinMoney(SPServerModel.inst._machineBonus.MyFreeGame1_WinPoint, 3);
            // Waits 4 s so the count has time to finish before openFreeDoor closes the feature.
            Invoke("close", 4);
        }

        /// <summary>
        /// 自由轉法結果
        /// </summary>
        public void freeSpinResult()
        {
            winText.text = "0";
            this.transform.gameObject.SetActive(true);
            
            Invoke("runFreeSpinTxt", 0.5f);
        }
        void runFreeSpinTxt()
        {
            Audio.inst.PointCountDown();
            SPTweenTxt.valueTo(winObj, 0, SPServerModel.inst._machineBonus.MyFreeGame2_WinPoint, 3, true);
            StartCoroutine(SPMainGame.instance.bonusGame.endBonus());
        }

        public void close()
        {
            SPMainGame.instance.bonusGame.openFreeDoor();
        }

    }
}
