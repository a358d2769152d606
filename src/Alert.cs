/*
 * The SH game's (type 40) modal dialogs, reached through Alert.inst: the same host as
 * STRIPPER.Alert, bound to the root Control.GetAlerts prefabs. AlertEmbed empties AlertParent,
 * keeps the texts and button callback names, and instantiates the prefab as Embed_ plus its name.
 * The confirm box is filled by a coroutine once Alert_ConfirmBox.inst is awake and only then
 * shown; other panels are shown at once. The methods at the end are presets for AlertEmbed.
 */
using UnityEngine;
using System.Collections;

public class Alert : MonoBehaviour
{
    public static Alert inst;
    Transform BG;
    public Transform Parent;

    // Texts for the next confirm box; null leaves the prefab's own text. The _Func strings name
    // methods of Alert_ConfirmBox that its buttons call by name.
    string H1;
    string P;
    string BTN0;
    string BTN0_Func;
    string BTN1;
    string BTN1_Func;
    bool isCloseBTN;

    void Awake()
    {
        inst = this;
        BG = transform.FindChild("BG");
        Parent = transform.FindChild("AlertParent");
    }

    public bool isInfo()
    {
        return Parent.FindChild("Embed_Panel_Info") != null;
    }

    /// <summary>
    /// Hiding also empties the dialog.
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

    void AlertEmpty()
    {
        H1 = null;
        P = null;
        BTN0 = null;
        BTN1 = null;
        BTN0_Func = null;
        BTN1_Func = null;
        for (var fori = 0; fori < Parent.childCount; fori++)
        {
            Destroy(Parent.GetChild(fori).gameObject);
        }
    }

    public void AlertEmbed(string ResourcesName = "", bool On = true, string MyH1 = null, string MyP = null,
    string MyBTN0 = null, string MyBTN0_Func = null, string MyBTN1 = null, string MyBTN1_Func = null,
    bool isClose = true)
    {
        bool isExists = Control.inst.GetAlerts(ResourcesName) != null;
        AlertEmpty();
        if (MyH1 != null) H1 = MyH1;
        if (MyP != null) P = MyP;
        if (MyBTN0 != null) BTN0 = MyBTN0;
        if (MyBTN1 != null) BTN1 = MyBTN1;
        if (MyBTN0_Func != null) BTN0_Func = MyBTN0_Func;
        if (MyBTN1_Func != null) BTN1_Func = MyBTN1_Func;
        isCloseBTN = isClose;
        if (On && isExists)
        {
            GameObject MyInstantiate = Instantiate(Control.inst.GetAlerts(ResourcesName));
            MyInstantiate.name = "Embed_" + ResourcesName;
            MyInstantiate.transform.SetParent(Parent, false);
        }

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

    IEnumerator Panel_ConfirmBox()
    {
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
            if (BTN0_Func == null)
            {
                BTN0_Func = "DoCloseWindow";
            }
            Alert_ConfirmBox.inst.DoBTN(BTN0, BTN0_Func, BTN1, BTN1_Func);
        }
        else
        {
            Alert_ConfirmBox.inst.NoBTN();
        }
        Alert_ConfirmBox.inst.isCloseBTN(isCloseBTN);
        AlertOn(true);
    }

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
    public void NoMoney()
    {
        AlertEmbed("Panel_ConfirmBox", true, "金幣不夠", "你的金幣不夠了", "確定", null, null, null, false);
    }
}
