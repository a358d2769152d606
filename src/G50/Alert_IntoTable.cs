using UnityEngine;
using UnityEngine.UI;

namespace G50
{
    public class Alert_IntoTable : MonoBehaviour
    {

        void Awake()
        {
            // KeepTable is shown plus one, so a stored 0 reads as machine 1.
            transform.FindChild("machineTxt").GetComponent<Text>().text = (G50ServerModel.inst._TableList.KeepTable + 1).ToString();
            transform.FindChild("closeBtn").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    onClickClse();
                }
            );
            transform.FindChild("ConfirmExit").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    enterOld();
                }
            );
            transform.FindChild("CancelExit").GetComponent<Button>().onClick.AddListener
            (
                () =>
                {
                    enterNew();
                }
            );
        }

        /// <summary>
        /// Neither enter method closes the popup itself.
        /// </summary>
        void enterNew()
        {
            Debuger.Log("進新桌");
            G50Network.instance.intoNewTable();
            Audio.inst.BTN_Click();
        }

        void enterOld()
        {
            Debuger.Log("進保留");
            G50Network.instance.intoKeepTable();
            Audio.inst.BTN_Click();
        }

        void onClickClse()
        {
            Alert.inst.closeAlert();
        }
    }
}
