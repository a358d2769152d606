/*
 * Runs the confirm dialog that Alert embeds. setMsgString stores which msgTxet it shows and turns
 * on the matching text image. Each of the three buttons either closes the alert or quits the
 * application. Exit quits only on confirm, while Disconnected quits on every button, so that
 * notice cannot be dismissed back into the game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49{
	/// <summary>
	/// 重開或出場視窗
	/// </summary>
	public class Alert_ConfirmBox : MonoBehaviour {
		
		/// <summary>
		/// Indexed by msgTxet value, e.g. TableFull (2) shows element 2; null slots are skipped
		/// with a warning.
		/// </summary>
		public GameObject[] MsgList;//此視窗上下文圖
		private Alert.msgTxet Msg;

		void Awake () {

			transform.FindChild ("CloseBtn").GetComponent<Button> ().onClick.AddListener(() => DoCloseWindow());
			transform.FindChild ("ConfirmExit").GetComponent<Button> ().onClick.AddListener(() => onClickEnter());
			transform.FindChild ("CancelExit").GetComponent<Button> ().onClick.AddListener(() => onClickCancel());
		}		

		/// <summary>
		/// uu= Alert idx 內容
		/// </summary>
		/// <param name="msgIdx">Msg idx.</param>
		public void setMsgString(Alert.msgTxet msgIdx){
			Msg = msgIdx;
			foreach (GameObject go in MsgList) {
				if (go!= null) {
					go.SetActive (false);
					// Turned back on after each hide, so the chosen image ends up active wherever
					// it sits in the list.
					if (MsgList[(int)msgIdx] != null)
						MsgList[(int)msgIdx].SetActive (true);
				} else {//go為null時
					Debug.LogWarning("沒有這個訊息圖片 MsgIdx : "+ (int)msgIdx);
					continue;
				}
			}	
		}

		private void onClickEnter(){
			Audio.inst.BTN_Click ();

			if (Msg == Alert.msgTxet.Exit) {
				DoQuit ();//確定離開大廳
				return;
			} else if (Msg == Alert.msgTxet.Disconnected) {
				DoQuit ();//離開遊戲
				return;
			}


			Alert.inst.closeAlert ();
		}
		private void onClickCancel(){
			Audio.inst.BTN_Click ();

			//確定離開大廳 =右 =>取消按鈕 立即開始換H5 (離開大廳另作)
			if(Msg == Alert.msgTxet.Disconnected){	
				DoQuit ();//離開遊戲
				return;
			}			
		
			Alert.inst.closeAlert ();
		}

		private void DoCloseWindow(){
			Audio.inst.BTN_Click ();
			//確定離開大廳 =右 =>取消按鈕 立即開始換H5 (離開大廳另作)
			if(Msg == Alert.msgTxet.Disconnected){
				DoQuit ();//離開遊戲
				return;
			}

			
			Alert.inst.closeAlert ();
		}

		private void DoQuit(){
			Audio.inst.BTN_Click ();
			Application.Quit();
		}
		/// <summary>
		/// 隱藏關閉鍵
		/// </summary>
		/// <param name="isClose">If set to <c>true</c> is close.</param>
		public void isCloseBTN(bool isClose){
			transform.FindChild ("CloseBtn").gameObject.SetActive (isClose);
		}
	}
}//end
