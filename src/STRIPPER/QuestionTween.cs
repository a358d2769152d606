using UnityEngine;

namespace STRIPPER
{
    public class QuestionTween : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {

            iTween.ScaleTo(gameObject, iTween.Hash(
               "x", 1.25,
               "y", 1.25,
               "loopType", "PingPong",
               "easeType", "Linear",
               "time", 0.5f
               ));

        }
    }
}
