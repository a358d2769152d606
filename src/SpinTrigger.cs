/*
 * Punches the object's z rotation by 40 for half a second whenever a 2D collider enters its
 * trigger.
 */
using UnityEngine;

public class SpinTrigger : MonoBehaviour {


	void OnTriggerEnter2D(Collider2D other)
    {
        iTween.PunchRotation(gameObject, iTween.Hash("name", "bigSpinShake", "z", 40, "LoopType", "none", "time", .5f));
    }
}
