using UnityEngine;
using UnityEngine.UI;

namespace STRIPPER
{
    public class CircularBar : MonoBehaviour
    {
        //圓形讀取條
        public Image circularSilder;
        public float time = 0.0f;
        
        // Use this for initialization
        void Start()
        {
           circularSilder.fillAmount = 0;
        }

        // Update is called once per frame
        void Update()
        {
            if (circularSilder.fillAmount >= 1.0f)
                circularSilder.fillAmount = 0;
            else
                circularSilder.fillAmount += Time.deltaTime;
        }
    }
}
