/*
 * Builds each reel's display strip: random filler entries followed by the server's three result
 * symbols in the last three slots, so every strip ends on the server outcome. RandomSymbol mostly
 * repeats the server symbols, AnticipationSymbol draws only ids 4–7, and SuperSpinRandomSymbol
 * lays out patterned filler. RandomSymbol and SuperSpinRandomSymbol also reset and mark the reel's
 * BigPicReel flags. Each method reads ServerReel from the shared reel model, and the reel index
 * must be 0–4 to fit the five-row tables.
 */
using UnityEngine;

namespace STRIPPER {
	public class symbolFuc{
		/// <summary>
		/// Each filler entry copies the server symbol with probability rate^(1/3), about 0.928 for
		/// 0.8, so three consecutive entries all copy with probability rate.
		/// </summary>
		public static float rate = 0.8f;
		/// <summary>
		/// One row of symbol ids per reel; the rows differ only in whether ids 9 and 10 can appear.
		/// </summary>
		static int[][] SymbolMainGameTemp = new int[][]{
			new int[]{0,1,2,3,4,5,6,7,10},	        //第1輪
			new int[]{0,1,2,3,4,5,6,7},		        //第2輪
			new int[]{0,1,2,3,4,5,6,7,9,10},	    //第3輪
			new int[]{0,1,2,3,4,5,6,7,9},	        //第4輪
			new int[]{0,1,2,3,4,5,6,7,9,10},	    //第5輪
		};

		static int[][] Hi_PayFreeSpinTemp = new int[][]
		{
			new int[]{ 4, 5, 6, 7 },		        //第1輪
			new int[]{ 4, 5, 6, 7 },		        //第2輪
			new int[]{ 4, 5, 6, 7 },		        //第3輪
			new int[]{ 4, 5, 6, 7 },		        //第4輪
			new int[]{ 4, 5, 6, 7 },		        //第5輪
		};

		static int[][] SuperSpinTemp = new int[][]
		{
			new int[]{ 0, 1, 2, 3, 4, 5, 6, 7 },	//第1輪
			new int[]{ 0, 1, 2, 3, 4, 5, 6, 7 },	//第2輪
			new int[]{ 0, 1, 2, 3, 4, 5, 6, 7 },	//第3輪
			new int[]{ 0, 1, 2, 3, 4, 5, 6, 7 },	//第4輪
			new int[]{ 0, 1, 2, 3, 4, 5, 6, 7 },	//第5輪
		};


