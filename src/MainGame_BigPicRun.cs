using UnityEngine;

public class MainGame_BigPicRun : MonoBehaviour
{
    public float DeleMyselfObject = -550;

	// Use this for initialization
	void Start () {
	
	}

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.GetComponent<RectTransform>().anchoredPosition.y <= DeleMyselfObject)
        {
            MainGameInterface.inst.DeleBigPicture();
        }
    }
}
