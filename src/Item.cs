/*
 * Collects the item images of the reel panels. On Awake, each child is recorded as a panel, and
 * each panel's array is filled with the Image of every grandchild.
 */
using UnityEngine;
using UnityEngine.UI;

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

public class Game_Item : MonoBehaviour
{  
    public static Game_Item inst;

    public Sprite[] showImage;

    public Image Question;
    public Image[] otherItem;

    public GameObject[] targetObject = new GameObject[5];

    public ImageObject[] thisImage = new ImageObject[5];

    public RectTransform[] ReplicationTarget = new RectTransform[5];
    public RectTransform[] _BoxWrap = new RectTransform[5];

    public EffectBox _EffectBox;
   

	private void Awake()
	{
        inst = this;

        for (int i = 0; i < transform.childCount; ++i)
        {
            
            targetObject[i]    = transform.GetChild(i).gameObject;
            // Each array is sized by the first child's child count, and the later loop walks every
            // targetObject slot, so each panel needs at least that many Image children.
            thisImage[i].ItemImage = new Image[transform.GetChild(0).childCount];
        }
        
        for(int i=0;i< targetObject.Length; ++i)
        {
            for(int j=0;j<thisImage[0].ItemImage.Length; ++j)
            {
                thisImage[i].ItemImage[j] = targetObject[i].transform.GetChild(j).GetComponent<Image>();
            }
        }
    }
    
}
