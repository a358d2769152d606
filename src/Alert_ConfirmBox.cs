/*
 * The SH game's confirm box prefab (Control.Alerts[0]), filled by Alert: the same box as
 * STRIPPER.Alert_ConfirmBox, with its table choices sent through SHNetWork. Button callbacks are
 * method names on this component run through Invoke (DoCloseWindow, intoKeepTable, intoNewTable).
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert_ConfirmBox : MonoBehaviour
{
    public static Alert_ConfirmBox inst;
    Transform H1;
    Transform P;
    Transform BTN_0;
    Transform BTN_1;
    Button CloseWindow;

    void Awake()
    {
        inst = this;
        H1 = transform.FindChild("H1");
        P = transform.FindChild("P");
        BTN_0 = transform.FindChild("BTN_0");
        BTN_1 = transform.FindChild("BTN_1");
        CloseWindow = transform.FindChild("BTN_CLose").GetComponent<Button>();
    }

    void Start()
    {
        CloseWindow.onClick.AddListener(() => { DoCloseWindow(); });
    }

    void DoCloseWindow()
    {
        Alert.inst.AlertEmbed(string.Empty, true, null, null, null, null, null, null, true);
        Audio.inst.BTN_Click();
    }

    public void DoH1(string MyH1)
    {
        H1.GetComponent<Text>().text = MyH1;
    }
    public void DoP(string MyP)
    {
        P.FindChild("Span").GetComponent<Text>().text = MyP;
    }
    /// <summary>
    /// A null BTN1 removes the second button and centres the first.
    /// </summary>
    public void DoBTN(string BTN0, string BTN0_Func, string BTN1, string BTN1_Func)
    {
        BTN_0.FindChild("Text").GetComponent<Text>().text = BTN0;
        BTN_1.FindChild("Text").GetComponent<Text>().text = BTN1;
        Button b0 = BTN_0.GetComponent<Button>();
        Button b1 = BTN_1.GetComponent<Button>();
        if (BTN1 == null)
        {
            Destroy(BTN_1.gameObject);
            RectTransform RT = BTN_0.GetComponent<RectTransform>();
            Vector3 V3 = RT.localPosition;
            V3.x = 0;
            RT.localPosition = V3;
        }
        if (BTN0_Func != null)
        {
            b0.onClick.AddListener(() => { Invoke(BTN0_Func, 0); });
        }
        if (BTN1_Func != null)
        {
            b1.onClick.AddListener(() => { Invoke(BTN1_Func, 0); });
        }
    }
    public void NoBTN()
    {
        BTN_0.gameObject.SetActive(false);
        BTN_1.gameObject.SetActive(false);
    }
    public void isCloseBTN(bool isClose)
    {
        CloseWindow.gameObject.SetActive(isClose);
    }

    void intoKeepTable()
    {
        Debuger.Log("進保留");
        SHNetWork.inst.intoKeepTable();
        Audio.inst.BTN_Click();
    }
    void intoNewTable()
    {
        Debuger.Log("進新桌");
        SHNetWork.inst.intoNewTable();
        Audio.inst.BTN_Click();
    }
}
