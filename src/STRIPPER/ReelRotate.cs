/*
 * Runs one reel's spin as a coroutine, then removes itself. It waits for a reel number, a run
 * state and loaded reel data. It then rotates through fake random prizes until the server's result
 * sequence arrives, steps through that sequence, and ends with one random tail step. ServerModel's
 * isSlotRotate flag for the reel is the handshake: each step sets it true, asks View to rotate,
 * and waits until it is false again. Model's per-reel result arrays are cleared afterwards, so the
 * next spin waits for new data.
 */
using UnityEngine;
using System.Collections.Generic;

namespace STRIPPER{
    public class ReelRotate : MonoBehaviour{
        public PrizeNo[] PushPrizeList;
        public bool[] PushQuest;
        public int[] RandomReel;
        public bool[] QuestionReel;
        /// <summary>
        /// Sentinel value; DoStart waits until the creator assigns a real reel index.
        /// </summary>
        public int ReelNo = -100;
        public RunState _RunState = RunState.None; //-1-未定義,0.標準啟動,1.顯示結果,2.尾巴扣,3.結束,5.假啟動
        public List<int> PrizeList = new List<int>();//獎項陣列
        void Start(){
            StartCoroutine("DoStart");
        }
        System.Collections.IEnumerator DoStart(){
			// The creator must set ReelNo and _RunState after adding the component; DoStart waits
			// for both.
			while (ReelNo <= -100){yield return null;}//等待ReelNo被賦值
			while (_RunState == RunState.None){yield return null;} //無狀態下等待
            while (Model.inst._ReelList.Length < 1){yield return null;} //等待比賽伺服器資料載入
            // SetDefault only fills the reel with random symbols, shows it and exits, without
            // spinning.
            if (_RunState == RunState.SetDefault){ //設置初始佈幕
                ReelSetDefault();
                yield break;
            }
            // Arrays are references, so shifting PushPrizeList in DoPushPrizeList also rewrites
            // Model's Reel.
            PushPrizeList = Model.inst._ReelList[ReelNo].Reel; //設置假啟動獎項列//
            PushQuest = Model.inst._ReelList[ReelNo].ReelQuestion; //設置假啟動獎項列//
            _RunState = RunState.Start; //開始啟動
            ServerModel.inst._States.isSlotRotate[ReelNo] = true; //轉輪進入旋轉狀態中
            View.inst.DoRotate(ReelNo, PushPrizeList, PushQuest, 1); //開始捲動
            while (ServerModel.inst._States.isSlotRotate[ReelNo]){yield return null;}//等待捲動完成
            _RunState = RunState.OnRotateFake; //假啟動捲動
            // Keeps spinning random prizes while RandomReel is empty.
            while (Model.inst._ReelList[ReelNo].RandomReel.Length < 1) //等待gameSpot給予資料
            {
                DoRunReel(pipe.GetRandomPrize(), false, RunState.OnRotate);
                while (ServerModel.inst._States.isSlotRotate[ReelNo]){yield return null;}//等待捲動完成
            }
            _RunState = RunState.OnRotate; //標準捲動
            RandomReel = Model.inst._ReelList[ReelNo].RandomReel; //每顆輪轉序列陣列
            QuestionReel = Model.inst._ReelList[ReelNo].QuestionReel;
            while (ServerModel.inst._States.SlotRotateTime[ReelNo] > 0){ //進入標準捲動
                // Counts the remaining steps down into an index: with 5 results and SlotRotateTime
                // 5, the index runs 0 to 4. SlotRotateTime must not exceed RandomReel's length.
                int RandomReelIndex = RandomReel.Length - ServerModel.inst._States.SlotRotateTime[ReelNo];
                DoRunReel(RandomReel[RandomReelIndex], QuestionReel[RandomReelIndex], RunState.OnRotate);
                if (Control.inst.isFreeSpinNow){
                    // Big pictures are only added during free spins: on reel 0 for flagged symbols
                    // below 4, on reel 2 for any flagged position.
                    if (ReelNo == 0 && RandomReel[RandomReelIndex] < 4 && Model.inst._ReelList[ReelNo].BigPicReel[RandomReelIndex]) //自由遊戲 ， 第一排
                        View.inst.DoBigPicAdd(MainGameInterface.inst.BigPic[3].ItemImage[RandomReel[RandomReelIndex]], ReelNo);
                    if (ReelNo == 2 && Model.inst._ReelList[ReelNo].BigPicReel[RandomReelIndex]) //自由遊戲 ， 第三排
                        View.inst.DoBigPicAdd(MainGameInterface.inst.BigPic[2].ItemImage[0], ReelNo);
                }
                while (ServerModel.inst._States.isSlotRotate[ReelNo]){yield return null;}//等待捲動完成
                ServerModel.inst._States.SlotRotateTime[ReelNo] = ServerModel.inst._States.SlotRotateTime[ReelNo] - 1; //旋轉時間-1
                // Reel 3's last standard step triggers the bonus and jackpot anticipation boxes
                // for the next reel.
                if (ReelNo == 3 && ServerModel.inst._States.SlotRotateTime[ReelNo] == 0){//播放標準獎項的Bonus Jp事件
                    if (Control.inst.isBonusAnticipation(4)){
                        View.inst.DoBonusBox(4);
                    }
                    if (Control.inst.isJackpotAnticipation(4)){
                        View.inst.DoJackPotBox(4);
                    }
                }
            }
            _RunState = RunState.Stop; //尾巴扣
            DoRunReel(pipe.GetRandomPrize(), false, RunState.Stop);
            while (ServerModel.inst._States.isSlotRotate[ReelNo]){yield return null;}//等待捲動完成
			EndAudio();
            // Emptying RandomReel makes the next spin's fake loop wait again for new data.
            Model.inst._ReelList[ReelNo].RandomReel = new int[0];//清空臨時資料
            Model.inst._ReelList[ReelNo].QuestionReel = new bool[0];
            Model.inst._ReelList[ReelNo].BigPicReel = new bool[0];
            Model.inst._ReelList[ReelNo].ReelQuestion = pipe.falseGroup(5);
            Exit(); //旋轉過程全部結束並離開
        }
        public void Exit(){
			// Removing the component ends the spin; a new spin needs a new ReelRotate.
			StopCoroutine("DoStart");
			Destroy(gameObject.GetComponent<ReelRotate>());
        }
        void EndAudio(){ //尾巴音效加載
            // Jackpot takes precedence over bonus; otherwise the plain reel-end sound plays.
            if (Control.inst.CheckJackpotAudio(ReelNo)){//播放JackPot停止音效
                ReelSpinEndHighlight(ReelNo,PrizeNo.JP,0.1f);//反彈
                Audio.inst.JP_Prize();
            }else if (Control.inst.CheckBonusAudio(ReelNo)){//播放Bonus停止音效
                ReelSpinEndHighlight(ReelNo,PrizeNo.Bonus,0.1f);//反彈
                Audio.inst.BonusPrize();
            }else{
                Audio.inst.ReelEnd();
            }
        }
        void DoRunReel(int _LastPrize, bool _LastQuest, RunState _NowRunState){ //範圍捲動並送資料
            ServerModel.inst._States.isSlotRotate[ReelNo] = true; //進入鎖定狀態
            // PrizeList only grows, by one per step.
            PrizeList.Add(_LastPrize); //添加新獎項至列尾
            DoPushPrizeList(PrizeList[PrizeList.Count - 1], _LastQuest); //更新轉動列
            View.inst.DoRotate(ReelNo, PushPrizeList, PushQuest, (int)_NowRunState); //轉動
        }
        void DoPushPrizeList(int _LastPrize, bool _LastQuest){
            // Shifts left and appends, e.g. [A,B,C] plus D becomes [B,C,D].
            for (int i = 0; i < PushPrizeList.Length - 1; i++) //PushPrizeList擠壓在輪列中
                PushPrizeList[i] = PushPrizeList[i + 1];
            for (int i = 0; i < PushQuest.Length - 1; i++) //PushQuest擠壓在輪列中
                PushQuest[i] = PushQuest[i + 1];
            PushPrizeList[PushPrizeList.Length - 1] = (PrizeNo)_LastPrize; //補上新獎項
            PushQuest[PushQuest.Length - 1] = _LastQuest; //補上新獎項問號
        }
        void ReelSetDefault(){//使用亂數假啟動獎項列
            for (int i = 0, l = Model.inst._ReelList[ReelNo].Reel.Length; i < l; i++)
                Model.inst._ReelList[ReelNo].Reel[i] = (PrizeNo)pipe.GetRandomPrize(); //假啟動獎項列
            View.inst.DoRotate(ReelNo, Model.inst._ReelList[ReelNo].Reel, pipe.falseGroup(5), (int)_RunState); //轉動
            Exit();
        }
		void ReelSpinEndHighlight(int ReelNo,PrizeNo SymbolId,float DelayTime){
			int Symindex = 0;
			float scalePerGroup = 1.1f;
			bool inGroup = false;
			// The first matching position in ServerReel is used. With no match the index stays 0
			// and nothing animates.
			for(int i=0;i<Model.inst._ReelList[ReelNo].ServerReel.Length;i++){
				if(Model.inst._ReelList[ReelNo].ServerReel[i] == SymbolId){
					Symindex = i;
					inGroup=true;
					break;
				}
			}

			// Symbol children start at index 1, so ServerReel position 2 maps to child 3.
			Symindex += 1;//ReelMask
			GameObject Symbol = this.gameObject.transform.GetChild(Symindex).gameObject;
			float ScaleX = Symbol.transform.localScale.x;
			float ScaleY = Symbol.transform.localScale.y;
			if(inGroup){
				iTween.PunchScale(Symbol,iTween.Hash(
					"x",ScaleX*scalePerGroup,
					"y",ScaleY*scalePerGroup,
					"LoopType","none",
					"delay",DelayTime,
					"time",1f));
			}
		}
    }
}
