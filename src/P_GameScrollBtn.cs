/*
 * Forwards presses on a scroll button, with its type, to the UIScrollCtrl on "ScrollRect". Release
 * uses the controller cached at press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class P_GameScrollBtn : UIBehaviour, IPointerDownHandler, IPointerUpHandler {
    private UIScrollCtrl uiscrollctrl;
    public int type = 1;

    public void OnPointerDown(PointerEventData eventData) {
        if (uiscrollctrl == null) {
            uiscrollctrl = GameObject.Find("ScrollRect").GetComponent<UIScrollCtrl>();
        }
        uiscrollctrl.OnPointerDown(type);
    }
    public void OnPointerUp(PointerEventData eventData) {
        uiscrollctrl.OnPointerUp();
    }
}
