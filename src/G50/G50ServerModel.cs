/*
 * Singleton set in the inspector that holds the server address, the login token, the network mode
 * and the shared state objects that G50Network reads to build its requests. _NetworkType chooses
 * the connection and login path.
 */
using UnityEngine;

namespace G50
{
	public class G50ServerModel : MonoBehaviour
	{
		[HideInInspector]public int codepage = 950;//950用繁體，1251俄文
		public NetworkType _NetworkType = NetworkType.EngineerLogin;
		public PointType _PointType = PointType.PPoint;
		public static G50ServerModel inst;

		public string ip = "10.10.50.59";
		public string port = "20001";

		/// <summary>
		/// An empty token means there is no login yet, and exactly "0" marks a rejected login.
		/// </summary>
		public string Token;
		public string UrlToken;

		public IDLogin _IDLogin ;
		public AutoSpin _Auto;
		public MachineState _States;
		public ServerMessage _ServerMessage;
		public TableList _TableList;

		public MachineBonus _machineBonus;
		public InitGame _InitGame;

		public PlayerInfo _playerInfo;
		public PlayerItem _playerItem;
		[HideInInspector]public int[] _BetTypes = new int[1];
		[HideInInspector]public int _BetTypesPin;
		void Awake()
		{
			inst = this;
		}

	}

}
