/*
 * Serves as the main game's singleton UI controller. Spin button states are forwarded to
 * P_GameCtrl's player UI. Big picture overlays are created under BigPicTarget and tracked in two
 * lists, so SlotRun can scroll them with the reels and they can later be destroyed. Each win and
 * jackpot counter starts an iTween ValueTo whose onupdate callback writes the rising number and
 * sets the exact amount once the count time has passed. The remaining methods toggle and rebind
 * the free spin, jackpot, bonus and wheel panels and store the data those panels read.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


[System.Serializable]
public class BigPicObject
{
    public GameObject[] ItemImage;
}
/// <summary>
/// Pairs a wild overlay with the BigPicTarget child index it was placed under, so a covered wild
/// can be found by reel.
/// </summary>
public class WildPicObject
{
    public GameObject WildPic;
    public int Idx;
}


public class MainGameInterface : MonoBehaviour
{
    public static MainGameInterface inst;

    public GameObject Effs;

    public GameObject MainGameSpinBTN;
    public GameObject MainGameSpinStopBTN;

    public GameObject SpinDisable;
    public Sprite[] MainGameSpinDisableSprite;

    public Sprite[] MainGameSpinSprite;

    public GameObject BigPicTarget;
    public BigPicObject[] BigPic;
    public GameObject WildBrustObject;  // STRIPPER: the big wild that walks across the reels in a Wild Burst
    public GameObject JackpotGame;      // STRIPPER: the jackpot flop game prefab (FlopGamePrefabs)

    

    public GameObject FreeSpinUI;
    public Text FreeSpinTime;

    

    public GameObject BonusWin_Count;
    private long saveBonusWinNum;
    public float ComeUpTime_BonusWin;
    private float backBonusWinMUSTime;

    public GameObject BigWin_Count;
    private long saveBigWinNum;
    public float ComeUpTime_BigWin;
    private float backBigWinMUSTime;

    public GameObject EFF_MegaWin;
    private long saveMegaWinNum;
    public float ComeUpTime_MegaWin;
    private float backMegaWinMUSTime;

    public GameObject EFF_Count;
    public float ComeUpTime_JP = 2.1f;
    private long saveJP_Num;

    private float backJPMUSTime;

    /// <summary>
    /// Overlays that ExitBigPicture scrolls and DeleBigPicture destroys together.
    /// </summary>
    ArrayList BigPicGameObjects = new ArrayList();
    /// <summary>
    /// Wild overlays still bound to a reel index; CleanWildBigPicture hands them over to
    /// BigPicGameObjects.
    /// </summary>
    ArrayList WildBigPicGameObjects = new ArrayList();


    public GameObject BounsGameGift;
    /// <summary>
    /// Winning reward index that BounsPick places in its first slot.
    /// </summary>
    public int BounsGameEnd;

    public GameObject WOF;
    public int[] DataWOF;


    /// <summary>
    /// Bet that BounsPick copies when enabled; EnterBouns replaces this default with the server's
    /// total bet.
    /// </summary>
    public long saveBounsNum = 888888;
    public long RecWOFTotalBet = 20;

    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// 0 shows and enables spin and hides stop, 1 hides and disables spin, 2 shows and enables
    /// stop, and 3 disables stop; other values change nothing.
    /// </summary>
    public void MainGameSpinState(int SpinBTNState)
    {
        switch (SpinBTNState)
        {
            case 0:
                P_GameCtrl.instance.playerUI.setSpinActive(true);
                P_GameCtrl.instance.playerUI.setSpinStopActive(false);
                P_GameCtrl.instance.playerUI.setSpinEnable(true);
                break;
            //스핀버튼 없앰
            case 1:
                P_GameCtrl.instance.playerUI.setSpinActive(false);
                P_GameCtrl.instance.playerUI.setSpinEnable(false);
                break;
            case 2:
                
                P_GameCtrl.instance.playerUI.setSpinStopEnable(true);
                P_GameCtrl.instance.playerUI.setSpinStopActive(true);
                
                break;
            case 3:
                
                P_GameCtrl.instance.playerUI.setSpinStopEnable(false);
                break;
        }
       
    }
    /// <summary>
    /// Keeps exactly one of the spin and stop buttons active.
    /// </summary>
    public void MainGameSpinState(bool SetSpinStop)
    {
        MainGameSpinStopBTN.SetActive(SetSpinStop);
        MainGameSpinBTN.SetActive(!SetSpinStop);
    }

    public void isMainGameStopSprite(int StopImage = 0)
    {
        MainGameSpinBTN.transform.FindChild("SpinBG").GetComponent<Image>().sprite = MainGameSpinDisableSprite[StopImage];
    }

    /// <summary>
    /// Renames the spin button. true then runs its animator with sprite 0, and false halts the
    /// animator with sprite 1.
    /// </summary>
    public void MainGameSpinSpinStop(bool SetSpinStop, string SpinBTNName)
    {
        MainGameSpinBTN.name = SpinBTNName;

        if (SetSpinStop)
        {
            MainGameSpinBTN.GetComponent<Animator>().enabled = SetSpinStop;

            MainGameSpinBTN.transform.GetChild(0).GetComponent<Image>().sprite = MainGameSpinSprite[0];

        }
        else
        {
            MainGameSpinBTN.GetComponent<Animator>().enabled = false;

            MainGameSpinBTN.transform.GetChild(0).GetComponent<Image>().sprite = MainGameSpinSprite[1];
        }
    }

    /// <summary>
    /// A null prefab is ignored. The copy is parented under BigPicTarget's child at ImagePos, keeps
    /// its local layout, and is tracked so it scrolls and is later destroyed.
    /// </summary>
    public void DoBigPicture(GameObject BigPicName, int ImagePos)
    {
        if (BigPicName == null) return;
        GameObject Bp = Instantiate(BigPicName) as GameObject;
        Audio.inst.BigPictureShow();
        Bp.transform.SetParent(BigPicTarget.transform.GetChild(ImagePos), false);
        BigPicGameObjects.Add(Bp);
    }

    /// <summary>
    /// Clears wild overlays on every reel the picture spans; for example, ReelPos 1 with PicSize 3
    /// clears reels 1, 2 and 3.
    /// </summary>
    public void checkCoveredWildAndDestory(int ReelPos, int PicSize)
    {
        for (int i = ReelPos; i < ReelPos + PicSize; ++i)
            DestoryCoveredWildBigPicture(i);
    }
    /// <summary>
    /// Works like DoBigPicture, but stores the copy with its reel index so a later picture covering
    /// that reel can destroy it.
    /// </summary>
    public void DoWildBigPicture(GameObject BigPicName, int ImagePos)
    {
        if (BigPicName == null) return;
        GameObject Bp = Instantiate(BigPicName) as GameObject;
        Audio.inst.WildBigPictureShow();
        Bp.transform.SetParent(BigPicTarget.transform.GetChild(ImagePos), false);
        
        WildPicObject WP = new WildPicObject();
        WP.WildPic = Bp;
        WP.Idx = ImagePos;

        WildBigPicGameObjects.Add(WP);
    }

    /// <summary>
    /// Moves every wild overlay into the general list. From then on they scroll and are deleted
    /// with the other pictures and no longer match a reel.
    /// </summary>
    public void CleanWildBigPicture()
    {
        while (WildBigPicGameObjects.Count > 0)
        {
            BigPicGameObjects.Add(((WildPicObject)WildBigPicGameObjects[0]).WildPic);
            WildBigPicGameObjects.RemoveAt(0);
        }
    }

    public void DestoryCoveredWildBigPicture(int ReelPos)
    {
        for (int i = 0; i < WildBigPicGameObjects.Count; ++i)
        {
            if (((WildPicObject)WildBigPicGameObjects[i]).Idx == ReelPos)
            {
                
                Destroy(((WildPicObject)WildBigPicGameObjects[i]).WildPic);
                WildBigPicGameObjects.RemoveAt(i);
            }
        }
    }

    public void DeleBigPicture()
    {
       

        while (BigPicGameObjects.Count > 0)
        {
            Destroy((GameObject)BigPicGameObjects[0]);
            BigPicGameObjects.RemoveAt(0);
        }
    }

    /// <summary>
    /// Sets every tracked picture's y to exitPos and keeps its x. SlotRun passes reel 4's unwrapped
    /// position here each frame.
    /// </summary>
    public void ExitBigPicture(float exitPos)
    {
        float Hight = 0;
        for (int i = 0; i < BigPicGameObjects.Count; ++i)
        {
            RectTransform Rt = ((GameObject)BigPicGameObjects[i]).GetComponent<RectTransform>();
            Rt.anchoredPosition = new Vector2(Rt.anchoredPosition.x, Hight + exitPos);
        }
    }

    public void DoFreeSpin(bool SetAct)
    {
        FreeSpinUI.SetActive(SetAct);
        FreeSpinUI.GetComponent<Animator>().Rebind();
        //프리스핀스타트 연출시작
    }

    public void FreeSpinTimeNum(string setNum)
    {
        FreeSpinTime.text = setNum;
    }

    public void FreeSpinFire(bool SetAct, int indexFire)
    {
        GameObject targetFire = FreeSpinUI.transform.FindChild("EFF_Fire").FindChild("FireParticles" + (indexFire)).gameObject;

        if (SetAct)
        {


            // Deactivating first makes the following SetActive(true) re-enable the object, so a
            // fire that is already running restarts.
            targetFire.SetActive(false);
        }

        targetFire.SetActive(SetAct);
    }

    /// <summary>
    /// Counts from 0 to BonusWinNum over ComeUpTime_BonusWin, with iTween calling BonusWNumComeup
    /// on each update. The elapsed counter resets only when the panel is switched off, so the panel
    /// must be hidden between two counts.
    /// </summary>
    public void DOBnusWin_Count(bool SetAct, long BonusWinNum = 0)
    {
        saveBonusWinNum = BonusWinNum;

        BonusWin_Count.SetActive(SetAct);

        if (SetAct)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", (double)saveBonusWinNum, "loopType", "none", "easeType", "easeInCirc", "onupdate", "BonusWNumComeup", "time", ComeUpTime_BonusWin));
        }
        else
        {
            backBonusWinMUSTime = 0;
        }
        BonusWin_Count.GetComponent<Animator>().Rebind();
    }

    /// <summary>
    /// Writes the eased value. Once the summed frame times reach ComeUpTime_BonusWin, it sets the
    /// exact amount if the eased value fell short and stops the gold sound; with a 2-second time at
    /// 60 frames per second, this happens from about the 120th callback on.
    /// </summary>
    void BonusWNumComeup(double comeUP)
    {
        BonusWin_Count.transform.FindChild("Text").GetComponent<Text>().text = comeUP.ToString("N0");

        if (backBonusWinMUSTime >= ComeUpTime_BonusWin)
        {
            if (comeUP < saveBonusWinNum) BonusWin_Count.transform.FindChild("Text").GetComponent<Text>().text = saveBonusWinNum.ToString("N0");
            Audio.inst.StopGold();
        }
        backBonusWinMUSTime += Time.deltaTime;
    }


    /// <summary>
    /// Uses the same count-up as the bonus win, driving BWNumComeup over ComeUpTime_BigWin.
    /// </summary>
    public void DOBigWin_Count(bool SetAct,long BigWinNum = 0)
    {
        saveBigWinNum = BigWinNum;

        BigWin_Count.SetActive(SetAct);

        if (SetAct)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", (double)saveBigWinNum, "loopType", "none", "easeType", "easeInCirc", "onupdate", "BWNumComeup", "time", ComeUpTime_BigWin));
        }
        else
        {
            backBigWinMUSTime = 0;
        }
        BigWin_Count.GetComponent<Animator>().Rebind();
    }

    void BWNumComeup(double comeUP)
    {
        BigWin_Count.transform.FindChild("Text").GetComponent<Text>().text = comeUP.ToString("N0");
  
        if (backBigWinMUSTime >= ComeUpTime_BigWin)
        {
            if (comeUP < saveBigWinNum) BigWin_Count.transform.FindChild("Text").GetComponent<Text>().text = saveBigWinNum.ToString("N0");
            Audio.inst.StopGold();
        }
        backBigWinMUSTime += Time.deltaTime;
    }


    /// <summary>
    /// Uses the same count-up for the mega win effect, driving MWNumComeup.
    /// </summary>
    public void DoMegaWin_Count(bool SetAct, long MegaWinNum = 0)
    {
        saveMegaWinNum = MegaWinNum;


        EFF_MegaWin.SetActive(SetAct);



        if (SetAct)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", (double)saveMegaWinNum, "loopType", "none", "easeType", "easeInCirc", "onupdate", "MWNumComeup", "time", ComeUpTime_MegaWin));
        }
        else
        {
            backMegaWinMUSTime = 0;
        }

        



        EFF_MegaWin.GetComponent<Animator>().Rebind();
    }
    void MWNumComeup(double ComeUP)
    {

        EFF_MegaWin.transform.FindChild("Text").GetComponent<Text>().text = ComeUP.ToString("N0");

        if (backMegaWinMUSTime >= ComeUpTime_MegaWin) 
        {
            if (ComeUP < saveMegaWinNum) EFF_MegaWin.transform.FindChild("Text").GetComponent<Text>().text = saveMegaWinNum.ToString("N0");
            Audio.inst.StopGold();
            
        }

        backMegaWinMUSTime += Time.deltaTime;
    }







    /// <summary>
    /// Shows or hides the jackpot effect and its camera and restarts the effect animation.
    /// </summary>
    public void DoJP(bool SetAct)
    {
        Effs.transform.FindChild("EFF_JP").gameObject.SetActive(SetAct);
        Effs.transform.FindChild("EFFCamera").gameObject.SetActive(SetAct);
        Effs.transform.FindChild("EFF_JP").GetComponent<Animator>().Rebind();
    }

    /// <summary>
    /// Counts the jackpot from 0 to SettleNum over ComeUpTime_JP through JPNumComeup; hiding resets
    /// its elapsed counter.
    /// </summary>
    public void DoJP_CountBoard(bool OnOff,long SettleNum = 0)
    {
        saveJP_Num = SettleNum;
        EFF_Count.SetActive(OnOff);

        if (OnOff)
        {
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 0d, "to", (double)saveJP_Num, "loopType", "none", "easeType", "easeInCirc", "onupdate", "JPNumComeup", "time", ComeUpTime_JP));
        }
        else
        {
            backJPMUSTime = 0;
        }
        EFF_Count.GetComponent<Animator>().Rebind();
    }

    public void SettleJPText(string SettleNum)
    {
        EFF_Count.transform.FindChild("Text").GetComponent<Text>().text = SettleNum;
    }

    /// <summary>
    /// Completes like the other counters, and also resumes background music through
    /// BGMPause(false).
    /// </summary>
    void JPNumComeup(double comeJP)
    {
        EFF_Count.transform.FindChild("Text").GetComponent<Text>().text = comeJP.ToString("N0");
        if (backJPMUSTime >= ComeUpTime_JP)
        {
            if (comeJP < saveJP_Num) EFF_Count.transform.FindChild("Text").GetComponent<Text>().text = saveJP_Num.ToString("N0");
            Audio.inst.StopGold();
            Audio.inst.BGMPause(false);
        }
        backJPMUSTime += Time.deltaTime;
    }
    /// <summary>
    /// Whatever SetAct is, this resets the bonus effect to box shown and text hidden and rebinds
    /// both animators, so the next show starts from the beginning.
    /// </summary>
    public void OpenEffBouns(bool SetAct)
    {
        GameObject targetPay = Effs.transform.FindChild("EFF_Bonus").gameObject;
        Debug.Log("OpenEffBouns  !!!  " + SetAct);
        targetPay.SetActive(SetAct);
        targetPay.transform.FindChild("EFF_Bonus_Box").gameObject.SetActive(true);
        targetPay.transform.FindChild("EFF_Bonus_Text").gameObject.SetActive(false);
        targetPay.transform.FindChild("EFF_Bonus_Text").GetComponent<Animator>().Rebind();
        targetPay.GetComponent<Animator>().Rebind();
    }

    public void EnterBouns()
    {
        // Set before the gift panel is activated, so anything enabled with it reads the new bet,
        // such as BounsPick copying saveBounsNum in OnEnable.
        saveBounsNum = SHServerModel.inst._machineBonus.TotalBet;
        BounsGameGift.SetActive(true);
    }

    public void DeleBouns()
    {
        BounsGameGift.SetActive(false);
    }

    /// <summary>
    /// Stores the wheel data and bet before showing WOF, so they are in place when it is enabled.
    /// </summary>
    public void addWOF(int[] ReData, long TotalBetMoney)
    {
        DataWOF =  ReData;
        RecWOFTotalBet = TotalBetMoney;
        WOF.SetActive(true);
    }
    public void DeleWOF()
    {
        WOF.SetActive(false);
    }


}
