/*
 * Builds the 5×5 grid of symbol instances for the reel columns at startup and publishes the
 * component as a static instance. Each child of this object becomes a column, and each column gets
 * five clones of SymbolObject stacked at a fixed vertical spacing.
 */
using UnityEngine;
using UnityEngine.UI;


namespace STRIPPER
{
    public class Game_Item : MonoBehaviour
    {
        public static Game_Item inst;
        public Sprite[] showImage;

        public Image Question;
        public Image[] otherItem;

        public GameObject SymbolObject;
        public EffectBox _EffectBox;

        int SymbolAmount = 5;
        
        //Symbol　Array
        public GameObject[,] allSymbol = new GameObject[5, 5];

        //欄位
        public GameObject[] targetObject = new GameObject[5];
        //尺寸參考
        public RectTransform[] ReplicationTarget = new RectTransform[5];

        //特殊功能Wrap
        public RectTransform[] _BoxWrap = new RectTransform[5];

        void Awake()
        {
            inst = this;
            // This object needs exactly five children: more would overrun targetObject, and fewer
            // would leave null columns for the loop below.
            for (int i = 0; i < transform.childCount; i++)
            {
                targetObject[i] = transform.GetChild(i).gameObject;
            }
            for (int i = 0; i < targetObject.Length; i++)
            {
                int SPY = 0;
                for (int j = 0; j < SymbolAmount; j++)
                {
                    SPY++;
                    allSymbol[i, j] = (GameObject)Instantiate(SymbolObject);
                    allSymbol[i, j].transform.SetParent(targetObject[i].transform, false);
                    // SPY runs from 1 to 5, so the clones sit at y = -342, -206, -70, 66 and 202,
                    // which are 136 apart.
                    allSymbol[i, j].GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -478 + SPY * 136);   //位置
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
