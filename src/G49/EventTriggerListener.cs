using UnityEngine;

namespace G49
{
	/// <summary>
	/// The pointer relay of UIEventListener under the names the card-pick game uses: Get adds it to
	/// an object once, onEnter / onExit / onClick are its enter, exit and click handlers.
	/// </summary>
	public class EventTriggerListener : UIEventListener
	{
		public UIEventProxy onEnter { get { return OnMouseEnter; } set { OnMouseEnter = value; } }
		public UIEventProxy onExit { get { return OnMouseExit; } set { OnMouseExit = value; } }
		public UIEventProxy onClick { get { return OnClick; } set { OnClick = value; } }

		public static EventTriggerListener Get(GameObject go)
		{
			EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
			if (listener == null)
			{
				listener = go.AddComponent<EventTriggerListener>();
			}
			return listener;
		}
	}
}
