/*
 * Forwards a STRIPPER button's object name to STRIPPER.Control, as the root buttonEvent does for
 * the SH game's Control: a click goes to BTNsListener (lobby machine slots are renamed at run
 * time, so the name is read at the click), pointer enter and exit go to BTN_MainGame_Enter/Exit
 * while the main game is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace STRIPPER
{
	[RequireComponent(typeof(Button))]
	public class buttonEvent : MonoBehaviour
	{
		void Start()
		{
			UIEventListener listener = gameObject.AddComponent<UIEventListener>();
			listener.OnClick += (gb) => { Control.inst.BTNsListener(gb.name); };
			listener.OnMouseEnter += (gb) =>
			{
				if (GameObject.Find("MainGame") != null)
				{
					Control.inst.BTN_MainGame_Enter(gb.name);
				}
			};
			listener.OnMouseExit += (gb) =>
			{
				if (GameObject.Find("MainGame") != null)
				{
					Control.inst.BTN_MainGame_Exit(gb.name);
				}
			};
		}
	}
}
