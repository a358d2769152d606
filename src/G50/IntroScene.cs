/*
 * Intro state: on entry it shows the intro view and plays the intro audio. Unless the game runs in
 * NoNetwork mode, it also starts the loading bar; in NoNetwork mode it goes straight to the lobby.
 */
using UnityEngine;

namespace G50
{
	public class IntroScene : IState
	{
		public IntroScene()
		{
		}

		public void OnEnter(string prevState)
		{
			Control.inst.StateShow("IntroScene");
			Audio.inst.Intro();
			if(!G50Network.instance.isNoNetwork()) G50Network.instance.LoadingPa();
			else Control.inst.FSM.Enter("Lobby");
		}

		public void OnExit(string nextState)
		{
		}

		public void OnUpdate()
		{
		}
	}

}
