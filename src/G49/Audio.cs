/*
 * Central sound player, reachable through the singleton inst. One-shot effects are spawned by
 * DoSound as child objects, each with its own AudioSource and a name that StopAudio, HasAudio and
 * PointAdd later match. Non-looping effects are passed to Control.inst.DoClear with their clip
 * length. Background music plays on this object's AudioSource: DoBGM swaps the clip and a
 * coroutine ramps volume toward BGM.BGMax. Mute fades the global AudioListener volume in or out in
 * 0.2 steps.
 */
using UnityEngine;
using System.Collections;

namespace G49
{
    [RequireComponent(typeof(AudioSource))]
    [RequireComponent(typeof(AudioListener))]
    public class Audio : MonoBehaviour
    {
        public static Audio inst;

        /// <summary>
        /// Indexed by WinLineSymbo with the caller's symbol number and sized 11 by default. Slots
        /// with no clip fall back to J_A.
        /// </summary>
        public ClipSet[] _WinLineSymbo = new ClipSet[11];
        /// <summary>
        /// Set to this transform, so every spawned effect is a direct child and StopAudio and
        /// HasAudio iterate over these children.
        /// </summary>
        Transform AudioWrap;
        public BackgroundMusic BGM;
        public clips _clips;
        AudioSource Background;

        void Awake()
        {
            inst = this;
            AudioSet();
        }

        void AudioSet()
        {
            AudioWrap = transform;
            Background = GetComponent<AudioSource>();
        }

        /// <summary>页面聲音檢查灌音</summary>
        public void Mute(bool On)
        {
            // On true the listener is unpaused before the fade-in starts. On false the fade-out
            // coroutine pauses the listener itself once it reaches zero.
            if (On)
            {
                AudioListener.pause = !On;
                AudioFadeIn();
            }
            else
            {
                AudioFadeOut();
            }
        }

        /// <summary>
        /// Both fades are stopped by name first so they never run at once. StopCoroutine(string)
        /// only stops coroutines that were started by string, which is why StartCoroutine uses the
        /// name.
        /// </summary>
        public void AudioFadeIn()
        {
            StopCoroutine("Coroutine_AudioFadeIn");
            StopCoroutine("Coroutine_AudioFadeOut");
            StartCoroutine("Coroutine_AudioFadeIn");

        }

        IEnumerator Coroutine_AudioFadeIn()
        {
            // Starts at 0.2 whatever the current volume is, and raises it by 0.2 every 0.2 s
            // toward 1.
            for (float i = 0.2f; i <= 1; i += 0.2f)
            {
                AudioListener.volume = i;
                yield return new WaitForSeconds(0.2f);
            }
        }

        public void AudioFadeOut()
        {
            StopCoroutine("Coroutine_AudioFadeIn");
            StopCoroutine("Coroutine_AudioFadeOut");
            StartCoroutine("Coroutine_AudioFadeOut");

        }

        IEnumerator Coroutine_AudioFadeOut()
        {
            // Starts from the current volume and lowers it by 0.2 every 0.2 s, about five steps
            // from 1.0. It then forces 0 and pauses the listener.
            for (float i = AudioListener.volume; i > 0; i -= 0.2f)
            {
                AudioListener.volume = i;
                yield return new WaitForSeconds(0.2f);
            }
            AudioListener.volume = 0;
            AudioListener.pause = true;
        }

        /// <summary>
        /// Destroys every direct child with that name, so all overlapping instances of one effect
        /// stop together.
        /// </summary>
        public void StopAudio(string objName)
        {
            foreach (Transform audioClip in AudioWrap)
            {
                if (audioClip.name == objName)
                {
                    Destroy(audioClip.gameObject);
                }
            }
        }

        /// <summary>檢查此音訊存在量</summary>
        bool HasAudio(string objName)
        {
            // Counts the matches but only reports whether at least one exists.
            int i = 0;
            foreach (Transform audioClip in AudioWrap)
            {
                if (audioClip.name == objName)
                {
                    i += 1;
                }
            }
            return i >= 1;
        }

