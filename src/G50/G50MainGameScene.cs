/*
 * Main-game state of the state machine. Entering runs Control's start-up, closes any alert and
 * loads marquee data, and each update forwards to Control.MainGameUpdate.
 */
using UnityEngine;

namespace G50
{
    public class G50MainGameScene : IState
    {//00_MainGameScene

        public void OnEnter(string prevState)
        {
            Control.inst.StateShow("MainGameScene");
            Control.inst.MainGameStart();
            Alert.inst.AlertOn(false);
            SetDefault();

            Control.inst.ReadMarqueeXml();
        }

        public void OnExit(string nextState)
        {

        }

        public void OnUpdate()
        {
            // Runs every frame while this state is active.
            Control.inst.MainGameUpdate();
        }

        void SetDefault()
        {
            long point = G50ServerModel.inst._machineBonus.NowPoint;
        }
    }
}
