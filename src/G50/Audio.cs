/*
 * Plays the game's sounds from an object that holds both the listener and the background
 * AudioSource. Each effect is spawned as a child object named after its effect, and StopAudio and
 * HasAudio find those children by that name. DoBGM swaps the background clip and then fades it up.
 * Mute fades the global listener volume and pauses or resumes all audio. The inst field is set in
 * Awake, so calls through it only work once this component has woken.
 */
using UnityEngine;
using System.Collections;

namespace G50 {
	[RequireComponent(typeof(AudioListener))]
	[RequireComponent(typeof(AudioSource))]
	public class Audio : MonoBehaviour{
		/// <summary>
		/// 此為 Audio At Camera
		/// </summary>
		public static Audio inst;
		
		private Transform AudioWrap;
		public BackgroundMusic BGM;
		public clips _clips;
		private AudioSource Background;
		/// <summary>
		/// Every effect method points this at DoSound before calling it, so it never stays unset
		/// when invoked.
		/// </summary>
		public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);
		public 	AddSound _AddSound;

		/// <summary>
		/// Sized to 11 here; nothing in this class reads it.
		/// </summary>
		public ClipSet[] _WinLineSymbo = new ClipSet[11];
		
		void Awake(){
			inst = this;
			AudioSet();
		}

		void AudioSet(){
			AudioWrap = transform;
			Background = GetComponent<AudioSource>();
		}

		//AudioFade
		public void Mute(bool On){
			if(On){
				// With On true this clears the pause before the fade starts, so the rising volume
				// can be heard.
				AudioListener.pause = !On;
				AudioFadeIn();
			}
			else{
				AudioFadeOut();
			}
		}

		public void AudioFadeIn(){
			// Both fades are stopped first, so an older fade cannot fight the new one over
			// AudioListener.volume.
			StopCoroutine("Coroutine_AudioFadeIn");
			StopCoroutine("Coroutine_AudioFadeOut");
			StartCoroutine("Coroutine_AudioFadeIn");
		}

		IEnumerator Coroutine_AudioFadeIn(){
			// Steps 0.2, 0.4, 0.6, 0.8, 1.0, one every 0.2 s, so the fade-in takes about a second.
			float i = 0.2f;
			while(i <= 1.0f){
				AudioListener.volume = i;
				yield return new WaitForSeconds(0.2f);
				i += 0.2f;
			}
		}

		public void AudioFadeOut(){
			StopCoroutine("Coroutine_AudioFadeIn");
			StopCoroutine("Coroutine_AudioFadeOut");
			StartCoroutine("Coroutine_AudioFadeOut");
		}

		IEnumerator Coroutine_AudioFadeOut(){
			// Starts from the current volume, so from 1.0 it takes five 0.2 s steps before hitting
			// zero.
			float i = AudioListener.volume;
			while(i > 0f){
				AudioListener.volume = i;
				yield return new WaitForSeconds(0.2f);
				i -= 0.2f;
			}
			AudioListener.volume = 0f;
			// The volume is set to exactly 0 and audio is paused, so playback is halted and does
			// not just sit at a tiny volume.
			AudioListener.pause = true;
		}

		//例外
		public void StopAudio(string objName){
			// Removes every child with a matching name, not just the first one.
			foreach(Transform audio in AudioWrap){
				if(audio.name == objName){
					Destroy(audio.gameObject);
				}
			}
		}

		bool HasAudio(string objName){
			int havedSound = 0;
			foreach(Transform audio in AudioWrap){
				if(audio.name == objName){
					havedSound++;
				}
			}
			// True as soon as at least one child has this name.
			return havedSound >= 1;
		}

		//Create Audio
		public void DoSound(ClipSet _clone, string _cloneName){
			// An effect with no clip is skipped, so a missing slot in the inspector stays silent.
			if (_clone._clip == null) {
				return;
			}
			GameObject _CloneObj = new GameObject();
			AudioSource _CloneSource = _CloneObj.AddComponent<AudioSource>();
			_CloneObj.transform.SetParent(AudioWrap, false);
			// The given name wins over the clip's own name, and StopAudio and HasAudio look up
			// children by this name.
			_CloneObj.transform.name = (_cloneName != null)?_cloneName:_clone._clip.name;
			_CloneObj.SetActive(_CloneObj);
			_CloneSource.clip = _clone._clip;
			_CloneSource.mute = _clone.Mute;
			_CloneSource.playOnAwake = _clone.PlayOnAwake;
			_CloneSource.loop = _clone.Loop;
			_CloneSource.priority = _clone.Priority;
			_CloneSource.volume = _clone.Volume;
			_CloneSource.pitch = _clone.Pitch;
			_CloneSource.Play();
			// Only non-looping clones are handed to Control with the clip length in seconds; a
			// looping clone stays until StopAudio removes it by name.
			if ((!_clone.Loop) && (_CloneObj != null)) {
				Control.inst._Clear = Control.inst.DoClear;
				Control.inst._Clear(_CloneObj, _CloneSource.clip.length);
			}
		}

