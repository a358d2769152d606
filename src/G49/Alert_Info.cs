/*
 * Paged help panel. Awake collects each child of Page as a page and the first child of each
 * PageNum child as its indicator light, then wires the close and arrow buttons. SavePage holds the
 * index of the page shown. An arrow hides the current page and light, moves one step with
 * wrap-around at either end, and then shows the new pair.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G49{
	public class Alert_Info : MonoBehaviour {
		public List<GameObject> PageImage = new List<GameObject>(); 
		public List<GameObject> PageLight = new List<GameObject>(); 
		private int SavePage;

		void Awake () {
			GameObject GoAge = transform.FindChild ("Page").gameObject;
			for (int i = 0; i < GoAge.transform.childCount; i++) {
				PageImage.Add (GoAge.transform.GetChild (i).gameObject);
			}

			GameObject GoLight = transform.FindChild ("PageNum").gameObject;
			// The two lists are indexed together, so PageNum needs at least as many children as
			// Page.
			for (int i=0; i<GoLight.transform.childCount; i++) {
				PageLight.Add (GoLight.transform.GetChild (i).GetChild (0).gameObject);
			}

			transform.FindChild ("CloseBtn").GetComponent <Button> ().onClick.AddListener(() => onClickClse());
			transform.FindChild ("RightBtn").GetComponent <Button> ().onClick.AddListener(() => NextPage());
			transform.FindChild ("LeftBtn").GetComponent <Button> ().onClick.AddListener(() => LastPage());

			SavePage = default (int);
		}

		private void onClickClse(){
			Alert.inst.closeAlert ();
		}

		public void NextPage(){
			if (SavePage < PageImage.Count - 1) {
				PageImage[SavePage].SetActive (false);
				PageLight [SavePage].SetActive (false);
				SavePage ++;
				PageImage[SavePage].SetActive (true);
				PageLight [SavePage].SetActive (true);
			} else {
				// Wraps from the last page to the first, e.g. with 3 pages index 2 goes to 0.
				PageImage[SavePage].SetActive (false);
				PageLight [SavePage].SetActive (false);
				SavePage = 0;
				PageImage[SavePage].SetActive (true);
				PageLight [SavePage].SetActive (true);
			}
		}

		public void LastPage(){
			if (SavePage>0) {
				PageImage[SavePage].SetActive (false);
				PageLight [SavePage].SetActive (false);
				SavePage --;
				PageImage[SavePage].SetActive (true);
				PageLight [SavePage].SetActive (true);
			} else {
				PageImage[SavePage].SetActive (false);
				PageLight [SavePage].SetActive (false);
				// Wraps from the first page to the last, e.g. with 3 pages index 0 goes to 2.
				SavePage = PageImage.Count - 1;
				PageImage[SavePage].SetActive (true);
				PageLight [SavePage].SetActive (true);
			}
		}

		public void BackToGame(){
		}
		public void BTN_Click(){
			Audio.inst.BTN_Click ();
			
		}
	}
}
