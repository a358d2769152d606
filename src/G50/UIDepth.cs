/*
 * Applies a draw order once at Start. For UI objects it makes sure a Canvas exists, adding one if
 * needed, and turns on overrideSorting so that its sortingOrder takes effect. Otherwise it writes
 * the order to every Renderer on this object and its children.
 */
using UnityEngine;

namespace G50{
	public class UIDepth : MonoBehaviour {
		public int order = 0;
		public bool isUI = true;

		void Start () {
		
			if(isUI){
				Canvas canvas = GetComponent<Canvas>();
				
				if(canvas == null){
					canvas = gameObject.AddComponent<Canvas>();
				}
				canvas.overrideSorting = true;
				canvas.sortingOrder = order;
			}else{
				Renderer[] rs = GetComponentsInChildren<Renderer>();
				foreach( Renderer renderer in rs ){
					renderer.sortingOrder = order;
				}
			}
		}

	}
}