		//////////////////別人的Func//////////////////////////
		//SlotBox
		public void DeleteBoxAudio(){
			StopAudio("JP_Box");
			StopAudio("BonusBox");
		}


		//CountBoard
		public void StopGold(){
			StopAudio("Gold");
			StopAudio("CountBoard_Gold");
			StopAudio("CountBoard_Laugh");
		}
		public void Gold_DeLay(){
			CancelInvoke("Gold");
			Invoke("Gold", 2.5f);
		}

		//Script_GameReel_Animation
		/// <summary>
		/// 因SlotPlay時會播放轉輪旋轉音效
		/// SlotPause就會停止旋轉音效
		/// </summary>
		public void StopRotating(){
			StopAudio("Rotating");
		}


		//音效
		public void BTN_Play(){
			_AddSound = DoSound;
			_AddSound(_clips.Btn_Play, "BTN_Play");
		}

		public void BTN_Click(){
			_AddSound = DoSound;
			_AddSound(_clips.Btn_Other, "BTN_Click");
		}

		public void BTN_Add(){
			_AddSound = DoSound;
			_AddSound(_clips.Btn_Bet, "BTN_Add");
		}

		public void EnterBonus(){
			_AddSound = DoSound;
			_AddSound(_clips.EnterBonus, "EnterBonus");
		}

		public void CreateBear(){
			_AddSound = DoSound;
			_AddSound(_clips.CreateBear, "CreateBear");
		}

		public void RemoveBear(){
			// Skipped while any child named PointAdd exists.
			if(!HasAudio("PointAdd")){
				_AddSound = DoSound;
				_AddSound(_clips.RemoveBear, "RemoveBear");
			}
		}

		public void Line(){
			_AddSound = DoSound;
			_AddSound(_clips.Line, "Line");
		}

		public void BGMPause(bool isPause = false){
			if(isPause){
				Background.Pause();
			}
			else{
				Background.UnPause();
			}
		}

		public void DoBGM(AudioClip _AudioClip){
			// Asking for the clip that is already set does nothing, so calling it twice does not
			// restart the music.
			if(Background.clip == _AudioClip){
				return;
			}
			Background.clip = _AudioClip;
			Background.Pause();
			Background.volume = 0;
			Background.Play();
			// The ramp starts at 0.2 and not at zero, so the new track can be heard right away.
			Background.volume = 0.2f;
			StopCoroutine("BGM_Coroutine");
			StartCoroutine("BGM_Coroutine");
		}

		IEnumerator BGM_Coroutine(){
			// With BGMax at its default 0.65, the volume climbs from 0.2 by 0.01 per step, about
			// 45 steps of at least 0.01 s each.
			float _target = BGM.BGMax;
			if(Background.clip == BGM.BonusGame){
				// The bonus track skips the ramp and plays at full volume at once.
				_target = 1.0f;
				Background.volume = _target;
			}

			float i = Background.volume;
			while(i <= _target){
				i += 0.01f;
				Background.volume = i;
				yield return new WaitForSeconds(0.01f);
			}
			// Sets the final volume to exactly the target after the loop.
			Background.volume = _target;
		}

		public void Intro(){ DoBGM(BGM.Intro); }
		public void Lobby(){ DoBGM(BGM.Lobby); }
		public void MainGame(){ DoBGM(BGM.MainGame); }
		public void BonusGame(){ DoBGM(BGM.BonusGame); }
		public void BGM_JP(){ 
			// JP has no default clip, so a null JP is skipped and the current music keeps playing.
			if(BGM.JP != null){
				DoBGM(BGM.JP); 
			}
		}
	}

	[System.Serializable]
	public class BackgroundMusic{
		public AudioClip Intro;
		public AudioClip Lobby;
		public AudioClip MainGame;
		public AudioClip BonusGame;
		public AudioClip JP;

		/// <summary>
		/// Upper bound of the fade-in in BGM_Coroutine; the bonus track ignores it.
		/// </summary>
		[Range(0f,1f)]
		public float BGMax = 0.65f;
	}

	[System.Serializable]
	public class clips{
		public ClipSet Btn_Play;
		public ClipSet Btn_Other;
		public ClipSet Btn_Bet;
		public ClipSet EnterBonus;
		public ClipSet CreateBear;
		public ClipSet RemoveBear;
		public ClipSet Line;
	}
	
	[System.Serializable]
	public class ClipSet{
		/// <summary>
		/// DoSound skips a set whose clip is null.
		/// </summary>
		public AudioClip _clip;
		public bool Mute;
		public bool PlayOnAwake;
		public bool Loop;
		[Range(0f,1f)]
		public int Priority;
		[Range(0f,1f)]
		public float Volume = 0.6f;
		[Range(0,1f)]
		public float Pitch = 1f;
	}
}
