/*
 * Runs the lucky-spin bonus round on two WheelOfFortune wheels: RunT[0] shows rewards as multiples
 * of the total bet and RunT[1] shows multipliers. Update steps through a state machine. It copies
 * the server stop indices from ReceiveData into both wheels and labels them, counts down 15
 * seconds, then spins; the "Play" event can start the spin early. Each wheel reports back through
 * onCompleteCallBack, which computes the win amounts. waitAndCloseFreeGame then either plays the
 * payout animation and ends the round with Control.inst.FreeGameOver, or arms a second spin that
 * SecBtnEve or the DeTime2 timer starts.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Storage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other code can reach this component.
    /// </summary>
    public static Storage inst;
    /// <summary>
    /// A dispatcher shared by every instance; buttonLuck raises "Play" on it, which jumps state
    /// straight to 2 and skips the rest of the countdown.
    /// </summary>
    public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();
    #region Variable
    //剩餘時間
    public float RemnantTime = 15;
    public Text RemnantTimeObject;
    /// <summary>
    /// Indices used here: 0 and 2 are shown during the first countdown, 1 while the wheels spin,
    /// and 3 while the second-spin timer runs.
    /// </summary>
    public GameObject[] BTNState;
    public GameObject WOF_MainObject;
    //轉盤
    public GameObject[] RunT = new GameObject[2];
    /// <summary>
    /// Shows the running win amount; both count-up tweens write to it.
    /// </summary>
    public Text WOF_Num;

    /// <summary>
    /// 爆炸素材
    /// </summary>
    public GameObject BoomFX;
    /// <summary>
    /// 轉盤流程狀態
    /// </summary>
    int state = 0;
    /// <summary>
    /// 接收伺服器電盤內容
    /// </summary>
    public int[] ReceiveData;
    /// <summary>
    /// 轉盤加倍結果
    /// </summary>
    public ArrayList LuckySpinRewardTable = new ArrayList()
  {
     10, 1, 3, 6, 2 ,3,8,1,3,6,2,3,
  };
    /// <summary>
    /// 轉盤倍率結果
    /// </summary>
    public ArrayList LuckySpinMultiplierTable = new ArrayList()
  {
    new ArrayList() { -1, 2, 3, 1, -1, 2, 3, 1 },
    new ArrayList() { 12, 2, 6, 4, 10, 2, 8, 4 },
  };
    /// <summary>
    /// Supplies DataWOF, the server stop indices, and RecWOFTotalBet.
    /// </summary>
    private MainGameInterface MainGameObject;
    #endregion
    #region Method
    //變化的數
    private long lastNum;
    /// <summary>
    /// Final win amount, used as the target of ComeUpYourMoney.
    /// </summary>
    private long setMoney;
    /// <summary>
    /// Start value of the second count-up, so it continues from where the first one ended.
    /// </summary>
    private long count2lastNum;
    void Awake()
    {
        inst = this;
        MultiplierText = null;
        lastNum = 0;
        // Needs a GameObject named MainGame that carries a MainGameInterface.
        MainGameObject = GameObject.Find("MainGame").GetComponent<MainGameInterface>();
        ReceiveData = MainGameObject.DataWOF;
        Events.On("Play", () =>
        {
            state = 2;
        });
        // Both wheels get the same delegate; the callback compares the reporting object with RunT
        // entries.
        onCompleteSpin onComplete = new onCompleteSpin(onCompleteCallBack);
        for (int i = 0; i < RunT.Length; i++)
        {
            RunT[i].GetComponent<WheelOfFortune>().setCompleteCallback(onComplete);
        }
        WOF_Num.text = "0";
        thisSwing = false;
    }
    #region OnEnable
    /// <summary>
    /// Resets the round on every enable so the state machine restarts at 0 with a fresh 15-second
    /// timer.
    /// </summary>
    void OnEnable()
    {
        lastNum = 0;
        ReceiveData = MainGameObject.DataWOF;
        Events.On("Play", () =>
        {
            state = 2;
        });
        WOF_Num.text = "0";
        thisSwing = false;
        RemnantTime = 15;
        state = 0;
        backCountUpMUS = 0;
        RemnantTimeObject.gameObject.SetActive(true);
        RemnantTimeObject.gameObject.GetComponent<Animator>().Rebind();
        BTNState[3].SetActive(true);
        BTNState[1].SetActive(false);
        RemnantTimeObject.enabled = true;
        RemnantTimeObject.GetComponent<Animator>().enabled = true;
    }
    #endregion
    void Update()
    {
        switch (state)
        {
            // ReceiveData layout: [0] and [1] are the reward and multiplier sectors for the first
            // spin, [2] and [3] for the second. With fewer entries, the wheels keep their earlier
            // stopNum values.
            case 0:
                //抓取伺服器回傳的轉盤結果代碼陳列
                if (ReceiveData.Length >= 2)
                {
                    RunT[0].GetComponent<WheelOfFortune>().stopNum[0] = ReceiveData[0];
                    RunT[1].GetComponent<WheelOfFortune>().stopNum[0] = ReceiveData[1];
                }
                if (ReceiveData.Length >= 4)
                {
                    RunT[0].GetComponent<WheelOfFortune>().stopNum[1] = ReceiveData[2];
                    RunT[1].GetComponent<WheelOfFortune>().stopNum[1] = ReceiveData[3];
                }
                BTNState[0].SetActive(true);
                BTNState[1].SetActive(false);
                BTNState[2].SetActive(true);
                //馬後砲初始化
                InitialMultiplierText(0);
                InitialRewardText(MainGameObject.RecWOFTotalBet);
                // State 0 runs for a single frame.
                state++;
                break;
            case 1:
                // The "0" format rounds, so 14.6 seconds displays as "15".
                RemnantTime -= Time.deltaTime;
                RemnantTimeObject.text = RemnantTime.ToString("0");
                if (RemnantTime <= 0)
                {
                    BTNState[0].SetActive(false);
                    BTNState[1].SetActive(true);
                    RemnantTimeObject.enabled = false;
                    state++;
                }
                break;
            case 2:
                Audio.inst.LuckySpinSpinning();
                // Multiplier row 0 at ReceiveData[1] picks the spin mode. For example, index 4
                // gives -1 ("MORE"), so both wheels spin with mode 1, which leads to a second
                // spin. Any other value spins with mode 0, which ends the round after this spin.
                if (((int)((ArrayList)LuckySpinMultiplierTable[0])[ReceiveData[1]]) == -1)
                {
                    RunT[0].GetComponent<WheelOfFortune>().BeginSpin(1);
                    RunT[1].GetComponent<WheelOfFortune>().BeginSpin(1);
                }
                else
                {
                    RunT[0].GetComponent<WheelOfFortune>().BeginSpin(0);
                    RunT[1].GetComponent<WheelOfFortune>().BeginSpin(0);
                }
                // This value is the second-spin timer; DeTime2 counts it down only after thisSwing
                // becomes true.
                RemnantTime = 15.3f;
                state++;
                break;
            case 3:
                // State 3 waits; DeTime2 does nothing until waitAndCloseFreeGame sets thisSwing.
                DeTime2(thisSwing);
                break;
        }
    }

    /// <summary>
    /// Puts money into flayText[index] and restarts its animator so the "flyCount" animation plays
    /// from the start.
    /// </summary>
    public void flyMonwy(int index, string money)
    {
        flayText[index].GetComponent<Text>().text = money;
        flayText[index].GetComponent<Animator>().Rebind();
        flayText[index].GetComponent<Animator>().SetTrigger("flyCount");
    }

    /// <summary>
    /// 初始化置第一次獎勵（加倍局）字
    /// </summary>
    public void InitialRewardText(long TotalBet)
    {
        int countS = 0;
        RoundTotalBet = TotalBet;
        //做個馬後砲
        for (int i = 0; i < LuckySpinRewardTable.Count; i++)
        {
            long reward = TotalBet * (int)LuckySpinRewardTable[i];
            string xStr = reward.ToString();
            // The scale is reset first so the 1.5x zoom below does not compound on repeated calls.
            RunT[0].GetComponent<WheelOfFortune>().getBounsWheelText[i].rectTransform.localScale = Vector3.one;

            // Example labels: 3000000 becomes "3M" and is scaled 1.5x. 1500000 fails the millions
            // test, so it becomes "1500K". 50000 becomes "50K". Values under 10000, such as 6000,
            // stay as digits.
            if (reward >= 1000000 && reward % 1000000 == 0)
            {
                float zoom = 1.5f;
                countS = xStr.LastIndexOf("000000");
                if (countS >= 0)
                {
                    xStr = xStr.Remove(countS);
                    xStr += "M";
                    RunT[0].GetComponent<WheelOfFortune>().getBounsWheelText[i].rectTransform.localScale = new Vector2(RunT[0].GetComponent<WheelOfFortune>().getBounsWheelText[i].rectTransform.localScale.x * zoom, RunT[0].GetComponent<WheelOfFortune>().getBounsWheelText[i].rectTransform.localScale.y * zoom);
                }
            }
            else if (reward >= 10000 && reward % 1000 == 0)
            {
                countS = xStr.LastIndexOf("000");
                if (countS >= 0)
                {
                    xStr = xStr.Remove(countS);
                    xStr += "K";
                }
            }
            RunT[0].GetComponent<WheelOfFortune>().getBounsWheelText[i].text = xStr;
        }
    }
    /// <summary>
    /// 初始化置第一次倍數（加倍局）字
    /// </summary>
    public void InitialMultiplierText(int times)
    {
        //做個馬後砲
        for (int i = 0; i < ((ArrayList)LuckySpinMultiplierTable[times]).Count; i++)
        {
            // Row `times` supplies the labels: -1 shows "MORE" and anything else "X" plus the
            // number. Row 0 labels the first spin and row 1 the second.
            int reward = (int)((ArrayList)LuckySpinMultiplierTable[times])[i];
            string st;
            if (reward == -1)
            {
                st = "MORE";
            }
            else
            {
                st = "X" + reward;
            }
            RunT[1].GetComponent<WheelOfFortune>().getBounsWheelText[i].text = st;
        }
    }

    /// <summary>
    /// state here is the spin mode the wheel passed through iTween's oncompleteparams, not the
    /// Update state.
    /// </summary>
    private void onCompleteCallBack(GameObject LuckySpinObject, int state)
    {
        //倍率轉盤
        if (RunT[1] == LuckySpinObject)
        {
            if (state == 0)
            {
                // Mode 0 example: reward index 0 (10) and multiplier index 1 (x2) with a bet of
                // 100 give flyMoney 1000 and setMoney 2000.
                HighLightWinText(-1, (int)ReceiveData[(int)state * 2 + 1]);
                setMoney = ((int)LuckySpinRewardTable[ReceiveData[0]]) * ((int)((ArrayList)LuckySpinMultiplierTable[0])[ReceiveData[1]]) * RoundTotalBet;
                flyMoney = ((int)LuckySpinRewardTable[ReceiveData[0]]) * RoundTotalBet;
                getMoneyText = flyMoney;
            }
            else if (state == 1)
            {
                // In mode 1 the multiplier entry is -1, so setMoney becomes the first reward
                // negated (10 × -1 × 100 = -1000). Mode 2 negates it back into lastNum as the
                // starting point of the count-up.
                flyMoney = ((int)LuckySpinRewardTable[ReceiveData[0]]) * RoundTotalBet;
                getMoneyText = flyMoney;
                setMoney = ((int)LuckySpinRewardTable[ReceiveData[0]]) * ((int)((ArrayList)LuckySpinMultiplierTable[0])[ReceiveData[1]]) * RoundTotalBet;
                count2lastNum = setMoney;
            }
            else if (state == 2)
            {
                // Mode 2 example: with first reward 10, second reward 3, row 1 multiplier 12 and a
                // bet of 100, getMoneyText becomes 1300 and setMoney (10+3) × 12 × 100 = 15600.
                lastNum = setMoney * -1;
                flyMoney = (int)LuckySpinRewardTable[ReceiveData[2]] * RoundTotalBet;
                getMoneyText += flyMoney;
                HighLightWinText(-1, ReceiveData[3]);
                setMoney = (((int)LuckySpinRewardTable[ReceiveData[0]]) + ((int)LuckySpinRewardTable[ReceiveData[2]])) * (int)((ArrayList)LuckySpinMultiplierTable[1])[ReceiveData[3]] * RoundTotalBet;
            }
            // The coroutine is stopped by name before it starts, so only one sequence runs at a
            // time.
            nState = state;
            StopCoroutine("waitAndCloseFreeGame");
            StartCoroutine("waitAndCloseFreeGame");
        }
        //獎勵轉盤
        else if (RunT[0] == LuckySpinObject)
        {
            // The reward wheel highlights ReceiveData[0] for modes 0 and 1 and ReceiveData[2] for
            // mode 2.
            if (state == 0)
            {
                HighLightWinText(ReceiveData[0], -1);

            }
            else if (state == 1)
            {
                HighLightWinText(ReceiveData[0], -1);
            }
            else if (state == 2)
            {
                HighLightWinText(ReceiveData[2], -1);
            }
        }
    }

    /// <summary>
    /// A value of -1 skips that wheel. A highlighted text gets a 2x scale punch after 0.5 seconds,
    /// lasting 2 seconds. The multiplier label is kept in MultiplierText for the flying text.
    /// </summary>
    private void HighLightWinText(int nTextReward, int nTextMultiplier = -1)
    {
        float zoom = 2f;
        if (nTextReward >= 0)
        {
            Text t = RunT[0].GetComponent<WheelOfFortune>().getBounsWheelText[nTextReward];
            float x = t.gameObject.transform.localScale.x;
            float y = t.gameObject.transform.localScale.y;
            iTween.PunchScale(t.gameObject, iTween.Hash("x", x * zoom, "y", y * zoom, "LoopType", "none", "delay", 0.5f, "time", 2f));
        }
        if (nTextMultiplier >= 0)
        {
            Text t = RunT[1].GetComponent<WheelOfFortune>().getBounsWheelText[nTextMultiplier];
            float x = t.gameObject.transform.localScale.x;
            float y = t.gameObject.transform.localScale.y;
            iTween.PunchScale(t.gameObject, iTween.Hash("x", x * zoom, "y", y * zoom, "LoopType", "none", "delay", 0.5f, "time", 2f));
            MultiplierText = t.text;
        }
    }

    public void CountUpFirst()
    {
        // Tweens the shown amount from lastNum to getMoneyText over 1 second; iTween calls
        // CountUpiTween with each value.
        Hashtable Hash = iTween.Hash(
             "name", "CountUp",
             "from", (double)lastNum,
             "to", (double)getMoneyText,
             "loopType", "none",
             "easeType", iTween.EaseType.easeInCirc,
             "onupdate", "CountUpiTween",
             "time", 1
           );
        iTween.ValueTo(gameObject, Hash);
        Audio.inst.Gold();
        count2lastNum = getMoneyText;
    }
    void CountUpiTween(double UpNum)
    {
        WOF_Num.text = UpNum.ToString("N0");
        // backCountUpMUS adds up frame time; once it reaches the tween's 1 second, the label snaps
        // to the target if the eased value fell short, and the sound stops. Callers reset it to 0
        // before each count-up.
        if (backCountUpMUS >= 1f)
        {
            if (UpNum < getMoneyText)
            {
                WOF_Num.text = getMoneyText.ToString("N0");
            }
            Audio.inst.StopGold();
            backCountUpMUS = 0;
        }
        backCountUpMUS += Time.deltaTime;
    }
    public void ComeUpYourMoney()
    {
        // Second count-up, from count2lastNum to setMoney over 2 seconds, finished the same way by
        // ComeUpiTween.
        Hashtable Hash = iTween.Hash(
             "name", "CountUp",
             "from", (double)count2lastNum,
             "to", (double)setMoney,
             "loopType", "none",
             "easeType", iTween.EaseType.easeInCirc,
             "onupdate", "ComeUpiTween",
             "time", 2
           );
        iTween.ValueTo(gameObject, Hash);
        Audio.inst.Gold();
    }
    void ComeUpiTween(double UpNum)
    {
        WOF_Num.text = UpNum.ToString("N0");
        if (backCountUpMUS >= 2)
        {
            if (UpNum < setMoney)
            {
                WOF_Num.text = setMoney.ToString("N0");
            }
            Audio.inst.StopGold();
            backCountUpMUS = 0;
        }
        backCountUpMUS += Time.deltaTime;
    }

    #region NEW
    private long flyMoney;
    private long RoundTotalBet;
    public GameObject moneyBoomFX;
    /// <summary>
    /// Becomes true once the second spin is armed; DeTime2 counts down only while it is set.
    /// </summary>
    private bool thisSwing;
    float backCountUpMUS;

    IEnumerator waitAndCloseFreeGame()
    {
        float NumCountUp = 1;
        float waitFCountUP = 0.5f;
        // Modes 0 and 2 play the payout: fly text, count-up, explosion, multiplier fly text, shake
        // and final count-up, then exit after about 7 seconds. Mode 1 plays the explosion and arms
        // the second spin.
        if (nState == 0 || nState == 2)
        {
            float waitMNBoom = 1;
            float waitCountUP = 4;
            flyMonwy(0, flyMoney.ToString());
            yield return new WaitForSeconds(waitFCountUP);
            backCountUpMUS = 0;
            CountUpFirst();
            yield return new WaitForSeconds(NumCountUp);
            moneyBoomFX.SetActive(true);
            Audio.inst.LuckySpinExplosion2();
            // MultiplierText was set by HighLightWinText; an "X1" result gets no flying multiplier
            // text.
            if (MultiplierText != "X1")
            {
                flyMonwy(1, MultiplierText);
            }
            yield return new WaitForSeconds(waitMNBoom);
            CamaShake();
            backCountUpMUS = 0;
            ComeUpYourMoney();
            yield return new WaitForSeconds(waitCountUP);
            WOF_MainObject.GetComponent<Animator>().SetTrigger("Exit");
            yield return new WaitForSeconds(0.5f);
            Control.inst.FreeGameOver();
        }
        else
        {
            float waitflyMoney = 1;
            BoomFX.SetActive(true);
            yield return new WaitForSeconds(1);
            CamaShake();
            // Relabels the multiplier wheel with row 1 before the second spin.
            InitialMultiplierText(1);
            flyMonwy(0, getMoneyText.ToString());
            yield return new WaitForSeconds(waitFCountUP);
            backCountUpMUS = 0;
            CountUpFirst();
            yield return new WaitForSeconds(waitflyMoney);
            float waitReplaceText = 1.5f;
            yield return new WaitForSeconds(waitReplaceText);
            BoomFX.SetActive(false);
            RemnantTimeObject.gameObject.SetActive(true);
            RemnantTimeObject.gameObject.GetComponent<Animator>().Rebind();
            BTNState[3].SetActive(true);
            BTNState[1].SetActive(false);
            RemnantTimeObject.enabled = true;
            RemnantTimeObject.GetComponent<Animator>().enabled = true;
            // Resumes the 15.3-second timer set when the first spin started.
            thisSwing = true;
          
        }
    }
    /// <summary>
    /// Starts the second spin by hand, exactly as the DeTime2 timeout does. state++ moves from 3 to
    /// 4, which Update has no case for, so nothing more runs per frame until OnEnable resets state.
    /// </summary>
    public void SecBtnEve()
    {
        RemnantTimeObject.enabled = false;
        thisSwing = false;
        Audio.inst.LuckySpinSpinning();
        RunT[0].GetComponent<WheelOfFortune>().BeginSpin(2);
        RunT[1].GetComponent<WheelOfFortune>().BeginSpin(2);
        RemnantTime = 2000000;
        state++;
    }
    private void DeTime2(bool staty)
    {
        if (staty == true)
        {
            {
                if (RemnantTime > 0)
                {
                    RemnantTime -= Time.deltaTime;
                    RemnantTimeObject.text = RemnantTime.ToString("0");
                }
                else if (RemnantTime <= 0)
                {
                    BTNState[3].SetActive(false);
                    BTNState[1].SetActive(true);
                    Audio.inst.LuckySpinSpinning();
                    RunT[0].GetComponent<WheelOfFortune>().BeginSpin(2);
                    RunT[1].GetComponent<WheelOfFortune>().BeginSpin(2);
                    RemnantTime = 2000000;
                    RemnantTimeObject.enabled = false;
                    state++;

                }
            }
        }
    }

    /// <summary>
    /// Index 0 shows the money amount and index 1 the multiplier.
    /// </summary>
    public GameObject[] flayText;
    public GameObject shakeMainCam;

    long getMoneyText;
    string MultiplierText;
    int nState;
    public RectTransform gamebody_back;
    public RectTransform gameUI;
    public void CamaShake()
    {
        // Shakes shakeMainCam by 20 units on x and y for 2 seconds.
        iTween.ShakePosition(shakeMainCam, iTween.Hash("name", "shakeMainCam", "x", 20, "y", 20, "LoopType", "none", "time", 2f));
    }
    public void BTNAudio()
    {
        Audio.inst.BTN_Spin();
    }
    #endregion
    #endregion
}
