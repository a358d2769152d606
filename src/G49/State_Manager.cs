/*
 * Owns the scene state machine. In Awake it registers the "Intro" state and sets it as the entry
 * point. Update then runs the machine once per frame. Events is a static dispatcher that every
 * user shares.
 */
using UnityEngine;
namespace G49{
	public class State_Manager : MonoBehaviour {
		public FiniteStateMachine FSM = new FiniteStateMachine();
		public static EventSystem.Dispatcher Events = new EventSystem.Dispatcher();
		//***************************************************
		// Function Name:Awake
		// Describe:在呼叫任何Start之前開始執行它一次
		//***************************************************
		public void Awake(){
			// 註冊場景
			FSM.Register("Intro", new IntroScene() );	//具有 IState 的屬性 //Register States
			// 指定開始執行場景
			FSM.EntryPoint("Intro");
		}
		// ***************************************************
		// Function Name:Update
		// Describe:每幅畫面執行一次的SCRIPT
		//***************************************************
		public void Update(){
			FSM.Update();
		}
	}
}
