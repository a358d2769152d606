/*
 * Gathers the reel symbol images into per-column arrays when the object wakes, and exposes the
 * instance through the static inst so other scripts can reach the grid, sprites and effect
 * objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49 {
    public class Game_Item : MonoBehaviour {

        public static Game_Item inst;

        public GameObject[] targetObject = new GameObject[5];

        public ImageObject[] thisImage = new ImageObject[5];
        public Sprite[] showImage;
        public RectTransform[] ReplicationTarget = new RectTransform[5];
        public GameObject Scatter;
        public RectTransform[] _BoxWrap = new RectTransform[5];
        public GameObject[] imageAnim;
        public Image[] otherItem;
        public EffectBox _EffectBox;

        void Awake()
        {
            inst = this;

            // Each child of this object becomes one column, and every row array is sized from the
            // first column's child count, so all columns need the same number of image children.
            for (int i = 0; i < transform.childCount; ++i ) {
                targetObject[i] = transform.GetChild(i).gameObject;
                thisImage[i].ItemImage = new Image[transform.GetChild(0).childCount];
            }

            //分離到不同的陣列
            for (int i = 0; i < targetObject.Length; ++i) {
                for (int j = 0; j < thisImage[0].ItemImage.Length; ++j) {
                    thisImage[i].ItemImage[j] = targetObject[i].transform.GetChild(j).GetComponent<Image>();
                   
                }
            }

        }

    }

    [System.Serializable]
    public class ImageObject
    {
        public Image[] ItemImage;
    }

    [System.Serializable]
    public class EffectBox
    {
        public GameObject Bonus;
        public GameObject JP;
        public GameObject WinBox;
    }
}
