/*
 * Runs a table-keep dialog whose widgets write straight into the shared
 * SPServerModel.inst._TableList record. The password field, a free-keep toggle and plus/minus
 * buttons for normal and super tickets update PW, KeepCount and SuperKeepCount. Every ticket or
 * toggle change then goes through TicketCheck, which derives Keep and then TotalHold. Awake must
 * resolve all child widgets before Start attaches listeners, because the listeners dereference
 * them. Update rereads the model every frame to refresh three text labels, so the labels also show
 * changes made to the model elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class Alert_KeepTable : MonoBehaviour
    {
        /// <summary>
        /// Root of the dialog's widgets. AwakeSet overwrites any Inspector value with the "Hud"
        /// child, and every later lookup in AwakeSet depends on this one succeeding.
        /// </summary>
        public Transform Hud;

        public Transform ToggleField;
        public Transform ToggleFreeKeep;
        public Transform ToggleTicketKeep;

        /// <summary>
        /// Label written each frame by KeepTicket_Hud as "selected / owned" normal tickets.
        /// </summary>
        public Transform KeepTicket;//5 / 10 普通
        /// <summary>
        /// Label written each frame by SuperKeepTicket_Hud as "selected / owned" super tickets.
        /// </summary>
        public Transform SuperKeepTicket;//5 / 10 super
        /// <summary>
        /// Label that shows TotalHold as a plain number.
        /// </summary>
        public Transform TotalKeepTime;
        public Transform Password;
        public InputField PasswordInput;

        /// <summary>
        /// Free-keep toggle. Only this toggle's state is read: while it is on, the ticket buttons
        /// change nothing, and turning it on clears both ticket counts.
        /// </summary>
        public Toggle MyToggle0;//0
        /// <summary>
        /// No listener is attached to this toggle. KeepToggle sets it together with MyToggle0.
        /// </summary>
        public Toggle MyToggle1;//1

        public Button KeepBtnAdd;
        public Button KeepBtnRemove;

        public Button SuperKeepBtnAdd;
        public Button SuperKeepBtnRemove;

        public Button SendKeep;
        public Button SendNoKeep;

        public Button CloseWindow;//"returnGame"

        #region BasicMethod

        /// <summary>
        /// Children are resolved here, before any Start runs, so the listeners attached in Start
        /// find every field already set.
        /// </summary>
        void Awake()
        {
            AwakeSet();
        }

        void Start()
        {
            // TablePW_Listener clears the stored password before listening. Toggle_Listener runs
            // ToggleChanged once, so Keep and TotalHold are derived from the initial toggle state
            // before the user touches anything.
            TablePW_Listener();
            Toggle_Listener();
            KeepBtnListener();
            BTN_Listener();
        }

        void Update()
        {
            // Polled every frame rather than on change, with one GetComponent<Text> call per
            // label.
            TotalKeepTime_Hud();
            KeepTicket_Hud();
            SuperKeepTicket_Hud();
        }

        #endregion

        #region Init
        /// <summary>
        /// Children are found by hierarchy name. The three exit buttons sit directly under this
        /// transform, not under Hud.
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

        #region BTN
        /// <summary>
        /// BTN
        /// </summary>
        void BTN_Listener()
        {
            //ConfirmExit
            SendKeep.onClick.AddListener(() =>
            {
                BTN(true);
            });
            //CancelExit
            SendNoKeep.onClick.AddListener(() =>
            {
                BTN(false);
            });
            //returnGame
            CloseWindow.onClick.AddListener(() =>
            {
                DoCloseWindow();
            });
        }

        /// <summary>
        /// Shared handler for confirm (true) and cancel (false). On cancel, Keep, both counts, PW
        /// and TotalHold are zeroed so the exit carries no keep request. Keep 0 is a value
        /// TicketCheck never produces, and KeepTable_TotalHold maps it to zero hold. When the
        /// network is available the exit request is sent; otherwise the state machine enters
        /// "Lobby" directly.
        /// </summary>
        void BTN(bool isKeep)
        {
            Audio.inst.BTN_Click();
            if (!isKeep)
            {
                // KeepReset
                SPServerModel.inst._TableList.Keep = 0;
                SPServerModel.inst._TableList.KeepCount = 0;
                SPServerModel.inst._TableList.SuperKeepCount = 0;
                SPServerModel.inst._TableList.PW = string.Empty;
                SPServerModel.inst._TableList.TotalHold = 0;
            }
            if (!SPNetwork.instance.isNoNetwork())
            {
                SPNetwork.instance.C2S_ExitTable();
            }
            else
            {
                Control.inst.FSM.Enter("Lobby");
            }
        }

        /// <summary>
        /// Closes the dialog without sending anything and without touching the model fields.
        /// </summary>
        void DoCloseWindow()
        {
            Alert.inst.closeAlert();
            Audio.inst.BTN_Click();
        }
        #endregion

        #region PW

        /// <summary>
        /// Clears any password left from a previous table before edits are reported. The field's
        /// own text is not cleared, so the model stays empty until the user types.
        /// </summary>
        void TablePW_Listener()
        {
            SPServerModel.inst._TableList.PW = string.Empty;
            // The lambda ignores its argument and rereads the whole field text on every edit.
            PasswordInput.onValueChange.AddListener((a) =>
            {
                TablePW(PasswordInput);
            });
        }

        void TablePW(InputField input)
        {
            SPServerModel.inst._TableList.PW = input.text;
        }
        #endregion

        /// <summary>
        /// Puts the two toggles in opposite states: isTicket false selects free keep. Setting
        /// MyToggle0.isOn to a different value fires its onValueChanged listener, which runs
        /// ToggleChanged.
        /// </summary>
        public void KeepToggle(bool isTicket = false)
        {
            print("KeepToggle");
            MyToggle0.isOn = !isTicket;
            MyToggle1.isOn = isTicket;
        }

        /// <summary>
        /// ToggleChanged is called once directly because onValueChanged only fires on later
        /// changes.
        /// </summary>
        void Toggle_Listener()
        {
            ToggleChanged(MyToggle0);
            MyToggle0.onValueChanged.AddListener((a) =>
            {
                ToggleChanged(MyToggle0);
            });
        }

        /// <summary>
        /// Turning free keep on discards any selected tickets; turning it off leaves the counts as
        /// they are and only rederives Keep. Example: counts 2 and 1, toggle turned on, both become
        /// 0, Keep becomes 1 and TotalHold becomes the free-keep time.
        /// </summary>
        void ToggleChanged(Toggle FreeKeepToggle)
        {
            bool isOn = FreeKeepToggle.isOn;
            if (isOn)
            {

                SPServerModel.inst._TableList.KeepCount = 0;
                SPServerModel.inst._TableList.SuperKeepCount = 0;
            }
            TicketCheck();
        }
        /// <summary>
        /// 添加/移除泡泡
        /// </summary>
        #region Add&Remove Bar

        void KeepBtnListener()
        {
            //keep normal & super
            KeepBtnAdd.onClick.AddListener(() =>
            {
                KeepBtn(true);
            });
            KeepBtnRemove.onClick.AddListener(() =>
            {
                KeepBtn(false);
            });
            SuperKeepBtnAdd.onClick.AddListener(() =>
            {
                SuperKeepBtn(true);
            });
            SuperKeepBtnRemove.onClick.AddListener(() =>
            {
                SuperKeepBtn(false);
            });
        }

        /// <summary>
        /// Adds or removes one normal ticket, only while free keep is off. Adding needs the
        /// selected count below the owned count and TotalHold plus one KeepTime within MaxKeepTime.
        /// Example: TotalHold 20, KeepTime 10, Max 30, 1 of 3 selected: 30 &lt;= 30, so the count
        /// becomes 2; the next press gives 40 &gt; 30 and is refused. With both counts at zero,
        /// TotalHold holds the free-keep time, so the first add is measured against that. Removing
        /// stops at zero, and TicketCheck runs even when nothing changed.
        /// </summary>
        void KeepBtn(bool add)
        {
            bool ToggleFreeKeep = MyToggle0.isOn;
            float TotalKeepTime = SPServerModel.inst._TableList.TotalHold;
            float KeepTime = Model.inst.KeepTime;
            float MaxKeepTime = Model.inst.MaxKeepTime;
            // Despite its name, this holds the currently selected count, not a limit.
            int MaxTicket = SPServerModel.inst._TableList.KeepCount;
            int HaveTicket = SPServerModel.inst._playerItem.KeepCount;

            if (!ToggleFreeKeep)
            {
                if (add)
                {
                    bool Ticket = MaxTicket < HaveTicket;
                    if (TotalKeepTime + KeepTime <= MaxKeepTime && Ticket)
                    {
                        SPServerModel.inst._TableList.KeepCount++;
                    }
                }
                else
                {
                    if ((SPServerModel.inst._TableList.KeepCount - 1) >= 0)
                    {
                        SPServerModel.inst._TableList.KeepCount--;
                    }
                }
            }
            TicketCheck();
        }

        /// <summary>
        /// Same rules as KeepBtn, using SuperKeepTime and the super counts. Both buttons check the
        /// one MaxKeepTime against the shared TotalHold, so normal and super tickets draw on a
        /// single time budget.
        /// </summary>
        void SuperKeepBtn(bool add)
        {
            bool ToggleFreeKeep = MyToggle0.isOn;
            float TotalKeepTime = SPServerModel.inst._TableList.TotalHold;
            float SuperKeepTime = Model.inst.SuperKeepTime;
            float MaxKeepTime = Model.inst.MaxKeepTime;
            int MaxTicket = SPServerModel.inst._TableList.SuperKeepCount;
            int HaveTicket_S = SPServerModel.inst._playerItem.SuperKeepCount;

            if (!ToggleFreeKeep)
            {
                if (add)
                {
                    bool Ticket_S = MaxTicket < HaveTicket_S;
                    if (TotalKeepTime + SuperKeepTime <= MaxKeepTime && Ticket_S)
                    {
                        SPServerModel.inst._TableList.SuperKeepCount++;
                    }
                }
                else
                {
                    if ((SPServerModel.inst._TableList.SuperKeepCount - 1) >= 0)
                    {
                        SPServerModel.inst._TableList.SuperKeepCount--;
                    }
                }
            }
            TicketCheck();
        }

        #endregion

        /// <summary>
        /// Derives Keep from which counts are nonzero: neither gives 1, normal only 2, super only
        /// 3, both 4. The branches cover every combination, so Keep always ends as one of these.
        /// TotalHold is recomputed last because it reads Keep.
        /// </summary>
        void TicketCheck()
        {
            int keep = SPServerModel.inst._TableList.KeepCount;
            int superKeep = SPServerModel.inst._TableList.SuperKeepCount;
            if (keep == 0 && superKeep == 0)
            {
                SPServerModel.inst._TableList.Keep = 1;
            }
            else
            {
                if (keep != 0 && superKeep != 0)
                {
                    SPServerModel.inst._TableList.Keep = 4;
                }
                else
                {
                    if (keep != 0 && superKeep == 0)
                    {
                        SPServerModel.inst._TableList.Keep = 2;
                    }
                    else
                    {
                        if (keep == 0 && superKeep != 0)
                        {
                            SPServerModel.inst._TableList.Keep = 3;
                        }
                    }
                }
            }
            KeepTable_TotalHold();
        }

        /// <summary>
        /// Maps Keep to a hold time. 0 gives zero; 1 gives a free-keep time chosen by VIP level; 2,
        /// 3 and 4 multiply each count by its per-ticket time and sum the results. Any other value
        /// leaves TotalHold unchanged. Example: 2 normal at KeepTime 10 plus 1 super at
        /// SuperKeepTime 30 gives Keep 4 and 50.
        /// </summary>
        void KeepTable_TotalHold()
        {
            int KeepType = SPServerModel.inst._TableList.Keep;
            // Counts are read as float so the products below are float hold times.
            float KeepCount = SPServerModel.inst._TableList.KeepCount;
            float SuperKeepCount = SPServerModel.inst._TableList.SuperKeepCount;
            switch (KeepType)
            {
                case 0:
                    {
                        SPServerModel.inst._TableList.TotalHold = 0;
                        break;
                    }
                // An empty VIPLV, or a parsed level of 0 or below, uses FreeKeepTime. Levels 1 to
                // 9 use VIP_FreeKeepTime, and 10 or above use SuperVIP_FreeKeepTime.
                case 1:
                    {
                        //含VIP
                        if (SPServerModel.inst._playerInfo.VIPLV.Length == 0)
                        {
                            SPServerModel.inst._TableList.TotalHold = Model.inst.FreeKeepTime;
                        }
                        else
                        {
                            int vipLv = pipe.StringToInt(SPServerModel.inst._playerInfo.VIPLV);
                            if (vipLv > 0 && vipLv < 10)
                            {
                                SPServerModel.inst._TableList.TotalHold = Model.inst.VIP_FreeKeepTime;
                            }
                            else if (vipLv >= 10)
                            {
                                SPServerModel.inst._TableList.TotalHold = Model.inst.SuperVIP_FreeKeepTime;
                            }
                            else
                            {
                                SPServerModel.inst._TableList.TotalHold = Model.inst.FreeKeepTime;
                            }
                        }
                        break;
                    }
                case 2:
                    {
                        //一般泡泡
                        SPServerModel.inst._TableList.TotalHold = KeepCount * Model.inst.KeepTime;
                        break;
                    }
                case 3:
                    {
                        //超涷泡泡
                        SPServerModel.inst._TableList.TotalHold = SuperKeepCount * Model.inst.SuperKeepTime;
                        break;
                    }
                case 4:
                    {
                        //混涷
                        SPServerModel.inst._TableList.TotalHold = KeepCount * Model.inst.KeepTime +
                            SuperKeepCount * Model.inst.SuperKeepTime;
                        break;
                    }
            }
        }

        void TotalKeepTime_Hud()
        {
            float i = SPServerModel.inst._TableList.TotalHold;
            TotalKeepTime.GetComponent<Text>().text = i.ToString();
        }

        /// <summary>
        /// Example: 2 selected and 5 owned display as "2 / 5".
        /// </summary>
        void KeepTicket_Hud()
        {
            int i = SPServerModel.inst._TableList.KeepCount;
            string cache = string.Empty;
            cache += i.ToString();
            cache += " / ";
            cache += SPServerModel.inst._playerItem.KeepCount.ToString();
            KeepTicket.GetComponent<Text>().text = cache;
        }

        void SuperKeepTicket_Hud()
        {
            int i = SPServerModel.inst._TableList.SuperKeepCount;
            string cache = string.Empty;
            cache += i.ToString();
            cache += " / ";
            cache += SPServerModel.inst._playerItem.SuperKeepCount.ToString();
            SuperKeepTicket.GetComponent<Text>().text = cache;
        }
        #endregion
    }
}
