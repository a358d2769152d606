/*
 * Moves the five reel panels of a Game_Item. SpinReel starts or stops a reel's ReelController.
 * Update advances every controller, wraps each position into one slot height around the panel's
 * original y and writes it to the panel. Reel 4's raw position also scrolls MainGameInterface's
 * big pictures, and updating stops once every controller reports stopped.
 */
using UnityEngine;

public class SlotRun : MonoBehaviour
{

    private const int ReelCount = 5;   

    public static SlotRun inst;

    public Game_Item targetSlot;

    public RectTransform[] targetSlotPanel;

    public Vector2[] OriginPos;

    
    public float SlotSpeed;
    public float MuzzzleVelocity;
    public float MaxSpeed;
    public float MinSpeed;
    public float mAccelTime;

    public float[] mReelMoveDistance;

    private float slotHeight;

    public int[] testDataLength = {20,20,20,20,20};//임시데이터

    private bool UpdateReel;

    //1=돌기,-1=멈추기
    public int[] SlotState = new int[5];
    private ReelController[] reelControllers = new ReelController[]
    {
        new ReelController(), new ReelController(), new ReelController(), new ReelController(), new ReelController()
    };
    
    private void Awake()
    {
        inst = this;

        // Arrays are sized from Game_Item.targetObject, whose entries Game_Item.Awake fills from
        // its children.
        targetSlotPanel = new RectTransform[targetSlot.targetObject.Length];
        OriginPos = new Vector2[targetSlotPanel.Length];
        mReelMoveDistance = new float[targetSlotPanel.Length];



        slotHeight = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta.y;

        for (int i = 0; i < targetSlotPanel.Length; ++i)
        {
            targetSlotPanel[i] = targetSlot.targetObject[i].GetComponent<RectTransform>();
            OriginPos[i] = targetSlotPanel[i].anchoredPosition;
        }
    }

    /// <summary>
    /// 1 starts a reel and wakes Update; -1 stops it; other states do nothing.
    /// </summary>
    public void SpinReel(int reelIdx,int runState)
    {

        if (runState==1)
        {
            UpdateReel = true;

            reelControllers[reelIdx].Spin();

        }
        else if (runState == -1)
        {
            StopReel(reelIdx);
        }
    }

    public void StopReel(int reelIdx)
    {
        // Distance from the panel's current y back to its original y, which the controller uses to
        // stop.
        float distance = OriginPos[reelIdx].y;
        distance -= targetSlotPanel[reelIdx].anchoredPosition.y;
        reelControllers[reelIdx].StopByDist(distance);
    }


    void Update()
    {
        if (!UpdateReel)
        {
            return;
        }
        //릴들을 계속해서 돌죠~

        for (int i = 0; i < ReelCount; ++i)
        {
            reelControllers[i].OnUpdate();
            
            float calcPos = reelControllers[i].ReelPosition;
            float SendPos = calcPos;
            // Truncation toward zero keeps the offset within one slot height; for example,
            // slotHeight 140 and position -300 give -300 + 280 = -20.
            calcPos -= (int)(calcPos / slotHeight) * slotHeight;
            calcPos += OriginPos[i].y;

            // A computed y above the current one means the panel moved up, so that reel's rotate
            // flag in the server state is cleared.
            if (calcPos > targetSlotPanel[i].anchoredPosition.y) SHServerModel.inst._States.isSlotRotate[i] = false;

            targetSlotPanel[i].anchoredPosition = new Vector2(OriginPos[i].x, calcPos);

            if (i == 4) MainGameInterface.inst.ExitBigPicture(SendPos);
        }
        bool allFinish = true;
        for (int i = 0; i < ReelCount; ++i)
        {
            if (!reelControllers[i].IsReelStopped)
            {
                allFinish = false;
                break;
            }
        }
        //릴들 중 하나라도 멈추지 않았을 때만 계속 돈다.
        UpdateReel = !allFinish;
    }
}
