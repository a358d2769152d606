/*
 * Swaps the main-game spin and stop buttons and restyles the spin button, and other scripts reach
 * it through the static inst set in Awake. MainGameSpinState keeps exactly one of the two buttons
 * active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class MainGameInterface : MonoBehaviour
    {

        public static MainGameInterface inst;

        public GameObject Effs;
        public GameObject MainGameSpinBTN;
        public GameObject MainGameSpinStopBTN;
        public GameObject SpinDisable;

        public Sprite[] MainGameSpinDisableSprite;
        public Sprite[] MainGameSpinSprite;

        void Awake()
        {
            inst = this;
        }
        public void MainGameSpinState(bool SetSpinStop)
        {
            MainGameSpinStopBTN.SetActive(SetSpinStop);
            MainGameSpinBTN.SetActive(!SetSpinStop);
        }
        public void isMainGameStopSprite(int StopImage = 0) {
            // StopImage indexes MainGameSpinDisableSprite and defaults to the first sprite, and
            // the button needs a child named SpinBG that has an Image.
            MainGameSpinBTN.transform.FindChild("SpinBG").GetComponent<Image>().sprite = MainGameSpinDisableSprite[StopImage];
        }

        public void MainGameSpinSpinStop(bool SetSpinStop, string SpinBTNName) {

            // The new name matters because clicks are dispatched by object name, as in
            // buttonEvent.
            MainGameSpinBTN.name = SpinBTNName;

            if (SetSpinStop)
            {
                // true runs the Animator and puts sprite 0 on the first child, while false stops
                // it and uses sprite 1.
                MainGameSpinBTN.GetComponent<Animator>().enabled = SetSpinStop;
                MainGameSpinBTN.transform.GetChild(0).GetComponent<Image>().sprite = MainGameSpinSprite[0];
            }
            else {
                MainGameSpinBTN.GetComponent<Animator>().enabled = false;
                MainGameSpinBTN.transform.GetChild(0).GetComponent<Image>().sprite = MainGameSpinSprite[1];
            }
        }
    }
}
