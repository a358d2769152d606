/*
 * Collects a table password and then either joins the table or cancels. Awake finds the child
 * controls and clears the password kept in G50ServerModel. Start then wires the buttons and the
 * input field. Every edit copies the field's text into that shared model, so the join request goes
 * out with the stored value already in place. Both cancel and close wipe the stored value before
 * hiding the alert.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50 {
    /// <summary>
	/// 表台密碼Alert
	/// </summary>
    public class Alert_TablePW : MonoBehaviour {
        public InputField PW;
        public Button GoTable;
        public Button CancelTable;
        public Button CloseBtn;

        private void Awake() {
            // The lookups must run before Start, because the listeners added there use these
            // references.
            AwakeSet();
            // Clears any password left from an earlier table, so an empty entry does not reuse it.
            G50ServerModel.inst._TableList.PW = string.Empty;
        }

        private void Start() {
            BTN_Listener();
            DoListener();
        }

        private void AwakeSet() {
            PW = transform.FindChild("Hud/Password/InputField").GetComponent<InputField>();
            GoTable = transform.FindChild("ConfirmExit").GetComponent<Button>();
            CancelTable = transform.FindChild("CancelExit").GetComponent<Button>();
            CloseBtn = transform.FindChild("returnGame").GetComponent<Button>();
        }

        private void DoListener() {
            // Fires on every keystroke, so the model always holds the field's current text and
            // needs no read on confirm.
            PW.onValueChange.AddListener((a) => { DoPW(PW); });
        }

        private void DoPW(InputField input) {
            G50ServerModel.inst._TableList.PW = input.text;
        }

        private void DoGoTable() {
            // The password is not read here; the join request goes out with whatever the input
            // listener last stored.
            G50Network.instance.C2S_IntoTable();
            Alert.inst.AlertOn(false);
        }

		private void Exit(){
			// Cleared first, so a cancelled password does not linger in the shared model.
			G50ServerModel.inst._TableList.PW = string.Empty;
            Alert.inst.AlertOn(false);
        }

        private void BTN_Listener() {
            GoTable.onClick.AddListener(() => { DoGoTable(); });
            CancelTable.onClick.AddListener(() => { Exit(); });
            CloseBtn.onClick.AddListener(() => { Exit(); });

        }
    }
}
