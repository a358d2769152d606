/*
 * Password prompt shown before entering a table. Typed text is copied into
 * SPServerModel.inst._TableList.PW on each edit. Confirm sends the enter-table request and hides
 * the alert, while cancel and close both clear PW and hide it. Awake empties PW so a password from
 * an earlier prompt is not sent again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class Alert_TablePW : MonoBehaviour
    {
        public InputField PW;
        public Button GoTable;
        public Button CancelTable;
        public Button CloseBtn;

        void Awake()
        {
            AwakeSet();
            SPServerModel.inst._TableList.PW = string.Empty;
        }

        void Start()
        {
            BTN_Listener();
            DoListener();
        }

        void AwakeSet()
        {
            PW = transform.FindChild("Hud/Password/InputField").GetComponent<InputField>();
            GoTable = transform.FindChild("ConfirmExit").GetComponent<Button>();
            CancelTable = transform.FindChild("CancelExit").GetComponent<Button>();
            CloseBtn = transform.FindChild("returnGame").GetComponent<Button>();
        }

        void DoListener()
        {
            PW.onValueChange.AddListener((a) =>
            {
                DoPW(PW);
            });
        }

        void DoPW(InputField input)
        {
            SPServerModel.inst._TableList.PW = input.text;
        }

        /// <summary>
        /// PW stays in the model, so the request carries whatever was last typed. The alert is
        /// hidden right after sending, without waiting for a reply.
        /// </summary>
        void DoGoTable()
        {
            SPNetwork.instance.C2S_IntoBAR();
            Alert.inst.AlertOn(false);
        }

        /// <summary>
        /// Used by both the cancel and close buttons.
        /// </summary>
        void Exit()
        {
            SPServerModel.inst._TableList.PW = string.Empty;
            Alert.inst.AlertOn(false);
        }


        void BTN_Listener()
        {
            GoTable.onClick.AddListener(() =>
            {
                DoGoTable();
            });
            CancelTable.onClick.AddListener(() =>
            {
                Exit();
            });
            CloseBtn.onClick.AddListener(() =>
            {
                Exit();
            });
        }
    }
}
