using System;
using System.Collections.Generic;

namespace EventSystem
{
	/// <summary>Named events: every handler registered for a name runs, in order, on Trigger.</summary>
	public class Dispatcher
	{
		Dictionary<string, Action> handlers = new Dictionary<string, Action>();

		public void On(string eventName, Action handler)
		{
			Action existing;
			handlers.TryGetValue(eventName, out existing);
			handlers[eventName] = existing + handler;
		}

		public void Trigger(string eventName)
		{
			Action handler;
			if (handlers.TryGetValue(eventName, out handler) && handler != null)
			{
				handler();
			}
		}
	}
}
