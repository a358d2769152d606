/*
 * Puts this object at sorting order `order`. For UI it uses its Canvas, adding one if absent, with
 * overrideSorting on; otherwise it sets sortingOrder on every Renderer in the object and its
 * children.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour {

    public int order;
    public bool isUI = true;
    void Start() {
        if (isUI) {
            Canvas uiCanvasDepth = GetComponent<Canvas>();
            if (uiCanvasDepth == null) {
                uiCanvasDepth = gameObject.AddComponent<Canvas>();
            }
            uiCanvasDepth.overrideSorting = true;
            uiCanvasDepth.sortingOrder = order;        
        } else {
            Renderer[] UIrender = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in UIrender) {
                r.sortingOrder = order;
            }                
        }
    }
}
