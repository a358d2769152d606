/*
 * Drives the confirm box. Awake wires the close, confirm and cancel buttons. Alert.AlertEmbed then
 * calls setMsgString to pick the message image and the button layout. Each button plays the click
 * sound, then either quits the application or closes the popup through Alert.inst.closeAlert,
 * depending on the stored message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class Alert_ConfirmBox : MonoBehaviour
    {
        /// <summary>
        /// Indexed by the numeric value of Alert.msgTxet.
        /// </summary>
        public GameObject[] MsgList;

        Alert.msgTxet Msg;

        void Awake()
        {
            transform.FindChild("CloseBtn").GetComponent<Button>().onClick.AddListener
            (
                () => {
                    DoCloseWindow();
                }
            );

            transform.FindChild("ConfirmExit").GetComponent<Button>().onClick.AddListener
            (
                () => {
                    onClickEnter();
                }
            );

            transform.FindChild("CancelExit").GetComponent<Button>().onClick.AddListener
            (
                () => {
                    onClickCancel();
                }
            );
        }

        public void setMsgString(Alert.msgTxet msgIdx)
        {
            Msg = msgIdx;

            // The loop hides every non-null image and re-shows the target each pass, so the target
            // ends up visible. With target 2 and three images: pass 0 hides 0 and shows 2, pass 1
            // hides 1, pass 2 hides 2 and then shows it again.
            for (int i = 0; i < MsgList.Length; i++)
            {
                if (MsgList[i] != null)
                {
                    // TableFull has no cancel choice, so the cancel button is hidden and confirm
                    // is centred at x 0; other messages place confirm at x -214, beside cancel.
                    if (Msg == Alert.msgTxet.TableFull)
                    {
                        transform.FindChild("CancelExit").gameObject.SetActive(false);
                        transform.FindChild("ConfirmExit").GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -226f, 0);
                    }
                    else
                    {
                        transform.FindChild("CancelExit").gameObject.SetActive(true);
                        transform.FindChild("ConfirmExit").GetComponent<RectTransform>().anchoredPosition = new Vector3(-214, -226f, 0);
                    }

                    MsgList[i].SetActive(false);
                    MsgList[(int)msgIdx].SetActive(true);
                }
                else
                {
                    Debug.LogWarning("沒有這個訊息圖片 MsgIdx : " + (int)msgIdx);
                }
            }
        }

        void onClickEnter()
        {
            Audio.inst.BTN_Click();

            // On confirm, Exit and Disconnected both quit; every other message just closes.
            if (Msg == Alert.msgTxet.Exit)
            {
                DoQuit();
                return;
            }

            if (Msg == Alert.msgTxet.Disconnected)
            {
                DoQuit();
                return;
            }

            Alert.inst.closeAlert();
        }

        void onClickCancel()
        {
            Audio.inst.BTN_Click();

            // For Disconnected, cancel and close quit as well, so the box can only end the
            // application.
            if (Msg == Alert.msgTxet.Disconnected)
            {
                DoQuit();
                return;
            }

            Alert.inst.closeAlert();
        }

        void DoCloseWindow()
        {
            Audio.inst.BTN_Click();

            if (Msg == Alert.msgTxet.Disconnected)
            {
                DoQuit();
                return;
            }

            Alert.inst.closeAlert();
        }

        void DoQuit()
        {
            // Reached from a button, this plays the click sound a second time. Application.Quit is
            // ignored in the editor.
            Audio.inst.BTN_Click();
            Application.Quit();
        }

        public void isCloseBTN(bool isClose)
        {
            transform.FindChild("CloseBtn").gameObject.SetActive(isClose);
        }
    }
}
