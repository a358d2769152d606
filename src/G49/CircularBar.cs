/*
 * Fills a radial image by one unit per second of frame time. Once it is full, the next frame sets
 * it back to empty, so the fill loops about once a second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49{
    public class CircularBar : MonoBehaviour {

        public Image circularSilder;
        public float time;
        // Use this for initialization
        void Start()
        {
            circularSilder.fillAmount = 0;
        }

        // Update is called once per frame
        void Update()
        {
            if(circularSilder.fillAmount >= 1){
                circularSilder.fillAmount = 0;
            }else{
                circularSilder.fillAmount += Time.deltaTime;
            }
        }
    }
}
