/*
 * Shows a full-screen win counter. CommCountScreen picks one of four panels under InFocus. With
 * SetAct true it shows that panel over the SlotRun mask, restarts its animation and movie, and
 * tweens a number from 0 to the win amount; iTween reports back through CommCountUpate,
 * CountUpStart and CountUpEnd. A call with SetAct false plays the panel's Close trigger and hides
 * the mask and panel a second later. All of these share the panel kept in CountTemp, so a close
 * must match the open before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
namespace STRIPPER
{
	/// <summary>
	//遊戲結果的全螢幕顯示
	/// </summary>

	public class MainGameResultWindow : MonoBehaviour
	{
		
		long CountNumberTemp;
		/// <summary>
		/// Panel chosen by the last CommCountScreen call; a name that matches no case leaves the
		/// earlier panel here.
		/// </summary>
		GameObject CountTemp;

		public float CommCountScreen (string CountName, bool SetAct, long CountNumber = 0, float CountupStartTime = 0,int MovieNum = 0)
		{
			float CountTime = 4.0f;
			GameObject Mask = GameObject.Find ("SlotRun").transform.FindChild ("Mask").gameObject;

			switch (CountName) {
			case "Jackpot":
				CountTemp = GameObject.Find ("InFocus").transform.FindChild ("Count_Jackpot").gameObject;
				break;
			case "BigWin":
				CountTemp = GameObject.Find ("InFocus").transform.FindChild ("Count_BigWin").gameObject;
				break;
			case "MegaWin":
				CountTemp = GameObject.Find ("InFocus").transform.FindChild ("Count_MegaWin").gameObject;
				break;
			case "BonusWin":
				CountTemp = GameObject.Find ("InFocus").transform.FindChild ("Count_BonusWin").gameObject;
				break;
			}

			if (SetAct) {

				Mask.SetActive (SetAct);
				CountTemp.SetActive (SetAct);
				// Rebind resets the Animator, so a reopened panel plays its intro from the start
				// again.
				CountTemp.GetComponent<Animator> ().Rebind ();
				CountTemp.GetComponent<StripperMovieCtrl> ().PcMoviePlay (MovieNum);

				Audio.inst.CountBoard ();
				Audio.inst.CountBoard_Laugh ();

				iTween.ValueTo (gameObject, iTween.Hash ("from", 0, "to", (double)CountNumber,
					"loopType", "none", "easeType", "easeInCirc",
					"onupdate", "CommCountUpate",
					"delay", CountupStartTime,
					"time", CountTime,
					"onstart", "CountUpStart",
					"oncomplete", "CountUpEnd", "onCompleteTarget", gameObject));

			} else {

				CountTemp.GetComponent<Animator> ().SetTrigger ("Close");
				StartCoroutine (CountScreenisOver (Mask));

			}

			// Tells the caller how long to wait, e.g. CountupStartTime 1 gives 4 + 1 + 0.7 = 5.7
			// seconds.
			return CountTime + CountupStartTime + 0.7f; //因為目前設定0.4會消失，故0.7
		}



		void CommCountUpate (double countUp)
		{
			// N0 rounds to a whole number with group separators, e.g. 1234567.6 becomes 1,234,568.
			CountTemp.transform.FindChild ("Text").GetComponent<Text> ().text = countUp.ToString ("N0");
		}

		void CountUpStart ()
		{
			Audio.inst.Gold ();
		}

		void CountUpEnd ()
		{
			Audio.inst.StopGold ();
		}

		IEnumerator CountScreenisOver (GameObject Mask)
		{
			yield return new WaitForSeconds (1.0f);


			Mask.SetActive (false);
			CountTemp.SetActive (false);

			StopCoroutine ("CountScreenisOver");	
		}
	}

}
