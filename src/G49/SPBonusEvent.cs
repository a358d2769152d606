/*
 * Exposes Audio's pick-prompt sound as a public method on this object.
 */
using UnityEngine;

namespace G49
{
    public class SPBonusEvent : MonoBehaviour
    {
        public void playChoseSound()
        {
            Audio.inst.ChosePromptSound();
        }
    }
}
