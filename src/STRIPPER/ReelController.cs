/*
 * Simulates one reel's vertical travel as a state machine that OnUpdate advances once per frame.
 * Spin resets the position to zero and accelerates toward the negative speed mVMax. StopByDist
 * sets a stop target relative to the current position, plus an overshoot target beyond it.
 * Deceleration first damps toward the overshoot, then settles on the exact stop target, after
 * which the reel reports stopped.
 */
using UnityEngine;

namespace STRIPPER
{
    public class ReelController
    {
        /// <summary>
        /// The state is -1 when idle, 0 while accelerating, 1 at constant speed, 2 while damping
        /// toward the overshoot, and 3 while settling on the stop target.
        /// </summary>
        private int mState = -1;  //運作狀態

        private bool mIsReelStopped = true; //ReelController已停止狀態
        private const float mStopVel = 0f;  //向上的停止速度

        private const float mFloatEqual = 1f; //浮點數相等
        //設定值
        public float mVMax;         //移轉速度
        public float mAccelTime;    //加速時間       
        public float mDecelTime1;   //減速時間1
        public float mDecelTime2;   //減速時間2
        //使用值
        private float mReelVel;         //velocity
        private float mReelAccel;       //加速
        private float mReelPosition;    //位置
        private float mReelStopTarget;  //停止位置
        private float mReelFakeTarget;  //假裝可以回彈的位置
        private float mReelFakeBounce;  //假裝可以回彈距離
        private bool mDelayStop = false;//延遲停止

        public ReelController()
        {
            mVMax             = -2000f;
            mAccelTime        = 0.5f;
            mDecelTime1       = 0.1f;
            mDecelTime2       = 0.1f;
            mReelFakeBounce    = -140f;
        }

        public void Spin()
        {
            mState            = 0;
            mReelVel          = 0f;
            mReelPosition     = 0f;
            mReelStopTarget   = 0f;
            mReelFakeTarget    = 0f;
            // This is a constant acceleration that reaches mVMax in mAccelTime; with the defaults
            // -2000 and 0.5 it is -4000 units per second squared.
            mReelAccel         = mVMax / mAccelTime;
            mIsReelStopped    = false;
            mDelayStop        = false;
        }

        public void StopByDist(float Distance)
        {
            mReelStopTarget = mReelPosition + Distance;
            mReelFakeTarget = mReelPosition + Distance + mReelFakeBounce;
            // During acceleration this only flags a delayed stop, which is taken once constant
            // speed is reached. In the idle or decelerating states it still moves the targets but
            // changes no state.
            if (mState == 1)
            {
                mState++;
            }
            else
            {
                if (mState == 0)
                {
                    mDelayStop = true;
                }
            }
        }

        public bool OnUpdate()
        {
            float deltaTime = Time.deltaTime;
            switch (mState)
            {
                case 0://加速
                    // Velocities are negative, so "greater than mVMax" means the reel is still
                    // slower than full speed.
                    if (mReelVel > mVMax)//往上加速
                    {
                        mReelVel += mReelAccel * deltaTime;
                        mReelPosition += mReelVel * deltaTime;
                    }
                    else
                    {
                        //mReelVel与mVMax为负, 往上是负数
                        mReelVel = mVMax;
                        mState++;
                    }
                    break;
                case 1://均速
                    mReelPosition += mReelVel * deltaTime;
                    if (mDelayStop)
                    {
                        mState++;
                    }
                    break;
                case 2://减速1
                    // Damping aims 140 units past the stop target in the direction of travel, so
                    // the reel crosses the stop point while still moving rather than creeping up
                    // to it.
                    mReelPosition = UnityEngine.Mathf.SmoothDamp(mReelPosition, mReelFakeTarget, ref mReelVel, mDecelTime1); 

                    if (mReelPosition < mReelStopTarget)
                    {
                        mState++;
                    }
                    break;
                case 3:
                    mReelPosition = UnityEngine.Mathf.SmoothDamp(mReelPosition, mReelStopTarget, ref mReelVel, mDecelTime2); //float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime);

                    // Once within 1 unit, the reel snaps exactly onto the target and goes idle,
                    // and later OnUpdate calls do nothing until the next Spin.
                    if (UnityEngine.Mathf.Abs(mReelPosition - mReelStopTarget) < mFloatEqual)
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

        public float ReelPosition
        {
            get { return mReelPosition; }
            private set { mReelPosition = value; }
        }

        public bool IsReelStopped
        {
            get { return mIsReelStopped; }
            private set { mIsReelStopped = value; }
        }
    }
}
