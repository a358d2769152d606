/// <summary>A state of FiniteStateMachine: OnEnter when entered, OnExit when left, OnUpdate every frame.</summary>
public interface IState
{
	void OnEnter(string prevState);
	void OnExit(string nextState);
	void OnUpdate();
}
