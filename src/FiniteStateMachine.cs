using System.Collections.Generic;

/// <summary>
/// Named states. EntryPoint only marks the first state: it is entered on the first Update, so
/// that every Awake (Audio, the models, the game's network) has run before its OnEnter.
/// Enter calls the old state's OnExit(next), makes the new state current and then calls its
/// OnEnter(prev); an Enter made inside OnEnter therefore ends in the state it names, and
/// entering the current state again runs its OnExit and OnEnter again.
/// </summary>
public class FiniteStateMachine
{
	Dictionary<string, IState> states = new Dictionary<string, IState>();
	string entryState;
	string currentName;
	IState current;

	public void Register(string name, IState state)
	{
		states[name] = state;
	}

	public void EntryPoint(string name)
	{
		entryState = name;
	}

	public void Enter(string name)
	{
		IState next = states[name];
		entryState = null;
		string prev = currentName;
		if (current != null)
		{
			current.OnExit(name);
		}
		currentName = name;
		current = next;
		next.OnEnter(prev);
	}

	public void Update()
	{
		if (entryState != null)
		{
			Enter(entryState);
		}
		if (current != null)
		{
			current.OnUpdate();
		}
	}
}
