using UnityEngine;
public class State_Manager : MonoBehaviour {
	public FiniteStateMachine FSM = new FiniteStateMachine();
	public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();

	// Use this for initialization
	public void Awake () {
		FSM.Register("Intro", new SHIntroScene());
		FSM.EntryPoint("Intro");
	}
	
	// Update is called once per frame
	public void Update () {
		FSM.Update();
	}
}
