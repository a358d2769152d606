/*
 * Makes this button a one-shot trigger: on enable it adds a UIEventListener unless one exists. A
 * click raises Storage's "Play" event and destroys the listener, so the button fires again only
 * after it is re-enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class buttonLuck : MonoBehaviour
{
    static UIEventListener.UIEventProxy temp, emptyProxy; 
	// Use this for initialization
    void OnEnable() {
        if (GetComponent<UIEventListener>() != null) return;
        Button myButton = this.GetComponent<Button>();
        UIEventListener UIE = myButton.gameObject.AddComponent<UIEventListener>();
        temp =(gb) =>{

            Storage.Events.Trigger("Play");
            GameObject.Destroy(this.gameObject.GetComponent<UIEventListener>());
        };
        UIE.OnClick += temp;
        emptyProxy = (gb) => {
            
        };
        UIE.OnMouseEnter +=emptyProxy;
        UIE.OnMouseExit +=emptyProxy;
    }	
}
