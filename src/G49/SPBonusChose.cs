/*
 * Runs the bonus box pick: three boxes and a 15-second timer that picks a box at random if the
 * player does not. The opened box shows the server's GameType. The other two show the two
 * remaining types in random order. After a 3-second pause the component hands control back to
 * SPBonusGame.ChoseEnd. OnEnable resets the animators, effects, texts and the timer, so each
 * open() starts a fresh round.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace G49
{
    public class SPBonusChose : MonoBehaviour
    {
        public GameObject pickAbox;
        public GameObject calculate8X;
        public List<Button> boxList = new List<Button>();
        public List<Animator> boxAnimList = new List<Animator>();
        public List<GameObject> hoieList = new List<GameObject>();
        public List<GameObject> openEffect = new List<GameObject>();

        /// <summary>
        /// Seconds since the panel was enabled, reset by initAnim.
        /// </summary>
        float dTime;
        /// <summary>
        /// Set once a box is opened, by a click or by the timeout, so a second click or a second
        /// timeout does nothing.
        /// </summary>
        bool enterFlag;
        void Awake()
        {
            AddEventListener();
        }
        void Update()
        {
            if (!enterFlag)
            {
                dTime += Time.deltaTime;
                if (dTime > 15)
                {
                    onClickBox(UnityEngine.Random.Range(0,3));
                    enterFlag = true;
                    SPMainGame.instance.bonusGame.closeCountDown();
                }
                else if (dTime > 9)
                {
                    // The countdown shows from 10 seconds on. For example, dTime 9.5 shows 15 - (9
                    // + 1) = 5, and dTime 14.2 shows 0.
                    SPMainGame.instance.bonusGame.openCountDown(15 - ((int)dTime + 1));
                }
            }
        }
        void AddEventListener()
        {

            // Each button passes its own index to onClickBox, so boxList, boxAnimList, hoieList
            // and openEffect must share the same order.
            boxList[0].onClick.AddListener(() => { onClickBox(0); });
            boxList[1].onClick.AddListener(() => { onClickBox(1); });
            boxList[2].onClick.AddListener(() => { onClickBox(2); });
        }

        void OnEnable()
        {
            initAnim();
        }

        /// <summary>
        /// 當按下按鈕時
        /// </summary>
        /// <param name="idx"></param>
        void onClickBox(int idx)
        {
            if (enterFlag) return;

            Audio.inst.ChoseBoxOpenSound();
            
            enterFlag = true;
            boxAnimList[idx].SetBool("isOver", false);
            boxAnimList[idx].SetBool("isOpen", true);
            // The "text" children are indexed by GameType minus one, so GameType 2 turns on the
            // second child.
            hoieList[idx].transform.FindChild("text").GetChild(SPServerModel.inst._machineBonus.GameType - 1).gameObject.SetActive(true);
			hoieList[idx].transform.FindChild("youhavewon").gameObject.SetActive(true);
            StartCoroutine(openAllBox(idx));


            SPMainGame.instance.bonusGame.closeCountDown();

            pickAbox.SetActive(false);
        }

        /// <summary>
        /// Waits 0.5 s, then plays the effect on the chosen box, then after another 0.5 s opens
        /// every box.
        /// </summary>
        IEnumerator openAllBox(int opened){
            yield return new WaitForSeconds(0.5f);

            openEffect[opened].SetActive(true);
            yield return new WaitForSeconds(0.5f);
            foreach (Animator anim in boxAnimList)
            {
                anim.SetBool("isOver", false);
                anim.SetBool("isOpen", true);
            }
            
            // The list starts with all three types and drops the won type. For example, if
            // GameType is 2, the other two boxes draw 1 and 3, and each drawn type is removed so
            // no type repeats.
            List<int> awardList = new List<int>() { 1, 2, 3 };
            awardList.Remove(SPServerModel.inst._machineBonus.GameType);
            for (int i = 0; i < 3; i++)
            {
                if (i == opened) continue;

                int idx = UnityEngine.Random.Range(0, awardList.Count);
                int awardIdx = awardList[idx];
                awardList.Remove(awardIdx);
                hoieList[i].transform.FindChild("text").GetChild(awardIdx - 1).gameObject.SetActive(true);
				hoieList[i].transform.FindChild("text").GetChild(awardIdx - 1).GetChild(0).gameObject.SetActive(true);
            }
            // Invoke calls the method by its string name, so renaming end() breaks the handoff to
            // ChoseEnd.
            Invoke("end", 3);
        }

        void end()
        {
            SPMainGame.instance.bonusGame.ChoseEnd();
        }

        #region method

        /// <summary>
        /// 初始化動畫(當開啟的時候)
        /// </summary>
        void initAnim()
        {
            pickAbox.SetActive(true);
            foreach (Animator anim in boxAnimList)
            {
                anim.SetBool("isOpen", false);
                anim.SetBool("isOver", true);
            }
			foreach(GameObject obj in openEffect){
				obj.SetActive(false);
			}
			foreach (GameObject obj in hoieList)
            {
				obj.transform.FindChild("youhavewon").gameObject.SetActive(false);
				GameObject txtObj = obj.transform.FindChild("text").gameObject;
				// Every child under "text" is hidden, so no label from an earlier round stays
				// visible.
				for (int i = 0; i < txtObj.transform.childCount; i++)
				{
					GameObject a = txtObj.transform.GetChild(i).gameObject;
					a.SetActive(false);
				}

            }
            
            enterFlag = false;
            dTime = 0;
        }


        /// <summary>
        /// 關閉
        /// </summary>
        public void close()
        {
            for (int i = 0; i < 3; i++)
            {
                GameObject tmpObj = hoieList[i].transform.FindChild("text").gameObject;
                for(int idx = 0; idx < tmpObj.transform.childCount; idx++)
                {
                    GameObject child = tmpObj.transform.GetChild(idx).gameObject;
                    // Each label is scaled to zero as well as hidden. initAnim does not reset this
                    // scale.
                    child.GetComponent<RectTransform>().localScale = new Vector2(0, 0);
                    GameObject subChild = child.transform.GetChild(0).gameObject;
                    subChild.SetActive(false);
                    child.SetActive(false);
                }

            }
            transform.gameObject.SetActive(false);
        }

        /// <summary>
        /// 打開
        /// </summary>
        public void open()
        {
            transform.gameObject.SetActive(true);
        }

        #endregion


    }
}
