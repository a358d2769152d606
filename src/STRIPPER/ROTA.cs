/*
 * At Start, begins two endless iTween loops on this object: a linear rotation to DSpeed degrees
 * around z, and a ping-pong scale to 1.25. Each loop takes Speed seconds per cycle.
 */
using UnityEngine;

namespace STRIPPER
{
    public class ROTA : MonoBehaviour
    {
        public int Speed;       //轉的速度
        public int DSpeed = -720; //物件轉軸方向(週期變動)
        // Use this for initialization
        void Start()
        {

            iTween.RotateTo(gameObject, iTween.Hash(
               "z", DSpeed,
               "loopType", "Loop",
               "easeType", "Linear",
               "time", Speed
               ));
            //延伸效果
            iTween.ScaleTo(gameObject, iTween.Hash(
            "x", 1.25,
            "y", 1.25,
            "loopType", "PingPong",
            "easeType", "Linear",
            "time", Speed
            ));
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
