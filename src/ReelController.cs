using UnityEngine;
/// <summary>
/// Reel controller.控制滾輪。
/// </summary>
public class ReelController
{
    /// <summary>
    /// マイナスに注意
    /// 停止速度（0以下で停止）
    /// </summary>
    private const float mStopVel = 0.0f;
    /// <summary>
    ///when equals to 1, be consider to be the equal.
    /// </summary>
    private const float mFloatEqual = 1.0f;
    public float mVMax;
    public float mAccelTime;
    public float mDecelTime1;
    public float mDecelTime2;

    private float mReelVel;
    private float mReelAccel;

    private float mReelPosition;
    private float mReelStopTarget;
    private float mReelFakeTarget;
    private float mReelFakeBounce;

    /// <summary>
    /// True時強制停止，反之則繼續。
    /// </summary>
    private bool mDelayStop;

    /// <summary>
    /// The state.
    /// </summary>
    private int mState = -1;

    /// <summary>
    /// The reel stopped.
    /// </summary>
    private bool mIsReelStopped = true;

    /// <summary>
    /// Initializes.
    /// </summary>
    public ReelController()
    {
        mVMax = -2000;     //飛行速度(-:向下逐一跑)
        mAccelTime = 0.5f;      //up time 加速時間
        mDecelTime1 = 0.1f;     //down time1 減速時間
        mDecelTime2 = 0.1f;     //down time2
        mReelFakeBounce = -140;   //刮刮的時間。
    }

    /// <summary>
    /// 旋轉開始。
    /// </summary>
    public void Spin()
    {
        mState = 0;
        mReelVel = 0.0f;
        mReelPosition = 0.0f;
        mReelStopTarget = 0.0f;
        mReelFakeTarget = 0.0f;

        mReelAccel = mVMax / mAccelTime;
        mIsReelStopped = false;

        mDelayStop = false;
    }

    /// <summary>
    /// 停止。
    /// </summary>
    /// <param name="Distance">Distance.</param>
    public void StopByDist(float Distance)
    {
        mReelStopTarget = mReelPosition + Distance;
        mReelFakeTarget = mReelPosition + Distance + mReelFakeBounce;

        if (mState == 1)
        {
            mState++;
        }
        else if (mState == 0)
        {
            mDelayStop = true;
        }
    }

    /// <summary>
    /// 實時更新。
    /// </summary>
    public bool OnUpdate()
    {
        // 滾輪轉動時間。
        float deltaTime = Time.deltaTime;

        switch (mState)
        {
            case 0:
                //-------------------------------------
                // Up：向上(當mVMax小於mReelVel時)   
                // ReelAccel為啟動值、      
                //-------------------------------------
                if (mReelVel > mVMax)
                {
                    mReelVel += mReelAccel * deltaTime;
                    mReelPosition += mReelVel * deltaTime;
                }
                else
                {
                    mReelVel = mVMax;
                    mState++;
                }
                break;

            case 1:
                //-------------------------------------
                // Fast ：快速下降(mDelayStop為True時)
                //-------------------------------------
                mReelPosition += mReelVel * deltaTime;

                if (mDelayStop)
                {
                    mState++;
                }
                break;
                
            case 2:
                //-------------------------------------------
                // Slow for Fake  ：第二次下降(圖形模糊化) 
                //-------------------------------------------
                mReelPosition = Mathf.SmoothDamp(mReelPosition, mReelFakeTarget, ref mReelVel, mDecelTime1);
                if (mReelPosition < mReelStopTarget)
                {
                    mState++;
                }
                break;

            case 3:
                //-------------------------------------
                // Fast ：最強烈的向下(mReelStopTarget相等時)
                //-------------------------------------
                mReelPosition = Mathf.SmoothDamp(mReelPosition, mReelStopTarget, ref mReelVel, mDecelTime2);

                if (Mathf.Abs(mReelPosition - mReelStopTarget) < mFloatEqual)
                {
                    mState = -1;
                    mReelPosition = mReelStopTarget;
                    mIsReelStopped = true;
                }
                break;

            default:
                break;
        }
        return false;
    }

    /// <summary>
    /// 座標。
    /// </summary>
    /// <value>The reel position.</value>
    public float ReelPosition
    {
        get { return mReelPosition; }
        private set { mReelPosition = value; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is reel stopped.
    /// </summary>
    /// <value><c>true</c> if this instance is reel stopped; otherwise, <c>false</c>.</value>
    public bool IsReelStopped
    {
        get { return mIsReelStopped; }
        private set { mIsReelStopped = value; }
    }
}