        /// <summary>
        /// Returns early when the ClipSet has no clip. The child takes _cloneName, or the clip's
        /// own name when that is null. Looping sounds are never passed to DoClear and stay until
        /// StopAudio destroys them.
        /// </summary>
        public void DoSound(ClipSet _clone, string _cloneName)
        {
            if (_clone._clip == null)
            {
                return;
            }
            GameObject gameObject = new GameObject();
            AudioSource _AudioSource = gameObject.AddComponent<AudioSource>();
            gameObject.transform.SetParent(AudioWrap, false);
            gameObject.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
            gameObject.SetActive(gameObject);
            _AudioSource.clip = _clone._clip;
            _AudioSource.mute = _clone.Mute;
            _AudioSource.playOnAwake = _clone.PlayOnAwake;
            _AudioSource.loop = _clone.Loop;
            _AudioSource.priority = _clone.Priority;
            _AudioSource.volume = _clone.Volume;
            _AudioSource.pitch = _clone.Pitch;
            _AudioSource.Play();
            if (!_clone.Loop && gameObject != null)
            {
                // Passes the object and the clip length in seconds to Control.inst.DoClear through
                // its delegate type.
                Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear);
                Control.inst._Clear(gameObject, _AudioSource.clip.length);
            }
        }

        #region Invoke

