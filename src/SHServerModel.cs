/*
 * Holds the slot game's shared session state in a scene instance reached through inst. It covers
 * login type, credentials, token, table list, bet data and player data, which SHNetWork reads and
 * updates.
 */
using UnityEngine;

public class SHServerModel : MonoBehaviour
{
    public static SHServerModel inst;

    //目錄登入。
    public NetworkType _NetworkType = NetworkType.EngineerLogin;

    //玩家操作的Token。
    public string Token;

    //output encoding
    [HideInInspector]
    public int codepage = 950;

    //登入ID。
    public IDLogin _IDLogin;

    //自動遊戲。
    public AutoSpin _Auto;

    //顯示於server。
    public string ip = "10.10.50.59";
    public string port = "20001";

    //遊戲狀態。
    public MachineState _States;

    //跑馬燈。
    public ServerMessage _ServerMessage;

    // 機台列表
    public SHTableList _TableList;

    //遊戲詳情。
    public MachineBonus _machineBonus;

    //預設參數。
    public InitGame _InitGame;

    //玩家資訊。
    public PlayerInfo _playerInfo;

    //玩家道具。
    public PlayerItem _playerItem;

    //玩家貨幣單位。
    public PointType _PointType = PointType.PPoint;

    [HideInInspector]
    public int[] _BetTypes = new int[1];
    [HideInInspector]
    public int _BetTypesPin = 0;

    // Use this for initialization
    void Awake()
    {
        // Set in Awake, so SHNetWork's Start can read it once both components have woken.
        inst = this;
    }
}
