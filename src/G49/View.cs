/*
 * Applies game data to the scene: lobby table tiles, the coin, bet, win and jackpot texts,
 * main-game effects, spin buttons, win lines and the marquee. Other scripts reach it through the
 * static inst set in Awake. Most methods forward a string to P_GameCtrl.instance.playerUI or
 * toggle objects on SPMainGame.instance.mainGameUI. The money methods animate counters with
 * SPTweenTxt and read or change the totals in SPServerModel.inst._machineBonus. Objects are found
 * by name or tag on each call, so they must exist when the call runs.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49{
    public class View : MonoBehaviour
    {
        public static View inst;

        void Awake() {
            inst = this;
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Fills the tile at TableIndex under the object named Table. The tile is renamed
        /// LobbyMachine plus the number minus one, e.g. "5" gives LobbyMachine4, and the time shows
        /// as hours and two-digit minutes, e.g. 1 and 5 give 1:05, with seconds ignored. LobbyState
        /// finds its tile by the LobbyTable tag, so both lookups must reach the same parent.
        /// </summary>
        public void LobbyTable(int TableIndex, int TableState, string TableName, string TableNickname = "", int TableTimeHR = 0, int TableTimeMin = 0, int TableTimeSec = 0)
        {
            //HR:TableTimeHR
            //MIN:TableTimeMin
            //SEC:TableTimeSec

            GameObject LobbyName = GameObject.Find("Table").transform.GetChild(TableIndex).gameObject;

            LobbyState(TableIndex, TableState);
            string HR = TableTimeHR.ToString();
            string MIN = TableTimeMin.ToString("D2");

            int TableNoToInt = pipe.StringToInt(TableName);
            string getStrName = "LobbyMachine" + (TableNoToInt - 1).ToString();
            LobbyName.name = getStrName;

            LobbyName.transform.FindChild("NO").GetComponent<Text>().text = TableName;
            LobbyName.transform.FindChild("Hold").FindChild("Time").GetComponent<Text>().text = HR + ":" + MIN;
            LobbyName.transform.FindChild("Name").GetComponent<Text>().text = TableNickname;

            // The nickname text is always written, but Model.inst.isLobbyShowName decides whether
            // it shows.
            LobbyName.transform.FindChild("Name").gameObject.SetActive(Model.inst.isLobbyShowName);
        }

        /// <summary>
        /// TableState 當Table0，1 = NULL, OPEN  2時是HOLD
        /// </summary>
        /// <param name="TableIndex"></param>
        /// <param name="LobbyState"></param>
        private void LobbyState(int TableIndex, int LobbyState)
        {
            GameObject LobbyStyle = GameObject.FindWithTag("LobbyTable").gameObject.transform.GetChild(TableIndex).gameObject;

            // State 1 shows Occupied, 2 shows Hold and 0 hides both. Any other value is logged and
            // leaves the icons as they were.
            switch (LobbyState)
            {
                case 0://null
                    LobbyStyle.transform.FindChild("Hold").gameObject.SetActive(false);
                    LobbyStyle.transform.FindChild("Occupied").gameObject.SetActive(false);
                    break;
                case 1://open
                    LobbyStyle.transform.FindChild("Hold").gameObject.SetActive(false);
                    LobbyStyle.transform.FindChild("Occupied").gameObject.SetActive(true);
                    break;
                case 2://hold
                    LobbyStyle.transform.FindChild("Occupied").gameObject.SetActive(false);
                    LobbyStyle.transform.FindChild("Hold").gameObject.SetActive(true);
                    break;
                default:
                    Debuger.Log(LobbyState);
                    break;
            }
        }

        public void LobbyPage(string pageNO, string pageEnd)
        {
        }


        public void LobbyLinkBonus(string LinkBonus)
        {
            P_GameCtrl.instance.playerUI.upDataJP(LinkBonus, 0);
        }
        /// <summary>
        /// 設置玩家身上的錢
        /// </summary>
        /// <param name="NowPoint"></param>
        public void LobbyNowPoint(string NowPoint)
        {
            P_GameCtrl.instance.playerUI.upDataCoinTxt(NowPoint);
        }

        public bool isLobbyMachineNeedSetup()
        {
            Transform t = GameObject.FindWithTag("LobbyTable").transform;
            // True when the LobbyTable-tagged parent holds exactly Model.inst.MachinePerPage
            // tiles.
            return t.childCount == Model.inst.MachinePerPage;
        }
        /// <summary>
        /// 讀取轉圈圈
        /// </summary>
        public void waitLoading() {
            // Each call spawns a new copy of the Resources prefab Lobby/waitLoading.
            Instantiate(Resources.Load("Lobby/waitLoading"));
        }


        //MainGame
        public void MainGameJackpot(string JackpotText) {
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
        /// <summary>
        /// TweenTthis func
        /// </summary>
        /// <param name="oldMoney"></param>
        /// <param name="WINMoneyText"></param>
        /// <param name="deltaTime"></param>
        public void setMainGameWinMoney(long oldMoney = 0, long WINMoneyText = 0, float deltaTime = 0.3f) {
            GameObject MyWinMoney = P_GameCtrl.instance.playerUI.getWinCoinObj();
            // A zero win writes "0" straight away. Otherwise the text counts from oldMoney to
            // WINMoneyText over deltaTime seconds.
            if (WINMoneyText == 0)
            {
                MyWinMoney.GetComponent<Text>().text = "0";
                return;

            }
            SPTweenTxt.valueTo(MyWinMoney, oldMoney, WINMoneyText, deltaTime, true);
        }

        public void setMoneyCount(long WINMoneyText, float deltaTime = 0.3f) {
            GameObject MyWinMoney = P_GameCtrl.instance.playerUI.getWinCoinObj();
            Text WinMoneyTxt = MyWinMoney.GetComponent<Text>();

            // The current text is parsed with thousands separators allowed, so "1,200" plus 300
            // tweens from 1200 to 1500. Text that is not a number makes long.Parse throw.
            long now = long.Parse(WinMoneyTxt.text, System.Globalization.NumberStyles.AllowThousands);

            SPTweenTxt.valueTo(MyWinMoney, now, now + WINMoneyText, deltaTime, true);
        }

        public void MainGameWinMoneyToNowMoney(long WinPoint, long NowPoint, float time = 0.8f) {

            GameObject MyWinMoney = P_GameCtrl.instance.playerUI.getWinCoinObj();
            if (WinPoint == 0)
            {
                MyWinMoney.GetComponent<Text>().text = "0";
                return;
            }

			GameObject MyNowPoint = P_GameCtrl.instance.playerUI.getCoinTxt();
            SPTweenTxt.valueTo(MyWinMoney, WinPoint, 0, time, true);
            // The win runs down to 0 while the balance rises to LastPoint, so LastPoint must
            // already include the win. E.g. LastPoint 10,000 and a win of 500 animate 500→0 and
            // 9,500→10,000.
            SPTweenTxt.valueTo(MyNowPoint, SPServerModel.inst._machineBonus.LastPoint - WinPoint, SPServerModel.inst._machineBonus.LastPoint, time, true);
        }

        public void addTotalMoney(long addMoney) {
            // With "#,##0", 1234567 shows as 1,234,567 and a total of 0 shows as 0.
            P_GameCtrl.instance.playerUI.upDataCoinTxt((SPServerModel.inst._machineBonus.NowPoint + addMoney).ToString("#,##0"));
            
        }

        public void setBetNowMoney(long _WinPoint) {
            GameObject MyBets = P_GameCtrl.instance.playerUI.getCoinTxt();

            // When FPoint covers TotalBet, only FPoint is reduced and the balance text is left as
            // it is.
            if (SPServerModel.inst._machineBonus.FPoint >= SPServerModel.inst._machineBonus.TotalBet)
            {
                SPServerModel.inst._machineBonus.FPoint -= SPServerModel.inst._machineBonus.TotalBet;
                return;
            }

            // endPoint is taken before FPoint is reduced. E.g. LastPoint 1,000, FPoint 30 and
            // TotalBet 50 give 980, and FPoint is then floored from -20 to 0.
            long endPoint = SPServerModel.inst._machineBonus.LastPoint + SPServerModel.inst._machineBonus.FPoint - SPServerModel.inst._machineBonus.TotalBet;

            SPServerModel.inst._machineBonus.FPoint -= SPServerModel.inst._machineBonus.TotalBet;

            if (SPServerModel.inst._machineBonus.FPoint <= 0) {
                SPServerModel.inst._machineBonus.FPoint = 0;
            }
            SPTweenTxt.valueTo(MyBets, SPServerModel.inst._machineBonus.LastPoint, endPoint, 0.5f, true);

        }

        public void MainGameTableNo(string TableNo) {
            P_GameCtrl.instance.playerUI.upDataMachineNo(TableNo);
        }

        public void showLineEffect(bool isOn) {
            SPMainGame.instance.mainGameUI.LineRedPoint.SetActive(isOn);

            SPMainGame.instance.mainGameUI.LineEffect.SetActive(isOn);
        }

        public void showWildBomb(bool isOn, int idx) {
            Vector3 nowPos = SPMainGame.instance.mainGameUI.WildBomb.transform.localPosition;
            float x = 0;

            // Keeps x and sets the local y by idx: 0→415, 1→300, 2→192, 3→72, anything else 0.
            if (idx == 0)
            {
                x = 415;
            }
            else if (idx == 1)
            {
                x = 300;
            }
            else if (idx == 2)
            {
                x = 192;
            }
            else if (idx == 3) {
                x = 72;
            }

            SPMainGame.instance.mainGameUI.WildBomb.transform.localPosition = new Vector3(nowPos.x, x, 0);

            SPMainGame.instance.mainGameUI.WildBomb.SetActive(isOn);

            // The bomb hides after 1.5 s whatever isOn was, and each call schedules another hide.
            Invoke("closeEffect", 1.5f);
        }

        void closeEffect() {
            SPMainGame.instance.mainGameUI.WildBomb.SetActive(false);
        }

        public void MainGameLedMessage(string[] LedMessageText)
        {
            LedMessage MyLedMessage = GameObject.Find("MarqueeBackground").GetComponent<LedMessage>();
            MyLedMessage.AddLedMessageText(LedMessageText);
        }

        public void MainGameAwardMessage(string AwardMessageText) {
            // This looks up by the LedMessageText tag rather than a name, so that tag must be on
            // the object carrying the LedMessage.
            LedMessage MyLedMessage = GameObject.FindWithTag("LedMessageText").GetComponent<LedMessage>();
            MyLedMessage.AddAwardMessage(AwardMessageText);
        }

        public void WinLine(int LineNo, bool LineOn)
        {
            // The line is toggled only while an object named MainGame exists.
            if (GameObject.Find("MainGame") != null && GameObject.FindWithTag("Lines") != null)
            {
                GameObject MyWinLine = GameObject.FindWithTag("Lines").transform.GetChild(LineNo).gameObject;
                MyWinLine.SetActive(LineOn);
            }
        }

        public void clickSpinBtnState() {

            P_GameCtrl.instance.playerUI.setSpinActive(false);
            P_GameCtrl.instance.playerUI.setSpinStopActive(true);
            P_GameCtrl.instance.playerUI.setSpinStopEnable(true);
        }

        public void resetBtnState() {
            // During auto-play the stop layout is kept, and otherwise spin is shown and enabled
            // with stop hidden.
            if (SPServerModel.inst._Auto.isAutoAndPlay) {
                return;
            }
            P_GameCtrl.instance.playerUI.setSpinActive(true);
            P_GameCtrl.instance.playerUI.setSpinStopActive(false);
            P_GameCtrl.instance.playerUI.setSpinEnable(true);
        }

        public void enterBonusGame(bool isOpen) {
            SPMainGame.instance.mainGameUI.rainbowParticle.SetActive(isOpen);
            float disY = 0;
            if (!isOpen)
            {
                disY = 20000;
            }
            // The run text keeps its y and goes to x 0 when open or x 20000 when closed.
            SPMainGame.instance.mainGameUI.runText.anchoredPosition = new Vector2(disY, SPMainGame.instance.mainGameUI.runText.GetComponent<RectTransform>().anchoredPosition.y);
        }

        public void isOpenListenBoxEffect(bool isOpen) {
            if (isOpen)
            {
                // The listen sound plays only on opening, while closing just hides the effect.
                Audio.inst.ListenSound();
            }
            SPMainGame.instance.mainGameUI.listenEffect.SetActive(isOpen);
        }

        public void JackpotCount(string JP_Point) {
        }
        public void BetText(bool isShow)
        { 
            GameObject MyBetText = SPMainGame.instance.mainGameUI.EFF_Bet;
            if (MyBetText == null) {
                return;
            }
            // An empty Model.inst.BetString hides the bet text whatever isShow is. Otherwise the
            // string goes into its Text child and isShow sets visibility.
            if (Model.inst.BetString == string.Empty)
            {
                MyBetText.SetActive(false);
                return;
            }
            MyBetText.transform.FindChild("Text").GetComponent<Text>().text = Model.inst.BetString;

            MyBetText.SetActive(isShow);
        }
    }
}
