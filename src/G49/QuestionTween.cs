/*
 * Makes the object pulse between its own scale and 1.25 in a linear ping-pong loop, and issues the
 * iTween call again on every frame.
 */
using UnityEngine;

namespace G49{
    public class QuestionTween : MonoBehaviour {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            iTween.ScaleTo(gameObject, iTween.Hash("x", 1.25, "y", 1.25, "loopType", "PingPong", "easeType", "Linear", "time", 0.5f));
        }

    }
}
