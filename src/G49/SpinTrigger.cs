/*
 * Shakes this object with a half-second iTween punch on z, named bigSpinShake, whenever a 2D
 * trigger collider enters it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class SpinTrigger : MonoBehaviour
    {
        void OnTriggerEnter2D(Collider2D other)
        {
            iTween.PunchRotation(gameObject, iTween.Hash("name","bigSpinShake", "z", 40, "LoopType", "none", "time", 0.5f));

        }
    }
}
