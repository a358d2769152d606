/*
 * Positions the five reel panels on screen from five ReelController simulations. SpinReel starts
 * or stops a reel, and StopReel turns the panel's offset from its origin into a stop distance.
 * Update steps each moving controller, wraps its position within one symbol height, writes the
 * result to the panel and passes the raw position on for the big picture. Updating ends once all
 * controllers report stopped.
 */
using UnityEngine;


namespace STRIPPER
{
    public class SlotRun : MonoBehaviour
    {
        public static SlotRun inst;

        public Game_Item targetSlot;
		public RectTransform[] targetSlotPanel;
		public Vector2[] OriginPos;
		public int[] testDataLength = new int[5]{20,20,20,20,20};
		public float SlotSpeed ;

		public float MuzzzleVelocity;	//初速度
        public float MaxSpeed;	        //最快速度
        public float MinSpeed;	        //最慢速度
		public float mAccelTime;        //加速
        public float[] mReelMoveDistance;


        //增加狀態控制
        public int[] SlotState = new int[5];

        float slotHeight;
        bool UpdateReel = false;

        const int ReelCount = 5;

        ReelController[] reelControllers = new ReelController[]{
            new ReelController(),
            new ReelController(),
            new ReelController(),
            new ReelController(),
            new ReelController()
            };

        void Awake()
        {
            inst = this;

            // The panels come from Game_Item's columns, so that component's Awake must already
            // have filled targetObject.
            targetSlotPanel = new RectTransform[targetSlot.targetObject.Length];
			OriginPos = new Vector2[targetSlotPanel.Length];
            mReelMoveDistance = new float[targetSlotPanel.Length];

            for (int i = 0; i < targetSlotPanel.Length; i++)
            {
                targetSlotPanel[i] = targetSlot.targetObject[i].GetComponent<RectTransform>();
				OriginPos[i] = targetSlotPanel[i].anchoredPosition;
            }
        }

        // Use this for initialization
        void Start()
        {
            // The height of the first symbol in the first column is the wrap period for reel
            // positions.
            slotHeight = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.y;
        }

        public void SpinReel(int reelIdx, int runState)
        {

            // Any runState other than 1 or -1 does nothing.
            if (runState == 1)
            {
                UpdateReel = true;
                reelControllers[reelIdx].Spin();
                
            }
            else if (runState == -1)
            {
                StopReel(reelIdx);
            }

        }


        public float getReelPos(int idx)
        {
            return reelControllers[idx].ReelPosition;
        }

        public void StopReel(int reelIdx)
        {
			// Example: with height 136 and reel position -300, the panel sits 28 below its origin.
			// That gives a distance of 28 and a stop target of -272, a whole number of symbols.
			float NowPos = OriginPos[reelIdx].y;
			NowPos -= targetSlotPanel[reelIdx].anchoredPosition.y;



			reelControllers[reelIdx].StopByDist(NowPos);
        }

        // Update is called once per frame
        void Update()
        {
            if (!UpdateReel)
            {
                return;
            }

            for (int SymbolNum = 0; SymbolNum < 5; SymbolNum++)
            {
                if (reelControllers[SymbolNum].IsReelStopped)
                {
                    continue;
                }
                reelControllers[SymbolNum].OnUpdate();

                float y = reelControllers[SymbolNum].ReelPosition;	//初始y軸位置
				float OriginalY = y;
				// Only the remainder within one symbol height is kept, because the int cast
				// truncates toward zero. For example, -300 with height 136 becomes -28, so a panel
				// never strays more than one symbol from its origin.
				y = y - (int)(y / slotHeight) * slotHeight;
				y += OriginPos[SymbolNum].y;
				// A rise in y clears that reel's isSlotRotate flag; this happens when the
				// remainder wraps or when the reel settles back.
				if (y > targetSlotPanel[SymbolNum].anchoredPosition.y) {
					ServerModel.inst._States.isSlotRotate [SymbolNum] = false;
				}

				targetSlotPanel[SymbolNum].anchoredPosition = new Vector2(OriginPos[SymbolNum].x, y);	//防止位置過頭
				Singleton<MainGameReel>.inst.MoveBigPicture(SymbolNum, OriginalY);	//______BIG_PIC
            }

            bool reelStopped = true;
            for (int i = 0; i < ReelCount; i++)
            {
                if (!reelControllers[i].IsReelStopped)
                {
                    reelStopped = false;
                    break;
                }
            }
            UpdateReel = !reelStopped; //更轉動狀態

        }
    }
}
