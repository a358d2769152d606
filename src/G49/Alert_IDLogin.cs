/*
 * Login dialog that copies the ID and password fields into SPServerModel's _IDLogin as the player
 * types. Awake clears both stored values, so an earlier entry does not carry over. The login
 * button calls SPNetwork's DoEngineerLogin and then closes the alert, which destroys this panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49{
	public class Alert_IDLogin : MonoBehaviour {
		public static Alert_IDLogin inst;
		public InputField ID;
		public InputField PW;
		public Button DoSignup;
		public Button DoLogin;

		void Awake () {
			inst = this;
			AwakeSet ();

			SPServerModel.inst._IDLogin.PW = string.Empty;
			SPServerModel.inst._IDLogin.ID = string.Empty;
		}
		
		void Start () {		
			BTN_Listener ();

			DoListener();
		}
		void Update () {		
				
		}

		private void AwakeSet(){
			// Found by path under this panel, replacing any inspector assignment.
			ID = transform.FindChild ("ID/InputField").GetComponent <InputField>();
			PW = transform.FindChild ("PW/InputField").GetComponent <InputField> ();
			DoSignup = transform.FindChild ("BTN_0").GetComponent <Button> ();
			DoLogin = transform.FindChild ("BTN_1").GetComponent <Button> ();
		}

		private void DoListener(){
			ID.onValueChange.AddListener (delegate {
				DoID (ID);
			});
			PW.onValueChange.AddListener (delegate {
				DoPW (PW);
			});
		}

		/// <summary>
		/// With isSet false, stores the field's text in the model; with true, writes the stored
		/// value back into the field.
		/// </summary>
		private void DoPW(InputField input, bool isSet = false){
			if (!isSet) {
				SPServerModel.inst._IDLogin.PW = input.text;
			} else {
				input.text = SPServerModel.inst._IDLogin.PW;
			}
		}

		private void DoID(InputField input, bool isSet = false){
			if (!isSet) {
				SPServerModel.inst._IDLogin.ID = input.text;
			} else {
				input.text = SPServerModel.inst._IDLogin.ID;
			}
		}
		//---------Listener-----
			

			
		private void Signup(){
		}

		private void DoCloseWindow(){
			SPNetwork.instance.DoEngineerLogin ();
			Alert.inst.closeAlert ();
		}
			
		private void BTN_Listener(){
			DoLogin.onClick.AddListener(() => DoCloseWindow());
			DoSignup.onClick.AddListener(() => Signup());
		}

	}//end
}//end