		public static int[] RandomSymbol(int size, int index)
		{
			// Replacing the array clears every flag. For reel 4, size must be at least 5 so that
			// all the marked indices below exist.
			Model.inst._ReelList [index].BigPicReel = new bool[size];	//清資料


			Random.seed = System.Guid.NewGuid().GetHashCode();
			int[] SymbolList = new int[size];
			int Removing = 3;
			float pow = Mathf.Pow(rate, 1f / 3);
			float temp;

			//大圖紀錄----------------------------------------------------
			if (index == 4) {
				//3連線需求
				if (Model.inst._ReelList [index].ServerReel [0] == PrizeNo.Wild && Model.inst._ReelList [index].ServerReel [1] == PrizeNo.Wild && Model.inst._ReelList [index].ServerReel [2] == PrizeNo.Wild) {
					// Each case marks one index near the strip's end according to which server
					// slots are Wild. For size 18 it marks 15 for all three, 14 for slots 0–1, 13
					// for slot 0 alone, 16 for slots 1–2 and 17 for slot 2 alone.
					Model.inst._ReelList [index].BigPicReel [size - Removing] = true;
				}
				//2連線需求
				else if (Model.inst._ReelList [index].ServerReel [0] == PrizeNo.Wild && Model.inst._ReelList [index].ServerReel [1] == PrizeNo.Wild) {
					Model.inst._ReelList [index].BigPicReel [size - Removing - 1] = true;
				}
				//1連線需求
				else if (Model.inst._ReelList [index].ServerReel [0] == PrizeNo.Wild) {
					Model.inst._ReelList [index].BigPicReel [size - Removing - 2] = true;
				}

				//假大王需求
				else if (Model.inst._ReelList [index].ServerReel [1] == PrizeNo.Wild && Model.inst._ReelList [index].ServerReel [2] == PrizeNo.Wild) {
					Model.inst._ReelList [index].BigPicReel [size - Removing + 1] = true;
				} else if (Model.inst._ReelList [index].ServerReel [2] == PrizeNo.Wild) {
					Model.inst._ReelList [index].BigPicReel [size - Removing + 2] = true;
				}

				//假大王產生
				float fakeWildRate=0.5f;
				// With chance 0.5, one extra flag is placed at a random index from 3 up to but
				// excluding size - 6, e.g. 3–11 for size 18.
				if (UnityEngine.Random.Range (0f, 1f) <= fakeWildRate) {
					int min = 3;
					int max = size - Removing - 3;
					Model.inst._ReelList [index].BigPicReel [UnityEngine.Random.Range (min, max)] = true;
				}

			}
			//大圖紀錄----------------------------------------------------

			bool isScatterCantNot = false;
			//處理STEER是否出現
			if(index==3 || index==4){
				// On reels 3 and 4, when isDraw finds enough ids 9 or 10 on earlier reels, every
				// filler entry is forced to differ from its row's server symbol.
				isScatterCantNot = isDraw(index);
			}

			System.Random rnd = new System.Random (System.Guid.NewGuid().GetHashCode());
			int SymbolMainGame = SymbolMainGameTemp [index].Length;

			for (int i = 0; i < SymbolList.Length - Removing; i++) {
				temp = Random.Range (0f, 1f);
				if (temp < pow && !isScatterCantNot) {
					// Filler position i follows server row i % 3, so entries 0, 3, 6 and so on
					// track row 0.
					SymbolList [i] = (int)Model.inst._ReelList [index].ServerReel [i % 3];
				} else {
					int RandomSymbol=(int)Model.inst._ReelList [index].ServerReel [i % 3];
					// Redraws from the reel's table until the pick differs from that row's server
					// symbol.
					while(RandomSymbol==(int)Model.inst._ReelList [index].ServerReel [i % 3]){
						RandomSymbol = SymbolMainGameTemp [index] [rnd.Next (SymbolMainGame)];
					}
					SymbolList [i] = RandomSymbol;
				}
			}

			for (int i = SymbolList.Length - Removing; i < SymbolList.Length; i++) {
				// The last three entries are server rows 0, 1 and 2 in order, e.g. indices 15–17
				// for size 18.
				SymbolList [i] = (int)Model.inst._ReelList [index].ServerReel [i-(SymbolList.Length - Removing)];
			}

			return SymbolList;
		}

		public static int[] AnticipationSymbol(int size ,int index)
		{
			Random.seed = System.Guid.NewGuid().GetHashCode();
			int[] SymbolList = new int[size];
			int Removing = 3;

			System.Random rnd = new System.Random (System.Guid.NewGuid().GetHashCode());
			// Anticipation filler comes only from ids 4–7, with no BigPicReel changes, then ends
			// on the server rows as RandomSymbol does.
			int Hi_PayFreeSpin = Hi_PayFreeSpinTemp [index].Length;

			for (int i = 0; i < SymbolList.Length - Removing; i++) {
				SymbolList [i] = Hi_PayFreeSpinTemp [index] [rnd.Next(Hi_PayFreeSpin)];
			}

			for (int i = SymbolList.Length - Removing; i < SymbolList.Length; i++) {
				SymbolList [i] = (int)Model.inst._ReelList [index].ServerReel [i-(SymbolList.Length - Removing)];
			}

			return SymbolList;
		}

