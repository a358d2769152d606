/*
 * Runs the keep-table panel shown when leaving a table. Awake finds the child controls; Start
 * wires the password, toggle, ticket and leave buttons. Update redraws the total time and the
 * ticket counters each frame from G50ServerModel._TableList. The ticket buttons change counts only
 * while the free-keep toggle is off. Each change goes through TicketCheck, which derives the Keep
 * mode from the counts, and then KeepTable_TotalHold, which computes TotalHold. The keep and
 * no-keep buttons then leave through the server, or straight to the lobby when offline.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class Alert_KeepTable : MonoBehaviour
    {
        public Transform Hud;
        public Transform ToggleField;
        public Transform ToggleFreeKeep;
        public Transform ToggleTicketKeep;
        public Transform KeepTicket;
        public Transform SuperKeepTicket;
        public Transform TotalKeepTime;

        public Transform Password;
        public InputField PasswordInput;

        public Toggle MyToggle0;
        public Toggle MyToggle1;

        public Button KeepBtnAdd;
        public Button KeepBtnRemove;

        public Button SuperKeepBtnAdd;
        public Button SuperKeepBtnRemove;


        public Button SendKeep;
        public Button SendNoKeep;
        public Button CloseWindow;

        void Awake()
        {
            AwakeSet();
        }

        // Use this for initialization
        void Start()
        {
            TablePW_Listener();
            Toggle_Listener();
            KeepBtnListener();
            BTN_Listener();
        }

        // Update is called once per frame
        void Update()
        {
            TotalKeepTime_Hud();
            KeepTicket_Hud();
            SuperKeepTicket_Hud();
        }

        /// <summary>
        /// Child names must match the prefab; a renamed child leaves a null Transform, and the next
        /// call on it throws.
        /// </summary>
        void AwakeSet()
        {
            Hud = transform.FindChild("Hud");

            KeepTicket = Hud.FindChild("KeepTicket");
            SuperKeepTicket = Hud.FindChild("SuperKeepTicket");
            TotalKeepTime = Hud.FindChild("TotalKeepTime");

            Password = Hud.FindChild("Password/InputField");
            PasswordInput = Password.GetComponent<InputField>();

            ToggleField = Hud.FindChild("ToggleGroup");
            ToggleFreeKeep = ToggleField.FindChild("freeRetainToggle");
            ToggleTicketKeep = ToggleField.FindChild("useRetainToggle");

            MyToggle0 = ToggleFreeKeep.GetComponent<Toggle>();
            MyToggle1 = ToggleTicketKeep.GetComponent<Toggle>();

            KeepBtnAdd = Hud.FindChild("+normal").GetComponent<Button>();
            KeepBtnRemove = Hud.FindChild("-normal").GetComponent<Button>();

            SuperKeepBtnAdd = Hud.FindChild("+super").GetComponent<Button>();
            SuperKeepBtnRemove = Hud.FindChild("-super").GetComponent<Button>();

            SendKeep = transform.FindChild("ConfirmExit").GetComponent<Button>();
            SendNoKeep = transform.FindChild("CancelExit").GetComponent<Button>();
            CloseWindow = transform.FindChild("returnGame").GetComponent<Button>();
        }

        void BTN_Listener()
        {
            //按保留按鈕
            SendKeep.onClick.AddListener(() => { BTN(true); });
            
            //不保留按鈕
            SendNoKeep.onClick.AddListener(() => { BTN(false); });

            CloseWindow.onClick.AddListener(() => { DoCloseWindow(); });
        }

        /// <summary>
        /// No-keep zeroes Keep, both ticket counts, PW and TotalHold before leaving; keep leaves
        /// the values the panel built.
        /// </summary>
        void BTN(bool isKeep)
        {
            Audio.inst.BTN_Click();
            if (!isKeep)
            {
                //不保留桌上的用戶資料
                G50ServerModel.inst._TableList.Keep = 0;

                G50ServerModel.inst._TableList.KeepCount = 0;
                G50ServerModel.inst._TableList.SuperKeepCount = 0;
                G50ServerModel.inst._TableList.PW = string.Empty;
                G50ServerModel.inst._TableList.TotalHold = 0;
            }

            //確定網路是否有斷線
            if (G50Network.instance.isNoNetwork() == false)
            {
                // Online, the exit goes through the server; offline, the state machine enters
                // "Lobby" directly.
                G50Network.instance.C2S_ExitTable();
            }
            else
            {
                Control.inst.FSM.Enter("Lobby");
            }

        }

        void DoCloseWindow()
        {
            Alert.inst.closeAlert();
            Audio.inst.BTN_Click();
        }

        void TablePW_Listener()
        {
            // Clears any earlier password so it is kept only if typed in this panel.
            G50ServerModel.inst._TableList.PW = string.Empty;
            PasswordInput.onValueChange.AddListener
            (
                (string a) => 
                {
                    TablePW(PasswordInput);
                }
            );
        }

        void TablePW(InputField input)
        {
            G50ServerModel.inst._TableList.PW = input.text;
        }

        /// <summary>
        /// 按開啟保留時，是否啟用機台室保留 或者保留券
        /// </summary>
        public void KeepToggle(bool isTicket = false)
        {
            // The two toggles are set opposite. Setting MyToggle0.isOn fires its onValueChanged,
            // and so ToggleChanged once Start has wired it.
            print("KeepToggle");
            MyToggle0.isOn = !isTicket;
            MyToggle1.isOn = isTicket;
        }

        void Toggle_Listener()
        {
            // Runs once at Start so the model matches the initial toggle; with free keep on,
            // counts become 0 and Keep becomes 1.
            ToggleChanged(MyToggle0);
            MyToggle0.onValueChanged.AddListener
            (
                (bool a) => 
                {
                    ToggleChanged(MyToggle0);
                }
            );
        }

        void ToggleChanged(Toggle FreeKeepToggle)
        {
            bool check = FreeKeepToggle.isOn;

            //按保留時會清掉所有維持時間券的按鍵
            if (check)
            {
                G50ServerModel.inst._TableList.KeepCount = 0;
                G50ServerModel.inst._TableList.SuperKeepCount = 0;
            }

            TicketCheck();
        }

        void KeepBtnListener()
        {
            KeepBtnAdd.onClick.AddListener(() => { KeepBtn(true); });
            KeepBtnRemove.onClick.AddListener(() => { KeepBtn(false); });

            SuperKeepBtnAdd.onClick.AddListener(() => { SuperKeepBtn(true); });
            SuperKeepBtnRemove.onClick.AddListener(() => { SuperKeepBtn(false); });
        }

        void KeepBtn(bool add)
        {
            // True means free keep is selected; then + and - change nothing, but TicketCheck still
            // runs.
            bool SwitchTicket = MyToggle0.isOn;
            float NowKeepTotal = G50ServerModel.inst._TableList.TotalHold;
            float TicketKeep = Model.inst.KeepTime;
            float MaxKeepTime = Model.inst.MaxKeepTime;
            int KeepNowCount = G50ServerModel.inst._TableList.KeepCount;
            int KeepTickets = G50ServerModel.inst._playerItem.KeepCount;
            
            if (!SwitchTicket)
            {
                if (add)
                {
                    bool isTicketEnough = KeepNowCount < KeepTickets;
                    // An add needs room under the cap and an unused owned ticket. With KeepTime
                    // 30, MaxKeepTime 120, TotalHold 90, 3 chosen of 5 owned: 90 + 30 <= 120 and 3
                    // < 5, so the count becomes 4. TotalHold is recomputed to 120, and the next
                    // press fails.
                    if (NowKeepTotal + TicketKeep <= MaxKeepTime && isTicketEnough)
                    {
                        G50ServerModel.inst._TableList.KeepCount++;
                    }
                }
                else
                {
                    // Removal stops at zero.
                    if (G50ServerModel.inst._TableList.KeepCount - 1 >= 0)
                    {
                        G50ServerModel.inst._TableList.KeepCount--;
                    }
                }
            }
            TicketCheck();
        }

        /// <summary>
        /// Same rules as KeepBtn, using SuperKeepTime and super tickets. TotalHold includes both
        /// kinds, so both share one cap.
        /// </summary>
        void SuperKeepBtn(bool add)
        {
            bool SwitchTicket = MyToggle0.isOn;
            float NowKeepTotal = G50ServerModel.inst._TableList.TotalHold;
            float TicketKeep = Model.inst.SuperKeepTime;
            float MaxKeepTime = Model.inst.MaxKeepTime;
            int SuperKeepNowCount = G50ServerModel.inst._TableList.SuperKeepCount;
            int SuperKeepTickets = G50ServerModel.inst._playerItem.SuperKeepCount;

            if (!SwitchTicket)
            {
                if (add)
                {
                    bool isTicketEnough = SuperKeepNowCount < SuperKeepTickets;
                    if (NowKeepTotal + TicketKeep <= MaxKeepTime && isTicketEnough)
                    {
                        G50ServerModel.inst._TableList.SuperKeepCount++;
                    }
                }
                else
                {
                    if (G50ServerModel.inst._TableList.SuperKeepCount - 1 >= 0)
                    {
                        G50ServerModel.inst._TableList.SuperKeepCount--;
                    }
                }
            }
            TicketCheck();
        }

        void TicketCheck()
        {
            int keepTicketsCount = G50ServerModel.inst._TableList.KeepCount;
            int superKeepTicketsCount = G50ServerModel.inst._TableList.SuperKeepCount;

            // Mode 1 means no tickets chosen (free keep), 2 normal only, 3 super only, 4 both. The
            // four branches cover every pair of counts; 0 is set only by BTN(false).
            if (keepTicketsCount == 0 && superKeepTicketsCount == 0)
            {
                G50ServerModel.inst._TableList.Keep = 1;
            }
            else if (keepTicketsCount != 0 && superKeepTicketsCount != 0)
            {
                G50ServerModel.inst._TableList.Keep = 4;
            }
            else if (keepTicketsCount != 0 && superKeepTicketsCount == 0)
            {
                G50ServerModel.inst._TableList.Keep = 2;
            }
            else if (keepTicketsCount == 0 && superKeepTicketsCount != 0)
            {
                G50ServerModel.inst._TableList.Keep = 3;
            }

            KeepTable_TotalHold();
        }

        void KeepTable_TotalHold()
        {
            int isTicket = G50ServerModel.inst._TableList.Keep;
            float normalCount = G50ServerModel.inst._TableList.KeepCount;
            float superCount = G50ServerModel.inst._TableList.SuperKeepCount;

            switch (isTicket)
            {
                case 0:
                    G50ServerModel.inst._TableList.TotalHold = 0;
                    break;
                case 1:
                    // Free time depends on VIP level: empty VIPLV gives FreeKeepTime, 1 to 9 gives
                    // VIP_FreeKeepTime, 10 and up gives SuperVIP_FreeKeepTime. A non-empty VIPLV
                    // that converts to 0 or less matches no branch, so TotalHold keeps its
                    // previous value.
                    if (G50ServerModel.inst._playerInfo.VIPLV.Length == 0)
                    {
                        G50ServerModel.inst._TableList.TotalHold = Model.inst.FreeKeepTime;
                    }
                    else
                    {
                        int vipLevel = pipe.StringToInt(G50ServerModel.inst._playerInfo.VIPLV);
                        if (vipLevel > 0 && vipLevel < 10)
                        {
                            G50ServerModel.inst._TableList.TotalHold = Model.inst.VIP_FreeKeepTime;
                        }
                        else if (vipLevel >= 10)
                        {
                            G50ServerModel.inst._TableList.TotalHold = Model.inst.SuperVIP_FreeKeepTime;
                        }
                    }
                    break;
                case 2:
                    G50ServerModel.inst._TableList.TotalHold = normalCount * Model.inst.KeepTime;
                    break;
                case 3:
                    G50ServerModel.inst._TableList.TotalHold = superCount * Model.inst.SuperKeepTime;
                    break;
                case 4:
                    // For example, 2 normal tickets at KeepTime 30 plus 1 super ticket at
                    // SuperKeepTime 60 give 120.
                    G50ServerModel.inst._TableList.TotalHold = normalCount * Model.inst.KeepTime + superCount * Model.inst.SuperKeepTime;
                    break;
            }
        }

        void TotalKeepTime_Hud()
        {
            float allKeep = G50ServerModel.inst._TableList.TotalHold;
            // Called from Update, so the label follows TotalHold every frame.
            TotalKeepTime.GetComponent<Text>().text = allKeep.ToString();
        }

        void KeepTicket_Hud()
        {
            int KeepNowCount = G50ServerModel.inst._TableList.KeepCount;

            string countResult = string.Empty;
            // Shows chosen over owned, for example "2 / 5".
            countResult += KeepNowCount.ToString();
            countResult += " / ";
            countResult += G50ServerModel.inst._playerItem.KeepCount.ToString();

            KeepTicket.GetComponent<Text>().text = countResult;
        }

        void SuperKeepTicket_Hud()
        {
            int superKeepNowCount = G50ServerModel.inst._TableList.SuperKeepCount;

            string countResult = string.Empty;
            countResult += superKeepNowCount.ToString();
            countResult += " / ";
            countResult += G50ServerModel.inst._playerItem.SuperKeepCount.ToString();

            SuperKeepTicket.GetComponent<Text>().text = countResult;
        }
    }
}
