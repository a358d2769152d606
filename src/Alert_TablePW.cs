/*
 * The SH game's table password panel (Control.Alerts[5]), shown by Alert.TablePW when a table
 * answers that it needs a password. Every edit is kept in SHServerModel._TableList.PW; confirm
 * sends the table request again with it, cancel and close clear it. Same panel as G49/G50's.
 */
using UnityEngine;
using UnityEngine.UI;

public class Alert_TablePW : MonoBehaviour
{
    InputField PW;
    Button GoTable;
    Button CancelTable;
    Button CloseBtn;

    void Awake()
    {
        PW = transform.FindChild("Hud/Password/InputField").GetComponent<InputField>();
        GoTable = transform.FindChild("ConfirmExit").GetComponent<Button>();
        CancelTable = transform.FindChild("CancelExit").GetComponent<Button>();
        CloseBtn = transform.FindChild("returnGame").GetComponent<Button>();
        SHServerModel.inst._TableList.PW = string.Empty;
    }

    void Start()
    {
        PW.onValueChange.AddListener((a) => { SHServerModel.inst._TableList.PW = PW.text; });
        GoTable.onClick.AddListener(() => { DoGoTable(); });
        CancelTable.onClick.AddListener(() => { Exit(); });
        CloseBtn.onClick.AddListener(() => { Exit(); });
    }

    void DoGoTable()
    {
        SHNetWork.inst.C2S_IntoBAR();
        Alert.inst.AlertOn(false);
    }

    void Exit()
    {
        SHServerModel.inst._TableList.PW = string.Empty;
        Alert.inst.AlertOn(false);
    }
}