        /// <summary>
        /// Matches DoSound's signature. Every effect method assigns DoSound before calling, so the
        /// field holds DoSound after any effect call.
        /// </summary>
        public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);

        public AddSound _AddSound;

        /// <summary>Sound Effects///</summary>

        public void BTN_Click()
        {
            // Each effect method follows this pattern; the name passed here is the key that
            // StopAudio and HasAudio match.
            _AddSound = DoSound;
            _AddSound(_clips.BTN_Click, "BTN_Click");
        }

        public void BTN_Add()
        {
            _AddSound = DoSound;
            _AddSound(_clips.BTN_Add, "BTN_Add");
        }

        public void BTN_Remove()
        {
            _AddSound = DoSound;
            _AddSound(_clips.BTN_Remove, "BTN_Remove");
        }

        public void BTN_Spin()
        {
            _AddSound = DoSound;
            _AddSound(_clips.BTN_Spin, "BTN_Spin");
        }

        #region maingame

        public void ReelStart()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ReelStart, "ReelStart");
        }
        /// <summary>WildEffectSound 特效音效///</summary>
        public void WildEffectSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.WildEffectSound, "WildEffectSound");
        }
        /// <summary>ScatterJP 特效音效///</summary>
        public void ScatterJPSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ScatterJPSound, "ScatterJPSound");
        }
        /// <summary>ScatterFreture 特效音效///</summary>
        public void ScatterFretureSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ScatterFretureSound, "ScatterFretureSound");
        }

        public void OpenDoorSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.OpenDoorSound, "OpenDoorSound");
        }

        public void CountDownSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.CountDownSound, "CountDownSound");
        }
        /// <summary> ChoseBox 開啟音效///</summary>
        public void ChoseBoxOpenSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ChoseBoxOpenSound, "ChoseBoxOpenSound");
        }
        /// <summary> ChosePrompt 說明聲///</summary>
        public void ChosePromptSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ChosePromptSound, "ChosePromptSound");
        }
        /// <summary> 主遊戲內聆聽聲///</summary>
        public void ListenSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ListenSound, "ListenSound");
        }
        /// <summary> 開啟大獎/// BigGift啟動音///</summary>
        public void BigGiftSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.BigGiftSound, "BigGiftSound");
        }

        public void ShowLienSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ShowLienSound, "ShowLienSound");
        }

        public void StopColumnSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.StopColumnSound, "StopColumnSound");
        }

        public void PointCountDown()
        {
            _AddSound = DoSound;
            _AddSound(_clips.PointCountDown, "PointCountDown");
        }

        public void ShowAllLineSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ShowAllLineSound, "ShowAllLineSound");
        }

        /// <summary>PointAddSound/// BigGift玩家點數加數///</summary>
        public void PointAddSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.PointAddSound, "PointAddSound");
        }

        public void ShowWildEffectSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ShowWildEffectSound, "ShowWildEffectSound");
        }

        /// <summary> BigGift玩家點數加數///</summary>
        public void BigWinPointAddSound()
        {
            _AddSound = DoSound;
            _AddSound(_clips.BigWinPointAddSound, "BigWinPointAddSound");
        }

        /// <summary>ReelEnd/// 轉輪停止音///</summary>
        public void ReelEnd()
        {
            _AddSound = DoSound;
            _AddSound(_clips.ReelEnd, "ReelEnd");
        }

        /// <summary>刪除音訊物件/// JPBox/// BonusBox///</summary>
        public void DeleteBoxAudio()
        {
            StopAudio("JP_Box");
            StopAudio("BonusBox");
        }

        /// <summary>金幣噴出///</summary>
        public void Gold()
        {
            _AddSound = DoSound;
            _AddSound(_clips.Gold, "Gold");
        }

        /// <summary>金幣噴出音///</summary>
        public void StopGold()
        {
            StopAudio("Gold");
            StopAudio("CountBoard_Gold");
            StopAudio("CountBoard_Laugh");
        }

        /// <summary>延遲金幣噴出///</summary>
        public void Gold_DeLay()
        {
            // Cancelling first means repeated calls within 2.5 s restart the delay instead of
            // stacking plays. Invoke calls the public Gold method by name.
            CancelInvoke("Gold");
            Invoke("Gold", 2.5f);
        }
        /// <summary>獎品轉動音效///</summary>
        public void StopRotating()
        {
            StopAudio("Rotating");
        }

        public void J_A()
        {
            _AddSound = DoSound;
            _AddSound(_clips.J_A, "J_A");
        }

        /// <summary>
        /// Plays that symbol's ClipSet, or J_A's when the slot has no clip. Either way the child is
        /// named "WinLineSymbo".
        /// </summary>
        public void WinLineSymbo(int LineSymbols)
        {
            _AddSound = DoSound;
            if (_WinLineSymbo[LineSymbols]._clip != null)
            {
                _AddSound(_WinLineSymbo[LineSymbols], "WinLineSymbo");
            }
            else
            {
                _AddSound(_clips.J_A, "WinLineSymbo");
            }
        }

        /// <summary>
        /// With no "PointAdd" child, a play request spawns one and a stop request does nothing.
        /// When a child exists, the first one FindChild returns is replayed from the start or
        /// stopped, and no new one is spawned.
        /// </summary>
        public void PointAdd(bool isPlay = true)
        {
            if (!HasAudio("PointAdd") && isPlay)
            {
                _AddSound = DoSound;
                _AddSound(_clips.PointAdd, "PointAdd");
            }
            else if (!HasAudio("PointAdd") && !isPlay)
            {
                return;
            }
            else
            {
                AudioSource audioSource = transform.FindChild("PointAdd").GetComponent<AudioSource>();
                if (isPlay)
                {
                    audioSource.Play();
                }
                else
                {
                    audioSource.Stop();
                }

            }
        }

        #endregion
        #region BGM

        /// <summary>
        /// Pause and UnPause keep the playback position.
        /// </summary>
        public void BGMPause(bool isPause = false)
        {
            if (isPause)
            {
                Background.Pause();
            }
            else
            {
                Background.UnPause();
            }
        }

        /// <summary>
        /// Returns early when the clip is already assigned, so entering the same state again does
        /// not restart its music. Otherwise playback starts at 0.2 volume, and any running ramp is
        /// stopped before a new one starts.
        /// </summary>
        public void DoBGM(AudioClip _AudioClip)
        {
            if (Background.clip == _AudioClip)
            {
                return;
            }
            else
            {
                Background.clip = _AudioClip;
                Background.Pause();
                Background.volume = 0;
                Background.Play();
                Background.volume = 0.2f;
                StopCoroutine("BGM_Coroutine");
                StartCoroutine("BGM_Coroutine");
            }
        }

        /// <summary>
        /// Raises volume by 0.01 per step, at most once per frame, until past the target, then
        /// clamps to it. Example: from 0.2 to the default 0.65 takes about 45 steps. For BonusGame
        /// the target is 1 and the volume jumps there at once, so the loop runs one step.
        /// </summary>
        IEnumerator BGM_Coroutine()
        {
            float BGMax = BGM.BGMax;
            if (Background.clip == BGM.BonusGame)
            {
                BGMax = 1;
                Background.volume = BGMax;
            }
            for (float n = Background.volume; n <= BGMax; )
            {
                n += 0.01f;
                Background.volume = n;
                yield return new WaitForSeconds(0.01f);
            }
            Background.volume = BGMax;
        }

        public void Intro()
        {
            DoBGM(BGM.Intro);
        }

        public void Lobby()
        {
            DoBGM(BGM.Lobby);
        }

        public void MainGame()
        {
            DoBGM(BGM.MainGame);
        }

        public void FreeSpin()
        {
            DoBGM(BGM.FreeSpin);
        }

        public void BonusGame()
        {
            DoBGM(BGM.BonusGame);
        }

        public void BigWinBGM()
        {
            DoBGM(BGM.BigWinBGM);
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Set in the Inspector. BGMax is the music ramp target for every clip except BonusGame.
    /// </summary>
    [System.Serializable]
    public class BackgroundMusic
    {
        public AudioClip Intro;
        public AudioClip Lobby;
        public AudioClip MainGame;
        public AudioClip BonusGame;
        public AudioClip FreeSpin;
        public AudioClip BigWinBGM;
        [Range(0, 1)]
        public float BGMax = 0.65f;
    }
    /// <summary>
    /// One ClipSet per named effect method in Audio.
    /// </summary>
    [System.Serializable]
    public class clips
    {
        public ClipSet BTN_Click;//button sound
        public ClipSet BTN_Add;
        public ClipSet BTN_Remove;
        public ClipSet BTN_Spin;
        public ClipSet ReelStart;
        public ClipSet ReelEnd;
        public ClipSet WildEffectSound;
        public ClipSet ScatterJPSound;
        public ClipSet ScatterFretureSound;
        public ClipSet OpenDoorSound;
        public ClipSet CountDownSound;
        public ClipSet ChosePromptSound;
        public ClipSet ChoseBoxOpenSound;
        public ClipSet ListenSound;
        public ClipSet BigGiftSound;
        public ClipSet ShowLienSound;
        public ClipSet StopColumnSound;
        public ClipSet PointCountDown;
        public ClipSet PointAddSound;
        public ClipSet ShowAllLineSound;
        public ClipSet BigWinPointAddSound;
        public ClipSet ShowWildEffectSound;
        public ClipSet Gold;
        public ClipSet J_A;
        public ClipSet PointAdd;
    }
    /// <summary>
    /// DoSound copies these settings onto each spawned AudioSource and calls Play itself, whatever
    /// PlayOnAwake says. Loop decides whether the object is passed to DoClear.
    /// </summary>
    [System.Serializable]
    public class ClipSet
    {
        public AudioClip _clip;
        public bool Mute;
        public bool PlayOnAwake;
        public bool Loop;
        [Range(0, 1)]
        public int Priority;
        [Range(0, 1)]
        public float Volume = 0.6f;
        [Range(0, 1)]
        public float Pitch = 1;
    }
}
