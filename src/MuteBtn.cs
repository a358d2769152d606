/*
 * Binds this object's Toggle to the mute setting: the toggle shows on when AudioPlayFlag is false,
 * and each change mutes Audio with the inverted value and stores that value in AudioPlayFlag.
 */
using UnityEngine;
using UnityEngine.UI;
public class MuteBtn : MonoBehaviour {
    public Toggle SoundToggle;
    public bool NowSet;

    void Awake() {
        NowSet = PlatformData.instance.AudioPlayFlag;     
        SoundToggle = GetComponent<Toggle>();
        SoundToggle.isOn = !NowSet;
    }
    void Start() {
        SoundToggle.onValueChanged.AddListener((isOn) => {  
            SoundOnToggle(SoundToggle);
        });
    }
    /// <summary>
    /// 靜音按鈕
    /// </summary>
    void SoundOnToggle(Toggle MyToggle) {
        bool mute = !MyToggle.isOn;
        Audio.inst.Mute(mute);
        PlatformData.instance.AudioPlayFlag = mute;
    }
}
