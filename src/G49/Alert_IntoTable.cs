/*
 * Asks whether to return to the kept machine or take a new one: Confirm calls intoKeepTable,
 * Cancel calls intoNewTable, and close only dismisses the alert.
 */
using UnityEngine;
using UnityEngine.UI;
namespace G49{
	public class Alert_IntoTable : MonoBehaviour {
		void Awake () 
		{
			// KeepTable is zero-based, so a stored 0 is shown as machine 1.
			transform.FindChild ("machineTxt").GetComponent <Text> ().text = (SPServerModel.inst._TableList.KeepTable+1).ToString();
			transform.FindChild ("closeBtn").GetComponent<Button>().onClick.AddListener(() => onClickClse());
			transform.FindChild("ConfirmExit").GetComponent<Button>().onClick.AddListener(() => enterOld());
			transform.FindChild("CancelExit").GetComponent<Button>().onClick.AddListener(() => enterNew());
		}

		private void enterNew(){
			Debuger.Log ("進新桌");
			SPNetwork.instance.intoNewTable();

			Audio.inst.BTN_Click ();
		}

		private void enterOld(){
			Debuger.Log ("進保留");		
			SPNetwork.instance.intoKeepTable ();
			Audio.inst.BTN_Click ();
		}
		private void onClickClse(){
			Alert.inst.closeAlert ();
		}
	}
}
