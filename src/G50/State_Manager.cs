/*
 * Runs a state machine that starts in the Intro state and advances it once per frame; Intro is the
 * only state registered here.
 */
using UnityEngine;

namespace G50
{
	public class State_Manager : MonoBehaviour
	{
		public FiniteStateMachine FSM = new FiniteStateMachine();
		public static EventSystem.Dispatcher Events= new EventSystem.Dispatcher();

        public void Awake()
		{
			FSM.Register("Intro", new IntroScene());
			FSM.EntryPoint("Intro");
		}

		public void Update()
		{
			FSM.Update();
		}
	}

}
