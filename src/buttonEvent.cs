/*
 * Adds a UIEventListener to this Button and routes its events to Control. A click calls
 * BTNsListener with the object's name. Hover enter and exit call the MainGame enter and exit
 * handlers, but only while a GameObject named MainGame exists.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 設置點中按鈕要做什麼
/// </summary>

[RequireComponent(typeof(Button))]
public class buttonEvent : MonoBehaviour
{
    static UIEventListener.UIEventProxy temp1,temp2,temp3;
	// Use this for initialization
    void Start() {

        Button myButton = this.GetComponent<Button>();
        UIEventListener UIE = myButton.gameObject.AddComponent<UIEventListener>();
        temp1 =(gb) =>{
            Debuger.Log(gb.name);
            Control.inst.BTNsListener(gb.name);
        };
        UIE.OnClick += temp1;
        temp2= (gb) => {
            if (GameObject.Find("MainGame") != null)
            {
                Control.inst.BTN_MainGame_Enter(gb.name);
            }
        };
        temp3 = (gb) =>
        {
            if (GameObject.Find("MainGame") != null)
            {
                Control.inst.BTN_MainGame_Exit(gb.name);
            }
        };

        UIE.OnMouseEnter +=temp2;
        UIE.OnMouseExit +=temp3;
    }	
}
