/*
 * State object for the main game scene: entering it shows the scene, starts the main game, closes
 * the alert and loads marquee data, and each update is passed on to Control.MainGameUpdate.
 */
using UnityEngine;

/// <summary>
/// MainGame的Scene
/// </summary>
namespace G49
{
    public class SPMainGameScene : IState
    {

        #region implemented abstract members of IState

        public void OnEnter(string prevState)
        {
            // 直接取得State消失
            Control.inst.StateShow("MainGameScene");

            // 設定遊戲狀態為MainGame
            Control.inst.MainGameStart();

            // Alert關閉
            Alert.inst.AlertOn(false);

            // 重設 BET的數字和金幣
            SetDefault();

            Control.inst.ReadMarqueeXml();
        }

        public void OnExit(string nextState)
        {
        }

        public void OnUpdate()
        {
            Control.inst.MainGameUpdate();      // 更新主遊戲
        }

        #endregion

        #region 方法

        /// <summary>
        /// Only reads NowPoint into a local variable; nothing is reset.
        /// </summary>
        void SetDefault()
        {
            long NowPoint = SPServerModel.inst._machineBonus.NowPoint;
        }

        #endregion
    }

}
