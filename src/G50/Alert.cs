/*
 * Hosts every popup as a single scene instance. Awake stores the component in inst and finds the
 * BG and AlertParent children. AlertEmbed first destroys whatever sits under Parent, then
 * instantiates the MessageBoxList prefab chosen by a msgTyp value. With no message it shows or
 * hides both layers through AlertOn; with a message it hands the value to the new box's
 * Alert_ConfirmBox and shows both layers directly. The named methods are fixed shortcuts into
 * AlertEmbed, and closeAlert hides and empties. nowMsg holds the message on screen and is cleared
 * whenever the popups are emptied.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class Alert : MonoBehaviour
    {
        /// <summary>
        /// Each value's number is used by Alert_ConfirmBox as an index into its MsgList, so the
        /// order here must match that array.
        /// </summary>
        public enum msgTxet
        {
            Null = 0,
            WrongNumber = 1,
            TableFull = 2,
            TablePlaying = 3,
            TableHold = 4,
            Disconnected = 5,
            NoMoney = 6,
            Exit = 7,
            StopBetnExit = 8,           //下注中(按退桌)
            StopBetGetMoney = 9,          //下注中(按洗碼)
        }

        /// <summary>
        /// Each value's number indexes MessageBoxList, so ConfirmBox = 1 picks MessageBoxList[1];
        /// reordering either one changes which prefab opens.
        /// </summary>
        public enum msgTyp
        {
            Info = 0,
            ConfirmBox = 1,
            IntoTable = 2,
            KeepTable = 3,
            TablePw = 4,
            Login = 5,
            IDLogin = 6,
        }

        /// <summary>
        /// Assigned in Awake; if more than one Alert wakes, the last one to wake is the one every
        /// caller reaches.
        /// </summary>
        public static Alert inst;
        public Transform BG;
        public Transform Parent;
        public Transform MyInstance;
        /// <summary>
        /// Set only when a message box is shown and reset to Null by AlertEmpty; Disconnected reads
        /// it to avoid reopening the same box.
        /// </summary>
        msgTxet nowMsg;

        public GameObject[] MessageBoxList;

        /* 初始化 */
        void Awake()
        {
            inst = this;
            Alert_Set();
        }

        /* 初始化 */
        void Start()
        {
            nowMsg = msgTxet.Null;
        }

        void Alert_Set()
        {
            BG = transform.FindChild("BG");
            Parent = transform.FindChild("AlertParent");
        }

        /* 判斷是否在訊息清單頁 */
        public bool isInfo()
        {
            // Relies on AlertEmbed naming instances "Embed_" plus the prefab name. Destroy is
            // deferred to the end of the frame, so a panel closed this frame still counts here.
            bool res = Parent.FindChild("Embed_Panel_Info") != null;
            return res;
        }

        /* 強制關閉選單 */
        public void AlertOn(bool On = false)
        {
            // On defaults to false, so a call with no argument hides both layers and empties them.
            BG.gameObject.SetActive(On);
            Parent.gameObject.SetActive(On);

            if (!On)
            {
                AlertEmpty();
            }
        }

        /* 清除 Alert 選單 */
        public void AlertEmpty()
        {
            // Destroy only takes effect at the end of the frame, so childCount does not shrink
            // during the loop and each index still reaches a distinct child.
            for (int i = 0; i < Parent.childCount; i++)
            {
                GameObject child = Parent.GetChild(i).gameObject;
                GameObject.Destroy(child);
            }
            nowMsg = msgTxet.Null;
        }

        /* 關閉Alert面板並移除自身UI */
        public void closeAlert()
        {
            AlertOn();
        }

        public void AlertEmbed(msgTyp panel, bool On = true, msgTxet msg = msgTxet.Null)
        {
            //關閉面板 清除 Alert 
            AlertEmpty();

            if (On)
            {
                // The msgTyp value is cast straight to an array index; MessageBoxList must have an
                // entry at that position.
                GameObject myAlert = (GameObject)Instantiate(MessageBoxList[(int)panel]);
                myAlert.transform.name = "Embed_" + MessageBoxList[(int)panel].name;
                // Passing false keeps the prefab's local layout instead of its world position
                // under Parent.
                myAlert.GetComponent<Transform>().SetParent(Parent, false);
                MyInstance = myAlert.transform;
            }

            // Without a message, AlertOn(On) shows or hides; when On is false it also calls
            // AlertEmpty a second time.
            if (msg == msgTxet.Null)
            {
                AlertOn(On);
            }
            else
            {
                nowMsg = msg;
                // The instance just created must carry Alert_ConfirmBox, which switches on the
                // image for msg.
                MyInstance.GetComponent<Alert_ConfirmBox>().setMsgString(msg);

                BG.gameObject.SetActive(On);
                Parent.gameObject.SetActive(On);
            }
        }

        public void TablePW()
        {
            AlertEmbed(msgTyp.TablePw, true, msgTxet.Null);
        }

        public void WrongNumber()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.WrongNumber);
        }

        public void TableFull()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.TableFull);
        }

        public void TablePlaying()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.TablePlaying);
        }

        public void TableHold()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.TableHold);
        }

        public void Disconnected()
        {
            // Repeated disconnect events leave the open box in place instead of rebuilding it.
            if (nowMsg == msgTxet.Disconnected)
                return;

            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.Disconnected);
        }

        public void NoMoney()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.NoMoney);
        }

        public void Exit()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.Exit);
        }

        public void StoreHold()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.StopBetGetMoney);
        }

        public void ExitMainGame()
        {
            AlertEmbed(msgTyp.ConfirmBox, true, msgTxet.StopBetnExit);
        }

    }
}
