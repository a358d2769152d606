/*
 * Every frame, issues an iTween ping-pong scale to 1.25 over half a second.
 */
using UnityEngine;

public class QuestionTween : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {

    }
	    
	void Update () 
    {
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.25, "y", 1.25, "loopType", "PingPong", "easeType", "Linear", "time", 0.5f));
    }
}
