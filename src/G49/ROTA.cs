/*
 * At start, launches two endless iTween loops on this object: a linear z rotation to DSpeed
 * degrees (-720 by default) and a 1.25 scale pulse that ping-pongs, each cycle lasting Speed
 * seconds.
 */
using UnityEngine;

namespace G49
{
    public class ROTA : MonoBehaviour
    {
        public int DSpeed = -720;
        public int Speed;
        // Use this for initialization  
        void Start()
        {
            iTween.RotateTo(gameObject, iTween.Hash("z",DSpeed, "loopType", "Loop", "easeType", "Linear", "time", Speed));
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1.25, "y", 1.25, "loopType", "PingPong", "easeType", "Linear", "time", Speed));
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
