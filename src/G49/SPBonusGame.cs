/*
 * Directs the feature game from the door opening to the end of the bonus. enterFeatureGame opens
 * the feature door, and the door's openChoseAnim shows the box pick. The pick calls ChoseEnd,
 * which branches on the server's GameType. Type 1 goes through SPCalculate8X and then
 * openFreeDoor. Types 2 and 3 go straight to openFreeDoor. In closeFreeDoor, type 1 goes on to
 * endBonus, type 2 starts SPFreeSpin, and type 3 opens the feature panel. endBonus and
 * closeFreeSpinDoor then clear the bonus UI, show any big win, and return control through
 * bonusGameEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
namespace G49{
public class SPBonusGame : MonoBehaviour{

    public SPFeatureDoor featureDoorAnim;
    public SPBonusChose choseAnim;
    public SPCalculate8X calculate8X;
    public SPFretureGame fretureGame;
    public SPFreeSpin freeSpin;
    public GameObject bonusWord;
    public GameObject freeWord;


    public GameObject doorAnim;

    public GameObject countDown;
    public Text countDownTxt;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 初始化
    /// </summary>
    void init()
    {
       
    }

    /// <summary>
    /// Clears the scatter index lists left from the last feature, covers the main game with the
    /// mask, and hides the wild object before the door opens.
    /// </summary>
    public void enterFeatureGame()
    {
        // 清空FG的Cache
        SPMainGame.instance.jackpotScatterIdx.Clear();
        SPMainGame.instance.fretureScatterIdx.Clear();

        SPMainGame.instance.mainGameUI.maskPanel.SetActive(true);
        SPMainGame.instance.mainGameUI.WildObject.SetActive(false);
        init();
        View.inst.enterBonusGame(false);
       
        featureDoorAnim.open();
    }

    /// <summary>
    /// 開啟倒數計時
    /// </summary>
    /// <param name="cdTime"></param>
    public void openCountDown(int cdTime)
    {
        countDown.SetActive(true);
        string a = countDownTxt.text;
		// SPBonusChose calls this every frame after 9 seconds. The sound plays and the text
		// changes only when the whole-second value changes.
		if(a != cdTime.ToString())
		{
			Audio.inst.CountDownSound();
			countDownTxt.text = cdTime.ToString();
		}
    }

    /// <summary>
    /// 關閉倒數計時
    /// </summary>
    public void closeCountDown()
    {
        countDown.SetActive(false);
    }

    public void openChoseAnim()
    {
        choseAnim.open();
    }

    /// <summary>
    /// 當結束選擇(要開啟動畫)
    /// </summary>
    public void ChoseEnd()
    {
        // Any GameType other than 1, 2 or 3 leaves the flow at this point.
        if (SPServerModel.inst._machineBonus.GameType == 1)
        {
            calculate8X.open();
        }
        else if(SPServerModel.inst._machineBonus.GameType == 2)
        {
            openFreeDoor();
        }
        else if (SPServerModel.inst._machineBonus.GameType == 3)
        {
            openFreeDoor();
        }
    }

    /// <summary>
    /// 開啟舞台大門
    /// </summary>
    public void openFreeDoor()
    {
        featureDoorAnim.close();
        
        Audio.inst.OpenDoorSound();
        if (SPServerModel.inst._machineBonus.GameType == 1)
        {
            doorAnim.SetActive(true);
        }
        else if (SPServerModel.inst._machineBonus.GameType == 2)
        {
            doorAnim.SetActive(true);
            freeWord.SetActive(true);
            // The main game reads this flag while the five free spins run. endBonus clears it for
            // type 2.
            SPMainGame.instance.isFreeSpin = true;
        }
        else if (SPServerModel.inst._machineBonus.GameType == 3)
        {
            doorAnim.SetActive(true);
            bonusWord.SetActive(true);

        }
       
        StartCoroutine(closeFreeDoor());
    }

    /// <summary>
    /// Each branch waits 1 s before closing the pick panel and 2 s more before hiding the door, so
    /// the door animation covers the change.
    /// </summary>
    IEnumerator closeFreeDoor()
    {
        if (SPServerModel.inst._machineBonus.GameType == 1)
        {
            calculate8X.gameObject.SetActive(false);
            yield return new WaitForSeconds(1);
            choseAnim.close();
            yield return new WaitForSeconds(2);
            doorAnim.SetActive(false);
            StartCoroutine(endBonus());
        }
        else if (SPServerModel.inst._machineBonus.GameType == 2)
        {
            yield return new WaitForSeconds(1);
            choseAnim.close();
            yield return new WaitForSeconds(2);
			SPMainGame.instance.mainGameUI.freeSpinBG.SetActive(true);
			SPMainGame.instance.mainGameUI.freeSpinJackPot.SetActive(true);
            doorAnim.SetActive(false);

			SPMainGame.instance.mainGameUI.freeSpinBG.SetActive(true);
			SPMainGame.instance.mainGameUI.freeSpinJackPot.SetActive(true);
            SPMainGame.instance.mainGameUI.WildObject.SetActive(true);
            SPMainGame.instance.mainGameUI.freeSpinBtn.SetActive(true);
            StartCoroutine(freeSpin.startFreeSpin());
        }
        else if (SPServerModel.inst._machineBonus.GameType == 3)
        {
            yield return new WaitForSeconds(1);
            choseAnim.close();
            fretureGame.open();
            yield return new WaitForSeconds(2);
            Audio.inst.BonusGame();
            doorAnim.SetActive(false);
        }
        // This runs after the branch's waits, so the word stays on screen while the door shows.
        bonusWord.SetActive(false);
        freeWord.SetActive(false);
        

    }

    /// <summary>
    /// 當遊戲真的結束
    /// </summary>
    /// <returns></returns>
	public IEnumerator endBonus(){
        SPMainGame.instance.mainGameUI.maskPanel.SetActive(false);
        if (SPServerModel.inst._machineBonus.GameType == 1)
        {
            

        }
		else if(SPServerModel.inst._machineBonus.GameType == 2)
		{

            // Type 2 waits 4 s after the free spin result starts counting. Then it removes the
            // free spin background, jackpot, button and column wilds, and shows the door again.
            yield return new WaitForSeconds(4);
            SPMainGame.instance.isFreeSpin = false;
        	calculate8X.gameObject.SetActive(false);
            SPWildEffect.instance.closeColumnWildEffect();
            Audio.inst.OpenDoorSound();
            doorAnim.SetActive(true);
			SPMainGame.instance.mainGameUI.freeSpinBG.SetActive(false);
            SPMainGame.instance.mainGameUI.freeSpinJackPot.SetActive(false);
            SPMainGame.instance.mainGameUI.freeSpinBtn.SetActive(false);
		}
        else if (SPServerModel.inst._machineBonus.GameType == 3)
        {
            yield return new WaitForSeconds(1);
            fretureGame.close();
        }
        StartCoroutine(closeFreeSpinDoor());
	}

    IEnumerator closeFreeSpinDoor()
    {
        // winType is set by the check on the bonus WinPoint. Any value other than 0 shows the
        // special win for 10 s before closing it.
        SPMainGame.instance.chkIsBigWinAndMegaWin(SPServerModel.inst._machineBonus.WinPoint);
        if (SPMainGame.instance.winType != 0)
        {
            SPMainGame.instance.showVipSpecialWin();
            yield return new WaitForSeconds(10);
            SPMainGame.instance.closeSpecialUI();
        }
        // Types 2 and 3 left the door showing, so it is hidden here after a 2-second wait. Type 1
        // already hid it in closeFreeDoor.
        if (SPServerModel.inst._machineBonus.GameType == 2 || SPServerModel.inst._machineBonus.GameType == 3)
        {
            View.inst.showLineEffect(false);
            yield return new WaitForSeconds(2);
            doorAnim.SetActive(false);
        }
        SPMainGame.instance.bonusGameEnd();
		View.inst.enterBonusGame(true);
        
    }
}
}
