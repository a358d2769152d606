/*
 * Holds main game UI objects assigned in the inspector; SPMainGame reads bigWinAndMegaWinEffect,
 * WildObject and VIP_SpecialWin from it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class SPMainGameUI : MonoBehaviour
    {

        public enum SpecialWinType { BigWin, MegaWin, JackPot };
        public GameObject jackPot;
        public GameObject freeSpinJackPot;
        public Text jackPotTxt;

        public GameObject listenEffect;
        public GameObject rainbowParticle;

        public GameObject bigWinAndMegaWinEffect;
        public GameObject stopBtn;
        public GameObject spinBtn;

        public GameObject maskPanel;

        public GameObject freeSpinBG;
        public GameObject freeSpinBtn;
        public GameObject MoneyEffect;
        public GameObject LineRedPoint;
        public GameObject LineEffect;
        public GameObject WildBomb;
        public GameObject WildObject;

        public RectTransform runText;

        /// <summary>
        /// Indexed by winType minus one in SPMainGame.showVipSpecialWin, so BigWin, MegaWin and
        /// JackPot need entries 0, 1 and 2.
        /// </summary>
        public GameObject[] VIP_SpecialWin;
        public GameObject EFF_Bet;
    }
}
