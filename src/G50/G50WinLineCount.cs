/*
 * Shows a win amount that pops in at full size, then flies down while shrinking. When the flight
 * ends, the amount is added through G50MainGame.addWinMoney. stopNowAnim hides the object and sets
 * a flag, so the final callback only resets the win display instead of crediting the amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class G50WinLineCount : MonoBehaviour
    {

        public Text moneyText;

        private long nowWinMoney = 0;
        private bool isStop = false;

        public void startAnim(long winMoney)
        {
            isStop = false;
            gameObject.transform.position = new Vector3(0f, 0f, 0f);
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

            gameObject.transform.gameObject.SetActive(true);
            // Held until animEnd so the amount credited matches the amount shown.
            nowWinMoney = winMoney;
            gameObject.transform.GetComponent<Text>().text = winMoney.ToString("#,###");
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.transform.localPosition = new Vector3(1f, 1f, 0f);
            // iTween calls scaleEnd by name when this half-second scale finishes, which chains the
            // two phases.
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1, "y", 1,
                "easeType", iTween.EaseType.easeOutQuart, "time", .5f, "islocal", true, "oncomplete", "scaleEnd"));
        }

        public void stopNowAnim()
        {
            isStop = true;
            gameObject.transform.gameObject.SetActive(false);
        }

        public void scaleEnd()
        {

            // Only the move carries an oncomplete, so animEnd fires once even though the scale
            // tween runs alongside it.
            iTween.MoveTo(gameObject, iTween.Hash("x", 0, "y", -330,
                "easeType", iTween.EaseType.easeInOutBack, "time", .8f, "islocal", true, "oncomplete", "animEnd"));

            iTween.ScaleTo(gameObject, iTween.Hash("x", 0.3, "y", 0.3,
                "easeType", iTween.EaseType.easeInOutBack, "time", .8f, "islocal", true));
        }

        public void animEnd()
        {
            if (isStop)
            {
                View.inst.setMainGameWinMoney();
                return;
            }

            G50MainGame.instance.addWinMoney(nowWinMoney);
            // Cleared after crediting so a repeated animEnd adds nothing further.
            nowWinMoney = 0;
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.transform.gameObject.SetActive(false);
        }
    }
}
