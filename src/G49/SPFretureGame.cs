/*
 * Runs an eight-box pick bonus whose outcomes come from the server card list MyFreeGame3_CardList,
 * read in the order boxes are opened. Enabling the object resets the boxes, plays a highlight
 * sweep and then allows picking. An unpicked board is opened for the player after 15 idle seconds.
 * Each pick adds to number or multiplier until the end card shows or all boxes are open; the rest
 * are then revealed, and showCalculate shows the total and hands control back to the bonus game.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

namespace G49
{
    public class SPFretureGame : MonoBehaviour
    {
        public GameObject calculate;
        public Sprite clickImg, initImg;
        List<GameObject> awardItemList = new List<GameObject>();
        bool isCanChose;
        int choseCount;
        public Sprite[] openImgList;
        public Sprite[] closeImgList;
        public Sprite end;
        bool isEnd;

        int _number, _multiplier;
        List<GameObject> opendObjList = new List<GameObject>();
        void Awake()
        {
            // Boxes are found by name Button_01 to Button_08 under the card child, and their list
            // order is the order the sweep and random picks use.
            GameObject obj = transform.FindChild("card").gameObject;
            for (int i = 1; i <= 8; i++)
            {
                GameObject awardItem = obj.transform.FindChild("Button_0" + i).gameObject;
                awardItemList.Add(awardItem);
            }
            AddEventListener();
        }
        /// <summary>
        /// Setting number or multiplier turns its light and the score light off and on again, which
        /// retriggers them on every change.
        /// </summary>
        int number
        {
            get
            {
                return _number;
            }
            set
            {

                numberLigth.SetActive(false);
                numberLigth.SetActive(true);
                scoreLight.SetActive(false);
                scoreLight.SetActive(true);
                transform.FindChild("Text_bet").GetComponent<Text>().text = number.ToString();
                _number = value;
            }
        }



        int multiplier
        {
            get
            {
                return _multiplier;
            }
            set
            {
                multiPlierLigth.SetActive(false);
                multiPlierLigth.SetActive(true);
                scoreLight.SetActive(false);
                scoreLight.SetActive(true);
                transform.FindChild("Text_multiplier").GetComponent<Text>().text = multiplier.ToString();
                _multiplier = value;
            }
        }

        void OnEnable()
        {
            initAnim();
            StartCoroutine("showChoseEffect");
        }

        /// <summary>
        /// After two seconds each box is highlighted in turn for 0.3 seconds with a sound; picking
        /// is only allowed once the sweep ends.
        /// </summary>
        IEnumerator showChoseEffect()
        {
            yield return new WaitForSeconds(2);
            foreach (GameObject obj in awardItemList)
            {
                obj.transform.FindChild("chose").gameObject.SetActive(true);
                Audio.inst.ChosePromptSound();
                yield return new WaitForSeconds(0.3f);
                obj.transform.FindChild("chose").gameObject.SetActive(false);
            }
            isCanChose = true;
        }



        float dTime;
        public GameObject numberLigth;
        public GameObject multiPlierLigth;
        public GameObject scoreLight;
        /// <summary>
        /// Idle timer: after 9 seconds a countdown is shown, e.g. dTime 9.4 shows 15 - 10 = 5; past
        /// 15 seconds a box is opened automatically and the countdown closed.
        /// </summary>
        private void Update()
        {
            if (isCanChose && !isEnd)
            {
                dTime += Time.deltaTime;
                if (dTime > 15)
                {
                    randomOpne();
                    SPMainGame.instance.bonusGame.closeCountDown();
                }
                else if (dTime > 9)
                {
                    SPMainGame.instance.bonusGame.openCountDown(15 - ((int)dTime + 1));
                }
            }
        }

        /// <summary>
        /// Picks uniformly among unopened boxes and opens it as a click would.
        /// </summary>
        void randomOpne()
        {
            List<GameObject> noOpenedList = new List<GameObject>();
            foreach (GameObject obj in awardItemList)
            {
                if (!opendObjList.Contains(obj))
                {
                    noOpenedList.Add(obj);
                }
            }

            int index = Random.Range(0, noOpenedList.Count);
            GameObject _obj = noOpenedList[index];
            onClickBox(_obj);
            dTime = 0;
        }
        void AddEventListener()
        {
            foreach (GameObject gameObject in awardItemList)
            {
                EventTriggerListener.Get(gameObject).onEnter = onEnterBox;
                EventTriggerListener.Get(gameObject).onExit = onExitBox;
                EventTriggerListener.Get(gameObject).onClick = onClickBox;
            }
        }

        void onEnterBox(GameObject obj)
        {
            if (!isCanChose)
                return;
            if (opendObjList.Contains(obj))
                return;
            if (isEnd)
                return;
            obj.transform.FindChild("chose").gameObject.SetActive(true);
        }
        void onExitBox(GameObject obj)
        {
            if (!isCanChose)
                return;
            if (opendObjList.Contains(obj))
                return;
            if (isEnd)
                return;
            obj.transform.FindChild("chose").gameObject.SetActive(false);
        }

        /// <summary>
        /// The box joins opendObjList before showResult so showEnd skips it, and choseCount rises
        /// only afterward, so the first pick reads card entry 0, the second entry 1, and so on.
        /// </summary>
        void onClickBox(GameObject obj)
        {
            if (!isCanChose)
                return;
            if (opendObjList.Contains(obj))
                return;
            if (isEnd)
                return;

            Audio.inst.ChoseBoxOpenSound();
            opendObjList.Add(obj);
            obj.transform.FindChild("chose").gameObject.SetActive(false);
            obj.transform.FindChild("Bonus_EFX").gameObject.SetActive(true);
            obj.GetComponent<Image>().sprite = clickImg;
            showResult(obj);
            dTime = 0;

            choseCount++;
            SPMainGame.instance.bonusGame.closeCountDown();
        }
        /// <summary>
        /// Card values: 0 is the end card, 1 to 4 add 2, 3, 5 or 10 to number, 5 to 7 add 1, 2 or 3
        /// to multiplier; the score shown is number times multiplier.
        /// </summary>
        void showResult(GameObject obj)
        {
            Image img = obj.transform.FindChild("Image").GetComponent<Image>();
            img.enabled = true;
            int idx = SPServerModel.inst._machineBonus.MyFreeGame3_CardList[choseCount];
            if (idx == 0)
            {
                img.sprite = end;
                showEnd();
            }
            else
            {
                img.sprite = openImgList[idx - 1];
                switch (idx)
                {
                    case 1:
                        number += 2;
                        break;
                    case 2:
                        number += 3;
                        break;
                    case 3:
                        number += 5;
                        break;
                    case 4:
                        number += 10;
                        break;
                    case 5:
                        multiplier += 1;
                        break;
                    case 6:
                        multiplier += 2;
                        break;
                    case 7:
                        multiplier += 3;
                        break;
                }
                updateScore();
                // choseCount is still the index of this pick, so 7 means the eighth and last box
                // has been opened.
                if (choseCount >= 7)
                {
                    showEnd();
                }
            }


        }

        /// <summary>
        /// Each unopened box is revealed with the next card entry: choseCount is raised before
        /// reading, so if the end card came at entry 2, the first unopened box shows entry 3.
        /// </summary>
        void showEnd()
        {
            isEnd = true;
            foreach (GameObject obj in awardItemList)
            {
                if (!opendObjList.Contains(obj))
                {
                    Image img = obj.transform.FindChild("Image").GetComponent<Image>();
                    img.enabled = true;
                    choseCount++;
                    obj.GetComponent<Button>().interactable = false;
                    int idx = SPServerModel.inst._machineBonus.MyFreeGame3_CardList[choseCount];
                    img.sprite = closeImgList[idx - 1];
                }
            }

            StartCoroutine("showCalculate");
        }

        void updateScore()
        {
            transform.FindChild("Text_bet").GetComponent<Text>().text = number.ToString();
            transform.FindChild("Text_multiplier").GetComponent<Text>().text = multiplier.ToString();
            transform.FindChild("Text_score").GetComponent<Text>().text = (number * multiplier).ToString();
        }

        /// <summary>
        /// Shows the total multiplier and total bet, counts the server win up from 0 over two
        /// seconds while adding it to the main game with 3, then plays the door animation and ends
        /// the bonus.
        /// </summary>
        IEnumerator showCalculate()
        {
            yield return new WaitForSeconds(1);
            calculate.SetActive(true);
            calculate.transform.FindChild("Total_Multiplier").GetComponent<Text>().text = (number * multiplier).ToString("#,###");
            calculate.transform.FindChild("Total_Bet").GetComponent<Text>().text = SPServerModel.inst._machineBonus.TotalBet.ToString("#,###");
            calculate.transform.FindChild("Total_win").GetComponent<Text>().text = "0";
            yield return new WaitForSeconds(1.5f);
            Audio.inst.PointCountDown();
            SPTweenTxt.valueTo(calculate.transform.FindChild("Total_win").gameObject, 0L, SPServerModel.inst._machineBonus.MyFreeGame3_WinPoint, 2.0f, true);
            SPMainGame.instance.addWinMoney(SPServerModel.inst._machineBonus.MyFreeGame3_WinPoint, 3);
            yield return new WaitForSeconds(2 + 1.5f);
            yield return new WaitForSeconds(0.5f);
            SPMainGame.instance.bonusGame.doorAnim.SetActive(false);
    Audio.inst.OpenDoorSound();
            SPMainGame.instance.bonusGame.doorAnim.SetActive(true);
            StartCoroutine(SPMainGame.instance.bonusGame.endBonus());
        }

        /// <summary>
        /// Both values start at 1, so the score starts at 1 and each pick adds to number or
        /// multiplier from there.
        /// </summary>
        void initAnim()
        {
            isCanChose = false;
            choseCount = 0;
            isEnd = false;

            number = 1;
            multiplier = 1;
            updateScore();
            calculate.SetActive(false);
            opendObjList.Clear();
            foreach (GameObject obj in awardItemList)
            {
                obj.GetComponent<Button>().interactable = true;
                obj.GetComponent<Image>().sprite = initImg;
                obj.transform.FindChild("Image").GetComponent<Image>().enabled = false;
            }
        }


        public void open()
        {
            transform.gameObject.SetActive(true);
        }
        /// <summary>
        /// Effects on opened boxes are hidden here, since initAnim does not turn them off.
        /// </summary>
        public void close()
        {
            foreach (GameObject obj in awardItemList)
            {
                obj.transform.FindChild("Bonus_EFX").gameObject.SetActive(false);
            }
            transform.gameObject.SetActive(false);
        }
    }


}
