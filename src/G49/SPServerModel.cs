/*
 * Holds the session's connection settings and the latest server data in one scene component. Other
 * code reaches it through the static inst, which is set in Awake, and reads or writes the public
 * fields directly.
 */
using UnityEngine;
namespace G49
{
    public class SPServerModel : MonoBehaviour
    {
        static public SPServerModel inst = null;

        void Awake()
        {
            inst = this;
        }

        public string Token;//客户端Token
        public NetworkType _NetworkType = NetworkType.EngineerLogin;
        public PointType _PointType = PointType.PPoint;
        /// <summary>
        /// ip and port are kept as strings, and the Inspector can override these defaults.
        /// </summary>
        public string ip = "10.10.50.59";
        public string port = "20001";
        
        [HideInInspector]
        public int codepage = 950;    //code page for IDLogin, SERVER mode use only
        public IDLogin _IDLogin;        //IDLogin

        public AutoSpin _Auto;
        public MachineState _States;

        public ServerMessage _ServerMessage;
        public G50.TableList _TableList;
        public MachineBonus _machineBonus;

        [HideInInspector]
        public int _BetTypesPin;

        /// <summary>
        /// Starts with a single slot and must be resized to match the game's bet regions.
        /// </summary>
        [HideInInspector]
        public int[] _BetTypes = new int[1];    //遊戲region中所有押注的measure，需依遊戲開發設定

        public InitGame _InitGame;
        public G50.PlayerInfo _playerInfo;
        public PlayerItem _playerItem;
    }
}
