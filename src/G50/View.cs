/*
 * Pushes game data into the Unity UI for the lobby and the main game. Controller code calls these
 * methods, and each one finds its target objects by name, by tag or through the G50LobbyUI,
 * G50MainGame and P_GameCtrl singletons, then sets text, sprites or visibility. Lobby rows are
 * located by child index under the table container. Balance and win counters animate through
 * G50TweenTxt. The bet and round methods read and write the shared point fields on
 * G50ServerModel.inst._machineBonus, so they depend on the order in which they are called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace G50 {
    //        View ：負責所有動畫 動态顯示数据

    public class View : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the last View to awake wins, and callers such as G50WinLineCount reach
        /// it through this field. It is null until a View has awoken.
        /// </summary>
        public static View inst;
        //大厅
        public void LobbyTable(int TableIndex, int TableState, string TableName, string TableNickname = "", int TableTimeHR = 0, int TableTimeMin = 0, int TableTimeSec = 0)
        {//枱子實時信息更新 桌号Hold-hold时长Occupied佔用TableNo编号
            // The row is picked by its position under "Table", so TableIndex must be below that
            // object's child count.
            GameObject table = GameObject.Find("Table").transform.GetChild(TableIndex).gameObject;
            // Sets the Hold and Occupied overlays first. LobbyState finds its row by the
            // "LobbyTable" tag, not by the "Table" name.
            LobbyState(TableIndex, TableState);
            // Hours print unpadded and minutes pad to two digits, so 1 h 5 min shows as "1:05".
            // Seconds are not displayed.
            string ttHR = TableTimeHR.ToString(); string ttMIn = TableTimeMin.ToString("D2");
            int no = pipe.StringToInt(TableName);
            // The row is renamed to a zero-based tag, so table number 12 becomes "LobbyMachine11".
            string tag = "LobbyMachine" + (no - 1).ToString();
            table.name = tag;
            table.transform.FindChild("NO").GetComponent<Text>().text = TableName;//桌號             
            table.transform.FindChild("Hold").FindChild("Time").GetComponent<Text>().text = ttHR + ":" + ttMIn;//时长
            table.transform.FindChild("Name").GetComponent<Text>().text = TableNickname;
            // Visibility of the name follows a global Model setting, not whether TableNickname is
            // empty.
            table.transform.FindChild("Name").gameObject.SetActive(Model.inst.isLobbyShowName);

        }
        /// <summary>
        /// 紀錄目前桌子统计
        /// </summary>
        /// <param name="TableIndex">桌号位置索系</param>
        /// <param name="LobbyState">目前桌子状态记录(0：空台1：佔用2：HOLD)</param>
        void LobbyState(int TableIndex, int LobbyState)
        {//Hold狀態及佔用狀態
            GameObject tableTag = GameObject.FindWithTag("LobbyTable").gameObject;
            GameObject table = tableTag.transform.GetChild(TableIndex).gameObject;
            // Only one overlay is shown at a time: 0 hides both, 1 shows Occupied and 2 shows
            // Hold. Any other value is only logged and leaves the overlays as they were.
            switch (LobbyState)
            {
                case 0://空台
                    table.transform.FindChild("Hold").gameObject.SetActive(false);
                    table.transform.FindChild("Occupied").gameObject.SetActive(false);
                    break;
                case 1://佔用狀態
                    table.transform.FindChild("Hold").gameObject.SetActive(false);
                    // Random.Range with int bounds excludes the upper bound, so the sprite index
                    // is 0 to 4. bearImgList must therefore hold at least five sprites.
                    table.transform.FindChild("Occupied").GetComponent<Image>().sprite = G50LobbyUI.instance.bearImgList[UnityEngine.Random.Range(0, 5)];//暫時라ンダムビアー圖片
                    table.transform.FindChild("Occupied").gameObject.SetActive(true);
                    break;
                case 2://Hold狀態
                    table.transform.FindChild("Occupied").gameObject.SetActive(false);
                    table.transform.FindChild("Hold").gameObject.SetActive(true);
                    break;
                default:
                    Debuger.Log(LobbyState);
                    break;
            }
        }

        /// <summary>
        /// Renders page numbers as "current/last", for example "3/10".
        /// </summary>
        public void LobbyPage(string pageNO, string pageEnd)
        {//分頁現況提示
            G50LobbyUI.instance.PageTxt.text = pageNO + "/" + pageEnd;
        }
        public void LobbyLinkBonus(string LinkBonus)
        {//連綫獎池金額
            P_GameCtrl.instance.playerUI.upDataJP(LinkBonus, 0);
        }
        public void LobbyNowPoint(string NowPoint)
        {//玩家自身金額
            P_GameCtrl.instance.playerUI.upDataCoinTxt(NowPoint);
        }

        public bool isLobbyMachineNeedSetup()
        {
            Transform parent = GameObject.FindWithTag("LobbyTable").transform;
            // True only when the tagged container already holds exactly MachinePerPage children.
            return parent.childCount == Model.inst.MachinePerPage;
        }
        /// <summary>
        /// 等待轉圈圈
        /// </summary>
        public void waitLoading()
        {
            // Loads the spinner prefab from Resources on every call and creates a new instance
            // each time, so repeated calls stack spinners.
            UnityEngine.Object waitView = Resources.Load("Lobby/waitLoading");
            Instantiate(waitView);
        }
        /// <summary>
        /// 主遊戲上方JACKPOT顯示
        /// </summary>
        /// <param name="JackpotText">JP金额</param>
        public void MainGameJackpot(string JackpotText)
        {
            G50MainGame.instance.mainGameUI.JackPotText.text = JackpotText;
            // The same text goes both to the main-game label and to the shared player UI jackpot.
            P_GameCtrl.instance.playerUI.upDataJP(JackpotText, 0);

        }
        /// <summary>
        /// 顯示玩家自身金额
        /// </summary>
        /// <param name="PlayerMONEYText">玩家自身金额</param>
        public void MainGamePlayerMoney(string PlayerMONEYText)
        {
            P_GameCtrl.instance.playerUI.upDataCoinTxt(PlayerMONEYText);
        }
        /// <summary>
        /// 判斷是否停止
        /// </summary>
        /// <param name="isStop"></param>
        public void MainGameAutoBtnState(bool isStop)
        {
            // A false isStop enables the stop control. A true isStop disables it.
            if (!isStop)
            {//中獎后變成stop轉動按钮
                P_GameCtrl.instance.playerUI.setSpinStopActive(true);
            }
            else
            {//停下來
                P_GameCtrl.instance.playerUI.setSpinStopActive(false);
            }
        }
        /// <summary>
        /// 尚未使用
        /// </summary>
        /// <param name="BetsText">下注</param>
        public void MainGameBets(string BetsText)
        {
        }
        /// <summary>
        /// 目前總押注額度顯示
        /// </summary>
        /// <param name="TotalBet">總押注顯示</param>
        public void MainGameTotalBet(string TotalBet)
        {
            // The odds values come from the server model's TotalBet. The TotalBet string is used
            // only for the bet label.
            long betMoney = G50ServerModel.inst._machineBonus.TotalBet;
            P_GameCtrl.instance.playerUI.upDataTotalBetTxt(TotalBet);

            //更新轮盘数值
            for (int i = 0; i < 20; i++)
            {
                // Assumes OddsTable and OddsTableText both hold at least 20 entries.
                float odd = G50MainGame.instance.mainGameDefine.OddsTable[i];
                float money = odd * (float)betMoney;
                // The cast truncates toward zero and "#,###" adds thousands separators, so odds
                // 2.5 × bet 500 gives "1,250". A zero amount formats as an empty string.
                G50MainGame.instance.mainGameUI.OddsTableText[i].text = ((int)money).ToString("#,###");
            }
        }
        /// <summary>
        /// 中獎时的获獎金額
        /// </summary>
        public void setMainGameWinMoney(long oldMoney = 0, long WINMoneyText = 0, float deltaTime = 0.3f)
        {
            GameObject winCoinObj = P_GameCtrl.instance.playerUI.getWinCoinObj();
            // Zero sets "0" at once without a tween. The no-argument call that G50WinLineCount
            // makes therefore clears the win display.
            if (WINMoneyText == 0)
            {
                winCoinObj.GetComponent<Text>().text = "0";
                return;
            }

            // Counts the win text from oldMoney to WINMoneyText over deltaTime seconds.
            G50TweenTxt.valueTo(winCoinObj, oldMoney, WINMoneyText, deltaTime, true);
        }
        /// <summary>鈔票累加數字（下注）</summary>
        public void setBetNowMoney()
        {
            GameObject coinTxt = P_GameCtrl.instance.playerUI.getCoinTxt();
            // Defaults the post-bet total to the current server balance. This value stands when no
            // deduction animation runs.
            G50ServerModel.inst._machineBonus.BetResultTotalPoint = G50ServerModel.inst._machineBonus.NowPoint;
            // When the previous LastFPoint covers the whole bet, the balance is not counted down.
            // Only LastFPoint advances to FPoint.
            if (G50ServerModel.inst._machineBonus.LastFPoint >= G50ServerModel.inst._machineBonus.TotalBet)
            {//中奖金额
                G50ServerModel.inst._machineBonus.LastFPoint = G50ServerModel.inst._machineBonus.FPoint;
                return;
            }           

            // Must be computed before LastFPoint is overwritten below. For example, LastPoint 1000
            // + LastFPoint 20 − TotalBet 50 = 970.
            long op = G50ServerModel.inst._machineBonus.LastPoint + G50ServerModel.inst._machineBonus.LastFPoint - G50ServerModel.inst._machineBonus.TotalBet;
            G50ServerModel.inst._machineBonus.LastFPoint = G50ServerModel.inst._machineBonus.FPoint;
            // Counts the balance down from LastPoint to the computed total (1000 → 970 in the
            // example), and setRoundMoney later reads that total.
            G50TweenTxt.valueTo(coinTxt, G50ServerModel.inst._machineBonus.LastPoint, op, 0.5f, true);
            G50ServerModel.inst._machineBonus.BetResultTotalPoint = op;
        }

        public void setRoundMoney()
        {
            GameObject coinTxt = P_GameCtrl.instance.playerUI.getCoinTxt();
            long old = G50ServerModel.inst._machineBonus.BetResultTotalPoint;
            // Takes the post-bet total that setBetNowMoney stored and keeps it in LastPoint.
            G50ServerModel.inst._machineBonus.LastPoint = old;
            // Counts from the updated LastPoint to the server's NowPoint. For example, 950 to 1100
            // shows the round's gain.
            G50TweenTxt.valueTo(coinTxt, G50ServerModel.inst._machineBonus.LastPoint, G50ServerModel.inst._machineBonus.NowPoint, 0.5f, true);
        }

        public void MainGameTableNo(string TableNo)
        {
            P_GameCtrl.instance.playerUI.upDataMachineNo(TableNo);
        }

        public void MainGameLedMessage(string[] LedMessageText)
        {
            // The marquee is found by object name, while award messages below are found by tag.
            // Both must be present in the scene.
            LedMessage led = GameObject.Find("MarqueeBackground").GetComponent<LedMessage>();
            led.AddLedMessageText(LedMessageText);
        }

        public void MainGameAwardMessage(string AwardMessageText)//顯示圖標中錦信息
        {
            LedMessage led = GameObject.FindWithTag("LedMessageText").GetComponent<LedMessage>();
            led.AddAwardMessage(AwardMessageText);
        }

        public void WinLine(int LineNo, bool LineOn)//啟動中獎線視頻及顯示
        {
            // A line is toggled only while an object named "MainGame" exists. LineNo indexes the
            // children of the "Lines"-tagged object.
            if (GameObject.Find("MainGame") != null && GameObject.FindWithTag("Lines") != null)
            {
                GameObject LineParent = GameObject.FindWithTag("Lines").transform.GetChild(LineNo).gameObject;
                LineParent.SetActive(LineOn);
            }
        }
        /// <summary>
        /// 目前spin按钮为空
        /// </summary>
        public void clickSpinBtnState()//啟動中停轉動Spin按釦
        {
        }
        /// <summary>
        /// 尚未使用
        /// </summary>
        /// <param name="isShow"></param>
        public void BetText(bool isShow)//隱藏頂部滾動公告
        {
            GameObject ToolTip = G50MainGame.instance.mainGameUI.Tooltip;
            if (ToolTip == null)
                return;

            // An empty BetString hides the tooltip whatever isShow says. Otherwise the text is
            // refreshed before visibility is applied.
            if (Model.inst.BetString == string.Empty)
            {
                ToolTip.SetActive(false);
                return;
            }
            ToolTip.transform.FindChild("Text").GetComponent<Text>().text = Model.inst.BetString;
            ToolTip.SetActive(isShow);
        }

        private void Awake()
        {
            inst = this;
        }

        private void Update()
        {

        }

    }
}
