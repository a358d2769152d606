/*
 * Runs a single modal dialog layer: a BG blocker plus an AlertParent holder. AlertEmbed fills the
 * holder with one prefab from MessageBoxList, chosen by msgTyp. Each embed first destroys whatever
 * is already there. A msgTxet other than Null is stored in nowMsg and passed to the new panel's
 * Alert_ConfirmBox to pick its text. closeAlert hides both objects and empties the holder; the
 * shortcut methods call AlertEmbed with a fixed type and message.
 */
using UnityEngine;

namespace G49{
	public class Alert : MonoBehaviour {
		/// <summary>
		/// 訊息種類
		/// </summary>
		public enum msgTyp{
			Info=0,
			ConfirmBox, 
			IntoTable,
			KeepTable,
			TablePw,
			Login,
			IDLogin,
		}
		/// <summary>
		/// 訊息內容
		/// </summary>
		public enum msgTxet{
			Null=0,
			WrongNumber,//1
			TableFull,//2
			TablePlaying,//3
			TableHold,//4
			Disconnected,//5
			NoMoney,//6
			Exit,//7
			ReturnLobbyGetMoney,//8
		}

		public static Alert inst;
		public Transform BG;//關窗戶
		public Transform Parent;//子窗戶

		public Transform MyInstance;//目前新增視窗置顏

		/// <summary>
		/// 紀錄現在訊息
		/// </summary>
		msgTxet nowMsg;
		/// <summary>
		/// Indexed by msgTyp, so the element order must follow the enum: 0 Info, 1 ConfirmBox, and
		/// so on.
		/// </summary>
		public GameObject[] MessageBoxList;//套版視窗

		void Awake(){
			inst = this;
			Alert_Set();
		}
		void Start () {
			nowMsg = msgTxet.Null;
		}

		void Alert_Set(){
			BG = transform.FindChild ("BG").transform;
			Parent = transform.FindChild ("AlertParent").transform;
		}

		public bool isInfo(){
			// Embedded panels are named Embed_ plus the prefab name, so this matches a panel made
			// from a prefab named Panel_Info.
			bool ff = Parent.FindChild ("Embed_Panel_Info") != null;
			return ff;
		}







		//關開視窗
		public void AlertOn(bool On=false){
			BG.gameObject.SetActive (On);
			Parent.gameObject.SetActive (On);

			if(!On){
				AlertEmpty ();
			}
			
		}

		//清空視窗
		public void AlertEmpty(){
			for (int i=0; i<Parent.childCount; i++) {
				GameObject child = Parent.GetChild (i).gameObject;
				// Destroy takes effect at the end of the frame, so the children keep their places
				// and indexing by i skips none.
				Destroy (child);
			}
			nowMsg = msgTxet.Null;
		}

		//關閉視窗
		public void closeAlert(){
			AlertOn (false);
		}

		//嵌入視窗

		public void AlertEmbed(msgTyp panel, bool On=true, msgTxet msg=0){	
			AlertEmpty ();
			if(On){
				GameObject Embed_Panel = GameObject.Instantiate (MessageBoxList [(int)panel]) as GameObject;
				Embed_Panel.transform.name = "Embed_" + MessageBoxList [(int)panel].name ;			
				Embed_Panel.GetComponent<Transform> ().SetParent (Parent,false);
				MyInstance = Embed_Panel.transform;
			}	

			// Any message other than Null needs a ConfirmBox-type panel, because the message is
			// handed to Alert_ConfirmBox.
			if (msg == msgTxet.Null) {
					AlertOn (On);
				return;
			} else {
				nowMsg = msg;
				MyInstance.GetComponent <Alert_ConfirmBox>().setMsgString(msg);

				BG.gameObject.SetActive (On);
				Parent.gameObject.SetActive (On);		
			}
		}
			


		public void TablePW(){
			AlertEmbed (msgTyp.TablePw);
		}
		public void WrongNumber(){
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.WrongNumber);
		}
		public void TableFull(){
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.TableFull);
		}
		public void TablePlaying(){
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.TablePlaying);
		}
		public void TableHold(){
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.TableHold);
		}
		public void Disconnected(){
			// Skips rebuilding while a disconnect notice is showing; nowMsg goes back to Null when
			// the alert is emptied, so a later disconnect shows again.
			if (nowMsg == msgTxet.Disconnected) {
				return;
			}
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.Disconnected);
		}
		public void NoMoney(){
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.NoMoney);
		}
		public void Exit(){
			AlertEmbed (msgTyp.ConfirmBox, true, msgTxet.Exit);
		}
	}


		
}//end of namespace
