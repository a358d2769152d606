/*
 * Binds a Toggle to the sound setting in inverted form. The toggle starts on when sound is off,
 * and each change mutes Audio while it is on and stores the opposite of isOn in
 * Model.inst.isSound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G49
{
    public class MuteBtn : MonoBehaviour
    {
        public Toggle SoundToggle;

        public bool NowSet;

        void Awake()
        {
            NowSet = Model.inst.isSound;
            SoundToggle = GetComponent<Toggle>();
            SoundToggle.isOn = !NowSet;
        }
        // Use this for initialization
        void Start()
        {
            SoundToggle.onValueChanged.AddListener((v) => { SoundOnToggle(SoundToggle); });
        }

        void SoundOnToggle(Toggle MyToggle)
        {
            bool t = !MyToggle.isOn;
            Audio.inst.Mute(t);
            Model.inst.isSound = t;
        }
    }
}
