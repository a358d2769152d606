/*
 * Drives the slot machine's visuals from game and lobby events: reel symbols and spins, animated
 * prize copies, jackpot, bonus and win boxes, question cells, lobby table entries, player UI text,
 * marquee messages and win lines. Awake stores the instance in the static inst and caches scene
 * objects by name, so other code reaches these methods through View.inst. Reel cells are addressed
 * as a reel index plus a row index into parallel arrays and child lists on Game_Item.inst
 * (thisImage, targetObject, ReplicationTarget, _BoxWrap), which must share that layout. Most
 * removal of spawned effects goes through the shared Control.inst._Clear delegate, which each
 * caller sets just before invoking it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using STRIPPER;
public class View : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the last View to wake is the one all callers reach.
    /// </summary>
    public static View inst;
    /// <summary>
    /// Reel spinner taken from the scene object named show; stays null when no such object exists.
    /// </summary>
    private SlotRun slots;
    GameObject gDisplayText;
    /// <summary>
    /// Marquee background object; its LedMessage component receives both marquee lines and award
    /// text.
    /// </summary>
    GameObject gLedMessageText;
    /// <summary>
    /// Parent whose children are the win lines, indexed by line number in WinLine.
    /// </summary>
    GameObject gLines;
    private void Awake()
    {
        inst = this;
        GameObject tempDoOn = GameObject.Find("show");
        if (tempDoOn)
            slots = tempDoOn.GetComponent<SlotRun>();
        gDisplayText = GameObject.Find("DisplayText");
        gLedMessageText = GameObject.Find("MarqueeBackground");
        gLines = GameObject.Find("Lines");
    }
    private void Update()
    {

    }
    #region AMF
    #region [[DoRotate]]
    /// <summary>
    /// Writes the symbol sprite for every row of one reel, then starts that reel's spin. Reel holds
    /// indices into Game_Item.inst.showImage, one per row, e.g. Reel {3,0,7} puts sprites 3, 0 and
    /// 7 on rows 0 to 2. runState is passed to SpinReel unchanged.
    /// </summary>
    public void DoRotate(int ReelNo, int[] Reel, bool[] ReelQuestion, int runState = 0)
    {
        for (var itemNo = 0; itemNo < Reel.Length; itemNo++)
        {
            Image thisItem = Game_Item.inst.thisImage[ReelNo].ItemImage[itemNo];
            thisItem.sprite = Game_Item.inst.showImage[Reel[itemNo]];
        }

        slots.SpinReel(ReelNo, runState);
    }
    #endregion

    #region [[DoWinPrize]]
    /// <summary>
    /// Hides the static image in the cell and plays an animated copy of the prize symbol on the
    /// layer above; DoWinPrizeDefault is what enables the image again.
    /// </summary>
    public void DoWinPrize(int ReelNo, int ReelY, int PrizeNo = 0)
    {
        Image thisItem = Game_Item.inst.thisImage[ReelNo].ItemImage[ReelY];
        thisItem.enabled = false;
        DoWinPrizeAnimate(ReelNo, ReelY, PrizeNo);
    }
    /// <summary>
    /// Resets every cell: clears all animated copies and boxes, then re-enables every reel image.
    /// Loop bounds come from SHModel.inst._ReelList, so thisImage needs at least as many reels and
    /// rows.
    /// </summary>
    public void DoWinPrizeDefault()
    {
        DoWinPrizeAnimate_Clean();
        for (var reelNo = 0; reelNo < SHModel.inst._ReelList.Length; reelNo++)
        {
            for (var itemNo = 0; itemNo < SHModel.inst._ReelList[reelNo].Reel.Length; itemNo++)
            {
                Image thisItem = Game_Item.inst.thisImage[reelNo].ItemImage[itemNo];
                thisItem.enabled = true;
            }
        }
    }
    #endregion

    #region [[DoJackPotBox]]
    /// <summary>
    /// Plays the jackpot box sound and spawns the jackpot prefab under the third child of the
    /// reel's box wrap; each call adds another copy until DoBoxWrap_Clean or
    /// DoWinPrizeAnimate_Clean removes them.
    /// </summary>
    public void DoJackPotBox(int ReelNo)
    {
        Audio.inst.JP_Box();
        RectTransform[] BoxWrap = Game_Item.inst._BoxWrap;
        GameObject Box = Game_Item.inst._EffectBox.JP;
        GameObject JPbox = GameObject.Instantiate(Box) as GameObject;
        JPbox.transform.SetParent(BoxWrap[ReelNo].transform.GetChild(2).transform, false);
    }
    #endregion

    #region [[DoBonusBox]]
    /// <summary>
    /// Same as DoJackPotBox, with the bonus sound and prefab, under the same third child.
    /// </summary>
    public void DoBonusBox(int ReelNo)
    {
        Audio.inst.BonusBox();
        RectTransform[] BoxWrap = Game_Item.inst._BoxWrap;
        GameObject Box = Game_Item.inst._EffectBox.Bonus;
        GameObject Bonusbox = GameObject.Instantiate(Box) as GameObject;
        Bonusbox.transform.SetParent(BoxWrap[ReelNo].transform.GetChild(2).transform, false);
    }
    #endregion

    #region [[DoWinBox]]
    /// <summary>
    /// Spawns a win box on one cell: the wrap's children are rows, so ReelY picks the row, e.g.
    /// reel 2 row 1 lands under _BoxWrap[2].GetChild(1). Unlike the jackpot and bonus boxes, no
    /// sound is played.
    /// </summary>
    public void DoWinBox(int ReelNo, int ReelY)
    {
        RectTransform[] BoxWrap = Game_Item.inst._BoxWrap;
        GameObject Box = Game_Item.inst._EffectBox.WinBox;
        GameObject Winbox = GameObject.Instantiate(Box) as GameObject;
        Winbox.transform.SetParent(BoxWrap[ReelNo].transform.GetChild(ReelY).transform, false);
    }
    #endregion

    #region [[DoBoxWrap_Clean]]
    /// <summary>
    /// Stops box audio first, then removes every box under every row of every reel wrap, walking
    /// wrap, row and box levels.
    /// </summary>
    public void DoBoxWrap_Clean()
    {
        Audio.inst.DeleteBoxAudio();
        RectTransform[] BoxWrap = Game_Item.inst._BoxWrap;
        for (var BWrapNo = 0; BWrapNo < BoxWrap.Length; BWrapNo++)
        {
            Transform BoxTransform = BoxWrap[BWrapNo].transform;
            for (var BtForNo = 0; BtForNo < BoxTransform.childCount; BtForNo++)
            {
                Transform BoxParent = BoxTransform.GetChild(BtForNo);
                for (var BpForNo = 0; BpForNo < BoxParent.childCount; BpForNo++)
                {
                    GameObject oBoxTarget = BoxParent.GetChild(BpForNo).gameObject;
                    // The delegate is reassigned on every pass because DoWinPrizeAnimate leaves
                    // the shared field pointing at DoOpenOriImage; invoking it without resetting
                    // would run that method instead of DoClear.
                    Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
                    Control.inst._Clear(oBoxTarget, 0);
                }
            }
        }
    }
    #endregion

    #region [[DoWinPrizeAnimate]]
    /// <summary>
    /// Shows animated prize symbol PrizeNo in cell (ReelNo, ReelY) on the ReplicationTarget layer,
    /// first clearing whatever copy was there. Nothing is spawned when otherItem has no entry for
    /// PrizeNo.
    /// </summary>
    public void DoWinPrizeAnimate(int ReelNo, int ReelY, int PrizeNo = 0, bool onRotate = false)
    {
        RectTransform[] ReplicationTarget = Game_Item.inst.ReplicationTarget;
        Transform oReplicationTarget = ReplicationTarget[ReelNo].transform.GetChild(ReelY).transform;

        DoClear(oReplicationTarget);
        Image[] otherItem = Game_Item.inst.otherItem;
        Transform originTransform = Game_Item.inst.targetObject[ReelNo].transform.GetChild(ReelY);
        if (otherItem[PrizeNo] != null)
        {

            // The copy is deactivated and its Animator disabled before it is reactivated, so it
            // cannot start playing on enable; the animator is switched on only after the clip
            // choice below.
            GameObject DoOn = GameObject.Instantiate(otherItem[PrizeNo].gameObject);
            DoOn.transform.SetParent(oReplicationTarget, false);
            DoOn.SetActive(false);
            Animator DoOnAnimator = DoOn.GetComponent<Animator>();
            DoOnAnimator.enabled = false;
            DoOn.SetActive(true);
            // Ordinary prizes just animate and stay until a clean call removes them; only the
            // bonus and jackpot symbols are timed for removal.
            if (PrizeNo != SHModel.inst.BonusID && PrizeNo != SHModel.inst.JPID)
            {
                DoOnAnimator.enabled = true;
                return;
            }
            float WaitTimeBeforeOut = 0;
            if (FindClip(DoOnAnimator, "Long") != null)
            {
                // Display time is the Long clip plus two seconds, e.g. a 3 s clip keeps the copy
                // for 5 s; with no Long clip the wait stays 0, so removal is scheduled at once.
                WaitTimeBeforeOut = FindClip(DoOnAnimator, "Long").length + 2
                ;
            }
            // During a spin the short state plays with the copy's sound off and the wait shrinks
            // to the Short clip length; if no Short clip exists the Long-based wait is kept.
            if (onRotate)
            {
                if (DoOn.GetComponent<AudioSource>() != null)
                {
                    DoOn.GetComponent<AudioSource>().enabled = false;
                }
                DoOnAnimator.Play("short");
                if (FindClip(DoOnAnimator, "Short") != null)
                {
                    WaitTimeBeforeOut = FindClip(DoOnAnimator, "Short").length;
                }
            }
            DoOnAnimator.enabled = true;
            // After the wait the copy is cleared and the original cell object is passed to
            // DoOpenOriImage. Both go through the same delegate field, so each assignment must
            // come right before its own call.
            Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
            Control.inst._Clear(DoOn, WaitTimeBeforeOut);
            Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoOpenOriImage);
            Control.inst._Clear(originTransform.gameObject, WaitTimeBeforeOut);

        }
    }
    /// <summary>
    /// Returns the first clip whose name contains _name as a case-sensitive substring, so Long also
    /// matches a name such as JPLong; null when no clip matches.
    /// </summary>
    AnimationClip FindClip(Animator _Animator, string _name)
    {
        for (int forOfClip = 0; forOfClip < _Animator.runtimeAnimatorController.animationClips.Length; forOfClip++)
        {
            if (_Animator.runtimeAnimatorController.animationClips[forOfClip].name.IndexOf(_name) != -1)
            {
                return _Animator.runtimeAnimatorController.animationClips[forOfClip];
            }
        }
        return null;
    }
    #endregion

    #region [[DoWinPrizeAnimate_Clean]]
    /// <summary>
    /// Removes every animated copy and every box, row by row. BoxWrap is indexed with the
    /// ReplicationTarget reel and row, so both must have the same number of reels and rows.
    /// </summary>
    public void DoWinPrizeAnimate_Clean()
    {
        RectTransform[] BoxWrap = Game_Item.inst._BoxWrap;
        RectTransform[] ReplicationTarget = Game_Item.inst.ReplicationTarget;
        for (var ReplicationNo = 0; ReplicationNo < ReplicationTarget.Length; ReplicationNo++)
        {
            for (var ReplicationY = 0; ReplicationY < ReplicationTarget[ReplicationNo].transform.childCount; ReplicationY++)
            {
                for (var ReplicationX = 0; ReplicationX < ReplicationTarget[ReplicationNo].transform.GetChild(ReplicationY).childCount; ReplicationX++)
                {
                    GameObject TmpReplicationTarget = ReplicationTarget[ReplicationNo].transform.GetChild(ReplicationY).GetChild(ReplicationX).gameObject;
                    Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
                    Control.inst._Clear(TmpReplicationTarget, 0);
                }

                for (var TmpBoxNo = 0; TmpBoxNo < BoxWrap[ReplicationNo].transform.GetChild(ReplicationY).childCount; TmpBoxNo++)
                {
                    GameObject TmpBoxTarget = BoxWrap[ReplicationNo].transform.GetChild(ReplicationY).GetChild(TmpBoxNo).gameObject;
                    Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
                    Control.inst._Clear(TmpBoxTarget, 0);
                }
            }
        }
    }
    #endregion

    #region [[DoQuest]]
    /// <summary>
    /// Marks question cells from the reel's ReelQuestion flags: a question cell gets showImage
    /// entry 11 as its background and a QuestPrize holding the sprite it showed just before; other
    /// cells drop any QuestPrize and get their background enabled.
    /// </summary>
    public void DoQuest(int ReelNo)
    {
        bool[] ReelQuestion = SHModel.inst._ReelList[ReelNo].ReelQuestion;
        for (var itemNo = 0; itemNo < ReelQuestion.Length; itemNo++)
        {
            GameObject aOPItem = Game_Item.inst.targetObject[ReelNo].transform.GetChild(itemNo).gameObject;
            Image BackgroundImage = aOPItem.GetComponent<Image>();
            Sprite ori = BackgroundImage.sprite;
            if (ReelQuestion[itemNo])
            {
                BackgroundImage.sprite = Game_Item.inst.showImage[11];
                if (aOPItem.GetComponent<QuestPrize>() == null)
                {
                    aOPItem.AddComponent<QuestPrize>();
                }
                // Overwritten on every call, so the stored sprite is whatever the background
                // showed at this call.
                aOPItem.GetComponent<QuestPrize>().OriSprite = ori;
            }
            else
            {
                if (aOPItem.GetComponent<QuestPrize>() != null)
                {
                    aOPItem.GetComponent<QuestPrize>().DestroyQuest();
                }
                // ReelQuestion[itemNo] is false in this branch, so this always enables the
                // background.
                BackgroundImage.enabled = !ReelQuestion[itemNo];
            }
        }
    }
    #endregion

    #region [[DoClear]]
    /// <summary>
    /// Clears every direct child of Parent with no delay, through the shared delegate.
    /// </summary>
    public void DoClear(Transform Parent)
    {
        for (int forOfIndex = 0; forOfIndex < Parent.childCount; forOfIndex++)
        {
            GameObject aChild = Parent.GetChild(forOfIndex).gameObject;
            Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
            Control.inst._Clear(aChild, 0);
        }
    }
    #endregion

    #endregion

    #region OperaView
    /// <summary>
    /// Fills one lobby slot; TableIndex picks a child of the LobbyTable-tagged object. The slot is
    /// renamed LobbyMachine plus the number pipe.StringToInt returns for TableName, minus one, e.g.
    /// 12 gives LobbyMachine11. The time shows unpadded hours and two-digit minutes, e.g. 1 h 5 min
    /// as 1:05.
    /// </summary>
    public void LobbyTable(int TableIndex, int TableState, string TableName, string TableNickname = "",
    int TableTimeHR = 0, int TableTimeMin = 0, int TableTimeSec = 0)
    {
        GameObject MyTarget = GameObject.FindWithTag("LobbyTable").transform.GetChild(TableIndex).gameObject;
        LobbyState(TableIndex, TableState);
        string HR = TableTimeHR.ToString();
        string MIN = TableTimeMin.ToString("D2");
        int StringName = pipe.StringToInt(TableName);
        string Name = "LobbyMachine" + (StringName - 1).ToString();
        MyTarget.name = Name;
        MyTarget.transform.FindChild("NO").GetComponent<Text>().text = TableName;
        MyTarget.transform.FindChild("Hold").FindChild("Time").GetComponent<Text>().text = HR + ":" + MIN;
        MyTarget.transform.FindChild("Name").GetComponent<Text>().text = TableNickname;
        MyTarget.transform.FindChild("Name").gameObject.SetActive(SHModel.inst.isLobbyShowName);
    }
    /// <summary>
    /// Toggles the Hold and Occupied overlays: 0 hides both, 1 shows Occupied, 2 shows Hold; any
    /// other value is only logged and leaves the overlays as they were.
    /// </summary>
    private void LobbyState(int TableIndex, int LobbyState)
    {
        GameObject MyTarget = GameObject.FindWithTag("LobbyTable").gameObject.transform.GetChild(TableIndex).gameObject;

        switch (LobbyState)
        {
            default: Debuger.Log(LobbyState); break;

            case 0:
                MyTarget.transform.FindChild("Hold").gameObject.SetActive(false);
                MyTarget.transform.FindChild("Occupied").gameObject.SetActive(false);
                break;

            case 1:
                MyTarget.transform.FindChild("Hold").gameObject.SetActive(false);
                MyTarget.transform.FindChild("Occupied").gameObject.SetActive(true);
                break;

            case 2:
                MyTarget.transform.FindChild("Occupied").gameObject.SetActive(false);
                MyTarget.transform.FindChild("Hold").gameObject.SetActive(true);
                break;
        }
    }
    public void LobbyPage(string pageNO, string pageEnd)
    {

    }
    /// <summary>
    /// Both lobby values feed the same player UI fields as their main game counterparts.
    /// </summary>
    public void LobbyLinkBonus(string LinkBonus)
    {
        P_GameCtrl.instance.playerUI.upDataJP(LinkBonus, 0);
    }
    public void LobbyNowPoint(string NowPoint)
    {
        P_GameCtrl.instance.playerUI.upDataCoinTxt(NowPoint);
    }
    /// <summary>
    /// True when the lobby holds exactly MachinePerPage slots, e.g. 8 children with MachinePerPage
    /// 8.
    /// </summary>
    public bool isLobbyMachineNeedSetup()
    {
        Transform LobbyParent = GameObject.FindWithTag("LobbyTable").transform;
        return LobbyParent.childCount == SHModel.inst.MachinePerPage;
    }
    #endregion

    #region MainGame
    public void waitLoading()
    {
    }
    public void MainGameJackpot(string JackpotText)
    {
        P_GameCtrl.instance.playerUI.upDataJP(JackpotText, 0);
    }
    public void MainGamePlayerMoney(string PlayerMONEYText)
    {
        P_GameCtrl.instance.playerUI.upDataCoinTxt(PlayerMONEYText);
    }
    public void MainGameBets(string BetsText)
    {
    }
    public void MainGameTotalBet(string TotalBet)
    {
        P_GameCtrl.instance.playerUI.upDataTotalBetTxt(TotalBet);
    }
    public void MainGameDeposit(string DepositText)
    {
    }
    public void MainGameWinMoney(string WINMoneyText)
    {
        P_GameCtrl.instance.playerUI.upDataWinCoinTxt(WINMoneyText);
    }
    public void MainGameTableNo(string TableNo)
    {
        P_GameCtrl.instance.playerUI.upDataMachineNo(TableNo);
    }
    /// <summary>
    /// Queues marquee lines on the LedMessage of the MarqueeBackground object cached in Awake.
    /// </summary>
    public void MainGameLedMessage(string[] LedMessageText)
    {
        Debug.Log(gLedMessageText);
        LedMessage tempDoOn = (gLedMessageText.GetComponent<LedMessage>());
        tempDoOn.AddLedMessageText(LedMessageText);
    }
    public void MainGameAwardMessage(string AwardMessageText)
    {
        LedMessage tempDoOn = (gLedMessageText.GetComponent<LedMessage>());
        tempDoOn.AddAwardMessage(AwardMessageText);
    }
    /// <summary>
    /// Shows or hides win line LineNo, and only while an object named MainGame exists in the scene.
    /// </summary>
    public void WinLine(int LineNo, Boolean LineOn)
    {
        if (gLines.transform.GetChild(LineNo) != null&&GameObject.Find("MainGame")!=null)
        {
            GameObject aLine = gLines.transform.GetChild(LineNo).gameObject;
                aLine.SetActive(LineOn);
        }
    }
    public void JackpotCount(string JP_Point)
    {

    }
    /// <summary>
    /// The bonus result is stored on the MainGame object's MainGameInterface before its bonus
    /// effect is opened.
    /// </summary>
    public void BounsGame(int BounsGameResult)
    {
        MainGameInterface tempDoOn = GameObject.Find("MainGame").GetComponent<MainGameInterface>();
        tempDoOn.BounsGameEnd = BounsGameResult;
        tempDoOn.OpenEffBouns(true);
    }
    public void DeleBounsGame()
    {
        MainGameInterface tempDoOn = GameObject.Find("MainGame").GetComponent<MainGameInterface>();
        tempDoOn.DeleBouns();
    }
    /// <summary>
    /// Shows the EFF_Bet label under InFocus with SHModel.inst.BetString; an empty BetString hides
    /// the label whatever isShow says.
    /// </summary>
    public void BetText(bool isShow)
    {
        Transform goTransform = GameObject.Find("InFocus").transform.FindChild("EFF_Bet");
        if (goTransform == null)
            return;
        GameObject go = goTransform.gameObject;
        if (SHModel.inst.BetString == string.Empty)
        {
            go.SetActive(false);
            return;
        }
        go.transform.FindChild("Text").GetComponent<Text>().text = SHModel.inst.BetString;
        go.SetActive(isShow);
    }


/// <summary>
/// Destroys every direct child of InFocus named EFF_WinLineCount; Unity defers Destroy to the end
/// of the frame, so the enumeration is not disturbed.
/// </summary>
public void CleanWinLineCountBox()
{
    Transform InFocus = GameObject.Find("InFocus").transform;
        foreach(Transform obj in InFocus)
    {
        if(obj.name =="EFF_WinLineCount")
        {
            Destroy(obj.gameObject);
        }
    }
}
    #endregion
}
