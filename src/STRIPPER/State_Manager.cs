/*
 * Registers IntroScene as "Intro", enters it in Awake, then advances the state machine once per
 * frame in Update.
 */
using UnityEngine;

namespace STRIPPER
{
	public class State_Manager : MonoBehaviour {
		public FiniteStateMachine FSM = new FiniteStateMachine();
		public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();
		public void Awake()
		{
			FSM.Register("Intro", new IntroScene() );
			FSM.EntryPoint("Intro");
		}
		public void Update()
		{
			FSM.Update();
		}
	}
}
