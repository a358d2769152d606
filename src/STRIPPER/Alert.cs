/*
 * Hosts every modal dialog as one shared instance reached through Alert.inst. AlertEmbed empties
 * AlertParent, stores the title, body, button labels and callback names in public fields, and
 * instantiates the prefab from Control.inst.GetAlerts as a child named Embed_ plus the resource
 * name. For the confirm box, a coroutine waits for Alert_ConfirmBox.inst, pushes the stored texts
 * into it and only then shows BG and AlertParent; other panels are shown at once. The trigger
 * methods at the end are presets for AlertEmbed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace STRIPPER
{
    public class Alert : MonoBehaviour
    {
        public static Alert inst;
        public Transform BG;
        public Transform Parent;
        public Transform MyInstance;

        /// <summary>
        /// Texts for the next dialog; null leaves the prefab's own text. The _Func fields name
        /// methods on Alert_ConfirmBox that its buttons call by name.
        /// </summary>
        public string H1;
        public string P;
        public string BTN0;
        public string BTN0_Func;
        public string BTN1;
        public string BTN1_Func;
        public bool isCloseBTN;
        /// <summary>
        /// Set the first time Disconnected runs and never cleared here, so only one disconnect box
        /// is shown per Alert lifetime.
        /// </summary>
        bool isShowDisconnect;
        void Awake()
        {
            inst = this;
            Alert_Set();
        }
        void Start()
        {

        }
        #region Alert_Set
        void Alert_Set()
        {
            // Both children are looked up by name in Awake; AlertOn and AlertEmpty rely on them.
            BG = transform.FindChild("BG");
            Parent = transform.FindChild("AlertParent");
        }
        #endregion
        #region Alert_UI
        #endregion
        #region Alert_BTN
        #endregion

        /// <summary>
        /// Depends on AlertEmbed naming instances Embed_ plus the resource name, so this detects an
        /// open Panel_Info.
        /// </summary>
        public bool isInfo()
        {
            return Parent.FindChild("Embed_Panel_Info") != null;
        }

        /// <summary>
        /// Hiding also empties the dialog, so a hidden alert never keeps stale texts or panels.
        /// </summary>
        public void AlertOn(bool On = false)
        {
            BG.gameObject.SetActive(On);
            Parent.gameObject.SetActive(On);
            if (!On)
            {
                AlertEmpty();
            }
        }

        public void AlertEmpty()
        {
            StringSetDefault();
            // Destroy is deferred to the end of the frame, so childCount stays stable while this
            // loop runs.
            for (var fori = 0; fori < Parent.childCount; fori++)
            {
                GameObject aChild = Parent.GetChild(fori).gameObject;
                Destroy(aChild);
            }
        }

        void StringSetDefault()
        {
            H1 = null;
            P = null;
            BTN0 = null;
            BTN1 = null;
            BTN0_Func = null;
            BTN1_Func = null;
        }


        public void AlertEmbed(string ResourcesName = "", bool On = true, string MyH1 = null, string MyP = null,
        string MyBTN0 = null, string MyBTN0_Func = null, string MyBTN1 = null, string MyBTN1_Func = null,
        bool isClose = true)
        {
            bool isExists = Control.inst.GetAlerts(ResourcesName) != null;
            // Every call first discards the previous panel and its texts, so at most one embedded
            // panel exists at a time.
            AlertEmpty();
            if (MyH1 != null)
            {
                H1 = MyH1;
            }
            if (MyP != null)
            {
                P = MyP;
            }
            if (MyBTN0 != null)
            {
                BTN0 = MyBTN0;
            }
            if (MyBTN1 != null)
            {
                BTN1 = MyBTN1;
            }
            if (MyBTN0_Func != null)
            {
                BTN0_Func = MyBTN0_Func;
            }
            if (MyBTN1_Func != null)
            {
                BTN1_Func = MyBTN1_Func;
            }
            isCloseBTN = isClose;
            // A panel is created only when On is true and the resource exists; otherwise
            // AlertParent stays empty.
            if (On && isExists)
            {
                GameObject MyInstantiate = Instantiate(Control.inst.GetAlerts(ResourcesName));
                MyInstantiate.name = "Embed_" + ResourcesName;
                MyInstantiate.GetComponent<Transform>().SetParent(Parent, false);
                MyInstance = MyInstantiate.transform;
            }

            // The confirm box is shown only by the coroutine; stopping and restarting it by name
            // leaves a single pending run, so rapid calls do not apply two sets of texts.
            if (ResourcesName == "Panel_ConfirmBox")
            {
                StopCoroutine("Panel_ConfirmBox");
                StartCoroutine("Panel_ConfirmBox");
            }
            else
            {
                AlertOn(On && isExists);
            }
        }
        #region [[Panel_ConfirmBox]]
        IEnumerator Panel_ConfirmBox()
        {
            // Yields one frame at a time until the new box's Awake has set Alert_ConfirmBox.inst.
            while (!Alert_ConfirmBox.inst)
            {
                yield return null;
            }
            if (H1 != null)
            {
                Alert_ConfirmBox.inst.DoH1(H1);
            }
            if (P != null)
            {
                Alert_ConfirmBox.inst.DoP(P);
            }
            if (BTN0 != null || BTN1 != null)
            {
                // A button with no callback falls back to closing the window.
                if (BTN0_Func == null)
                {
                    BTN0_Func = "DoCloseWindow";
                }
                Alert_ConfirmBox.inst.DoBTN(BTN0, BTN0_Func, BTN1, BTN1_Func);
            }
            else
            {
                // With no labels both buttons are hidden; the close button is handled separately
                // from isCloseBTN.
                Alert_ConfirmBox.inst.NoBTN();
            }
            Alert_ConfirmBox.inst.isCloseBTN(isCloseBTN);
            AlertOn(true);
        }
        #endregion

        //=========================================================================================
        #region Different Alert Trigger
        public void TablePW()
        {
            AlertEmbed("Panel_TablePW", true, null, null, null, null, null, null, true);
        }
        public void WrongNumber()
        {
            AlertEmbed("Panel_ConfirmBox", true, "登入錯誤", "你輸入的帳號或密碼錯誤，請稍候再試", "確定", null, null, null, false);
        }
        public void TableFull()
        {
            AlertEmbed("Panel_ConfirmBox", true, "座位已滿", "目前座位已滿，請稍候再試", "確定", null, null, null, false);
        }

        public void TablePlaying()
        {
            AlertEmbed("Panel_ConfirmBox", true, "機台有人", "目前機台有人，請選擇其他機台", "確定", null, null, null, false);
        }

        public void TableHold()
        {
            AlertEmbed("Panel_ConfirmBox", true, "機台保留中", "目前機台保留中，請選擇其他機台", "確定", null, null, null, false);
        }

        public void Disconnected()
        {
            if (!isShowDisconnect)
            {
                isShowDisconnect = true;
                AlertEmbed("Panel_ConfirmBox", true, "你斷線了", "你已經斷線了，請稍候再試", "關閉", "DoQuit", null, null, false);
            }
        }

        public void NoMoney()
        {
            AlertEmbed("Panel_ConfirmBox", true, "金幣不夠", "你的金幣不夠了", "確定", null, null, null, false);
        }

        /// <summary>
        /// The only preset with two buttons: the first quits, the second closes the box.
        /// </summary>
        public void Exit()
        {
            AlertEmbed("Panel_ConfirmBox", true, "關閉程式？", "確定要關閉程式？", "確定", "DoQuit", "取消", "DoCloseWindow", false);
        }

        #endregion
    }
}