		public static int[] SuperSpinRandomSymbol(int size, int index)//SuperSpin Symbol生成
		{
			Model.inst._ReelList [index].BigPicReel = new bool[size];	//清資料
			//過場表演大圖用
			for(int i=0;i<Model.inst._ReelList [index].BigPicReel.Length;i++){
				Model.inst._ReelList [index].BigPicReel[i] = false;
			}

			Random.seed = System.Guid.NewGuid().GetHashCode();
			int[] SymbolList = new int[size];
			int Removing = 3;

			PrizeNo[] ReelData = new PrizeNo[3]
				{
					Model.inst._ReelList [index].ServerReel [0],
					Model.inst._ReelList [index].ServerReel [1],
					Model.inst._ReelList [index].ServerReel [2]
				};

			//生成資料區-----------------------------------------------------------
			System.Random rnd = new System.Random (System.Guid.NewGuid().GetHashCode());
			int SuperAward = SuperSpinTemp [index].Length;

			// Reel 0 flags the first of the three server slots.
			for (int i = SymbolList.Length - Removing; i < SymbolList.Length; i++) {
				SymbolList [i] = (int)ReelData [i - (SymbolList.Length - Removing)];
				if(index==0 && i==SymbolList.Length - Removing){
					Model.inst._ReelList [index].BigPicReel[i]=true;
				}
			}

			// State encodes which server slots are Wild and sets the starting phase of the filler
			// pattern on reels 2–4. The values are 1 for slot 0 alone, 2 for slots 0–1, 3 for all
			// three, 4 for slots 1–2, and 0 otherwise, including slot 2 alone.
			int State = 0;
			if (ReelData [2] == PrizeNo.Wild && ReelData [1] != PrizeNo.Wild && ReelData [0] != PrizeNo.Wild) {
				State = 0;
				if (index == 2) {
					Model.inst._ReelList [index].BigPicReel [SymbolList.Length - 1] = true;
				}
			} else if (ReelData [2] == PrizeNo.Wild && ReelData [1] == PrizeNo.Wild && ReelData [0] != PrizeNo.Wild) {
				State = 4;
				if (index == 2) {
					Model.inst._ReelList [index].BigPicReel [SymbolList.Length - 2] = true;
				}
			} else if (ReelData [2] == PrizeNo.Wild && ReelData [1] == PrizeNo.Wild && ReelData [0] == PrizeNo.Wild) {
				State = 3;
				if (index == 2) {
					Model.inst._ReelList [index].BigPicReel [SymbolList.Length - 3] = true;
				}
			} else if (ReelData [2] != PrizeNo.Wild && ReelData [1] == PrizeNo.Wild && ReelData [0] == PrizeNo.Wild) {
				State = 2;
			} else if (ReelData [2] != PrizeNo.Wild && ReelData [1] != PrizeNo.Wild && ReelData [0] == PrizeNo.Wild) {
				State = 1;
			}

			Debuger.Log ("SymbolFuc.cs Debug Message :: SuperSpinRandomSymbol(int int) "+index+"輪 State=="+State);
			int StartNum = 0;
			int LastAward = SuperSpinTemp [index] [rnd.Next(SuperAward)];
			int SuperAward2 = SuperSpinTemp [index].Length;

			// Filler is written backwards from just before the server slots, so the pattern runs
			// outward from the result.
			for (int i = SymbolList.Length - Removing - 1; i >= 0; i--) {
				if (State > 4) {
					State = 0;
				}

				//第3、4輪特殊處理
				if (index > 1) {
					// Reels 2–4 cycle a five-step pattern of three id-8 entries and two random
					// ones, starting at State. For example, State 3 yields random, random, 8, 8, 8
					// going backwards; on reel 2, each step-2 entry is also flagged.
					switch (State % 5) {
					case 0:
						SymbolList [i] = 8;
						break;
					case 1:
						SymbolList [i] = 8;
						break;
					case 2:
						SymbolList [i] = 8;
						if (index == 2) {
							Model.inst._ReelList [index].BigPicReel [i] = true;
						}
						break;
					case 3:
						SymbolList [i] = SuperSpinTemp [index] [rnd.Next(SuperAward)];
						break;
					case 4:
						SymbolList [i] = SuperSpinTemp [index] [rnd.Next(SuperAward)];
						break;
					}
					State++;
				}
				//第1輪、第2輪
				else if(index == 0){
					// Reel 0 repeats one random id in runs of three, flagging the third,
					// lowest-index entry of each run before drawing the next id.
					if (StartNum < 3) {
						SymbolList [i] = LastAward;
					}
					StartNum++;
					if(StartNum>=3){
						Model.inst._ReelList [index].BigPicReel [i] =true;
						LastAward = SuperSpinTemp [index] [rnd.Next(SuperAward2)];
						StartNum=0;
					}
				}else if(index == 1){
					// Reel 0's RandomReel must already hold at least size - 3 entries for this
					// copy.
					SymbolList [i] = Model.inst._ReelList[ 0 ].RandomReel[i];
				}
			}

			return SymbolList;
		}

		public static bool isDraw(int index){
			//確認STEER是否出現

			int Check3 = 0;
			int Check4 = 0;
			// Counts ids 9 and 10 in the server results of every reel before index.
			for (int i = 0; i < index; i++) {
				PrizeNo[] ReelData = Model.inst._ReelList [i].ServerReel;
				for (int j = 0; j < ReelData.Length; j++) {
					int temp=(int)ReelData [j];
					if (temp == 9) {
						Check3++;
					}
					if (temp == 10) {
						Check4++;
					}
				}
			}
			if (index == 3) {
				// Reel 3 qualifies with four 9s or two 10s on reels 0–2, and reel 4 only with four
				// 9s on reels 0–3; any other index returns false.
				if (Check3 >= 4 || Check4 >= 2) {
					return true;
				}
			} else if (index == 4) {
				if (Check3 >= 4 ) {
					return true;
				}
			}
			return false;
		}
	}
}
