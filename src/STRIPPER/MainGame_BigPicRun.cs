using UnityEngine;

namespace STRIPPER
{
    public class MainGame_BigPicRun : MonoBehaviour
    {
        public float DeleMyselfObject = -550f;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (gameObject.GetComponent<RectTransform>().anchoredPosition.y <= DeleMyselfObject)
                Singleton<View>.inst.DeleBigPicture(gameObject);
        }
    }
}
