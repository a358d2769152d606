/*
 * Lobby state: on entry it shows and sets up the lobby and turns alerts off, then it runs the
 * lobby update on every frame.
 */
using UnityEngine;

namespace G50
{
	public class LobbyScene : IState
	{
		public LobbyScene()
		{
		}

		public void OnEnter(string prevState)
		{
			Control.inst.StateShow("LobbyScene");
			Control.inst.LobbyAwake();
			Alert.inst.AlertOn(false);
		}

		public void OnExit(string nextState)
		{
		}

		public void OnUpdate()
		{
            Control.inst.LobbyUpdate();
		}

	}

}
