/*
 * Sets draw order once at Start. UI objects get a Canvas, added if missing, with its own sorting
 * order, while other objects write order onto every Renderer in themselves and their children.
 */
using UnityEngine;

namespace G49 {
    public class UIDepth : MonoBehaviour {

        public int order;
        public bool isUI = true;

        void Start()
        {
            if (isUI)
            {
                Canvas canvas = GetComponent<Canvas>();

                if (canvas == null) {
                    canvas = gameObject.AddComponent<Canvas>();
                }

                // Without overrideSorting, a nested Canvas keeps its parent's order.
                canvas.overrideSorting = true;
                canvas.sortingOrder = order;
            }
            else {
                Renderer[] parRenderer = GetComponentsInChildren<Renderer>();

                foreach (Renderer renderer in parRenderer) {
                    renderer.sortingOrder = order;
                }
            }


        }
    }
}
