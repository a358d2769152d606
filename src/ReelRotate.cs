/*
 * Steps one reel through a spin, a symbol at a time, and then plays its stop sound. DoRotate waits
 * for ReelNo, then runs SlotRotateTime[ReelNo] passes: each sets the reel's isSlotRotate flag,
 * lets RandomReel shift in a symbol and update boxes, quests and the view, then waits until other
 * code clears the flag. Counters are shared through SHServerModel.inst._States, symbols through
 * SHModel.inst._ReelList. Afterwards it picks a jackpot, bonus or plain stop sound and removes
 * itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ReelRotate : MonoBehaviour
{
	bool[] falseGroup = new bool[4];
	/// <summary>
	/// -1 means not yet assigned; DoRotate idles until it is set.
	/// </summary>
	public int ReelNo = -1;

	void Start (){
		StartCoroutine ("DoRotate");
	}

	public void Exit (){
		StopCoroutine ("DoRotate");
		Destroy(gameObject.GetComponent<ReelRotate>());
	}

	IEnumerator DoRotate() {
		while(ReelNo == -1){//Waiting ReelNo
			yield return null;
		}
		if (Control.inst.isFreeSpinState () == true) {//Free Spin

			#region WildFire
			DoFreeSpinFire(ReelNo);
			#endregion
		
		}

		// ReelMax keeps the starting count so RandomReel can tell the first step from the last.
		int ReelMax = SHServerModel.inst._States.SlotRotateTime [ReelNo];

		while (SHServerModel.inst._States.SlotRotateTime [ReelNo] > 0) {//Time > 0
			SHServerModel.inst._States.isSlotRotate [ReelNo] = true;//Server Call Down
			RandomReel (ReelNo, SHServerModel.inst._States.SlotRotateTime [ReelNo] - 1, ReelMax);
		
			while (SHServerModel.inst._States.isSlotRotate [ReelNo] == true) //Server Call Down false?
			{
				yield return null;
			}
			// Decremented only after the flag clears, so SlotRotateTime holds the steps still to
			// run.
			SHServerModel.inst._States.SlotRotateTime [ReelNo]--;
				
		}

		SHServerModel.inst._States.SlotRotateTime [ReelNo] = 0;

		#region AudioControl

		// Jackpot is checked first; the bonus sound applies only to reels 1 to 3.
		if (Control.inst.CheckJackpotAudio (ReelNo) == true) {//JP Audio
			CheckPulse (ReelNo, SHModel.inst.JPID);
			Audio.inst.JP_Prize ();
		} else if (Control.inst.CheckBonusAudio (ReelNo) == true && ReelNo >= 1 && ReelNo <= 3) {
			CheckPulse (ReelNo, SHModel.inst.BonusID);
			Audio.inst.BonusPrize ();
		} else {//Normal Audio
			Audio.inst.ReelEnd ();
		}

		#endregion

		Exit();
	}

	void RandomReel(int ReelNo,int LastCount, int ReelMax = 10,bool isFirst = false) {

		int SlotCount = SHModel.inst._ReelList.Length;//Reel Count
		int ReelSize = SHModel.inst._ReelList[ReelNo].Reel.Length;//NowReelSetting Size
		int ServerReelSize = SHModel.inst._ReelList [ReelNo].ServerReel.Length;//ServerReelSetting Size

	
        // Every step but the first shifts Reel and ReelQuestion one place toward index 0 and fills
        // the last slot. With ReelMax 10, LastCount 8 reads RandomReel index 2 and LastCount 1
        // index 9; LastCount 0 draws from GetRandomNo.
        if (LastCount != ReelMax - 1) {//First Count Set
            for (int i = 0; i < ReelSize - 1; i++) {
				SHModel.inst._ReelList[ReelNo].Reel[i] = SHModel.inst._ReelList[ReelNo].Reel[i + 1];
				SHModel.inst._ReelList[ReelNo].ReelQuestion[i] = SHModel.inst._ReelList[ReelNo].ReelQuestion[i + 1];
			} 

			int CupNo;
			bool isQuestion;

			if(LastCount > 0){
				CupNo = SHModel.inst._ReelList [ReelNo].RandomReel [ReelMax - LastCount];
				isQuestion = SHModel.inst._ReelList[ReelNo].QuestionReel[ReelMax - LastCount];
			}else{
				CupNo = Control.inst.GetRandomNo ();
				isQuestion = SHModel.inst._ReelList[ReelNo].QuestionReel[ReelMax - 1];
			}

			if(Control.inst.isFreeSpinState() == true){//Start Free Spin
				isQuestion = false;
			}


			SHModel.inst._ReelList [ReelNo].Reel [ReelSize-1] = CupNo;
			SHModel.inst._ReelList[ReelNo].ReelQuestion[ReelSize-1] = isQuestion;


		
			if (Control.inst.isReelJackPotOut (LastCount == 0,ReelNo) == true) {//If Goal JP
				View.inst.DoBoxWrap_Clean ();
			}

			if(Control.inst.isReelBonusOut(true,3) == true && ReelNo == 3 && LastCount == 0){
				View.inst.DoBoxWrap_Clean ();//If Goal 3th
			}
            

		}

		// DoIndex is 1 on the first step, -1 on the last and 0 otherwise; with ReelMax 1 both
		// apply and -1 wins.
		int DoIndex = 0;
		if (LastCount == ReelMax - 1)
			DoIndex = 1;

		if (LastCount == 0)
			DoIndex = -1;

		View.inst.DoRotate (ReelNo, SHModel.inst._ReelList [ReelNo].Reel,falseGroup,DoIndex);


		// Quests show during the last six steps, LastCount 5 to 0, outside free spins.
		if (Control.inst.hasQuest () == true && LastCount <= 5 && Control.inst.isFreeSpinState() == false) {
			View.inst.DoQuest (ReelNo);
		}



		if (Control.inst.isChooseStop == false) {

			if (Control.inst.isReelBonusOut (ReelNo == 2 && LastCount == 0,3)) {//IFBonusBox = True
				View.inst.DoBonusBox (ReelNo + 1);
			}


			if (Control.inst.isReelJackPotOut (ReelNo >= 2 && ReelNo < 4 && LastCount == 0, ReelNo)) {//IFJackPotBox = True
				View.inst.DoJackPotBox (ReelNo + 1);
			}
		}
		
		
		
		
		


	
	}



	/// <summary>
	/// Fires when FreeSpinTime plus ReelNo is 4, so time 0 uses reel 4 and time 4 reel 0; time 5 on
	/// reel 1 fires reels 0 and 1.
	/// </summary>
	void DoFreeSpinFire(int ReelNo){
		GameObject _WildFire = MainGameInterface.inst.BigPic[4].ItemImage[0];

		int Times = SHServerModel.inst._States.FreeSpinTime;

		if (Times == 0 && ReelNo == 4) {
			MainGameInterface.inst.DoWildBigPicture (_WildFire, ReelNo);
		} else if (Times == 1 && ReelNo == 3) {
			MainGameInterface.inst.DoWildBigPicture (_WildFire, ReelNo);
		} else if (Times == 2 && ReelNo == 2) {
			MainGameInterface.inst.DoWildBigPicture (_WildFire, ReelNo);
		} else if (Times == 3 && ReelNo == 1) {
			MainGameInterface.inst.DoWildBigPicture (_WildFire, ReelNo);
		} else if (Times == 4 && ReelNo == 0) {
			MainGameInterface.inst.DoWildBigPicture (_WildFire, ReelNo);
		} else if (Times == 5 && ReelNo == 1) {
			MainGameInterface.inst.DoWildBigPicture (_WildFire, 0);
			MainGameInterface.inst.DoWildBigPicture (_WildFire, 1);
		}
	}

	void DoPulse(GameObject MyObject){

		if (MyObject.GetComponent<Pulse> () != null) {
			Destroy(MyObject.GetComponent<Pulse>());
		}

		MyObject.AddComponent<Pulse>();

	}

	/// <summary>
	/// Hides the static symbol image so the win animation from View shows in its place.
	/// </summary>
	void DoPulseAnimate(int ReelNo,int ReelY,int PrizeNo = 0){
		Image thisImage = Game_Item.inst.thisImage [ReelNo].ItemImage [ReelY];

		thisImage.enabled = false;

		View.inst.DoWinPrizeAnimate (ReelNo, ReelY, PrizeNo, true);
	}

	/// <summary>
	/// Scans rows 0 to childCount minus 2, so four children give rows 0 to 2, animating each row
	/// holding TargetPrize.
	/// </summary>
	void CheckPulse(int ReelNo,int TargetPrize){
		GameObject thisObject = Game_Item.inst.targetObject[ReelNo];

		int[] thisArray = SHModel.inst._ReelList[ReelNo].Reel;

		for (int i = 0; i < thisObject.transform.childCount-1; i++) {
			if(thisArray[i] == TargetPrize){
				DoPulseAnimate(ReelNo,i,TargetPrize);
			}
		}
	}
}
