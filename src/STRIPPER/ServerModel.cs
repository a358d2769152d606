using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Server Mordel
/// </summary>
namespace STRIPPER
{
    /// <summary>
    /// Server　State
    /// </summary>
    public class ServerModel : MonoBehaviour {
        public static ServerModel inst;					//Model.cs實體對應
		public string Token;							//授權碼
		public IDLogin _IDLogin;						//登入資訊
        public AutoSpin _Auto;							//自動遊玩設定
        public MachineState _States;					//機台狀態
        public ServerMessage _ServerMessage;			//錯誤訊息
        public SHTableList _TableList;					//機台選單資訊
        public MachineBonus _machineBonus;				//機台最高金額資訊
        public InitGame _InitGame;						//小遊戲資訊
        public PlayerInfo _playerInfo;					//玩家資訊
        public PlayerItem _playerItem;					//道具資訊
        [HideInInspector]
        public int _BetTypesPin;        //BetType解鎖拉桿
        [HideInInspector]
        public int codepage = 950;      //編碼        
		public PointType _PointType = PointType.PPoint; //測試用信用額度
		public string ip = "10.10.50.59";				//IP
		public string port = "20001";					//port
        [HideInInspector]
        public int[] _BetTypes = new int[1];   //BetTypes選單

        void Awake () {
			inst 			= this;
		}
	}
}//namespace END
