/*
 * Plays one-shot sound effects and the background music track for the game through one object
 * reached by the static inst. DoSound creates a named child AudioSource under this object for each
 * effect and applies that ClipSet's settings. Non-looping children are handed to Control for
 * clearing after the clip length. Looping children stay until StopAudio removes them by name.
 * Music uses only the object's own AudioSource: DoBGM swaps the clip and BGM_Coroutine ramps its
 * volume. Mute and the fade coroutines drive the global AudioListener volume and pause instead.
 */
using UnityEngine;
using System;
using System.Collections;
namespace STRIPPER{	
	/// <summary>
	/// Unity adds both required components when this one is attached, so
	/// GetComponent&lt;AudioSource&gt; in AudioSet always finds the music source.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	[RequireComponent(typeof(AudioListener))]
	public class Audio:MonoBehaviour {
		/// <summary>
		/// Assigned in Awake, so callers must not reach it before this object has awoken; a later
		/// Audio instance would replace it.
		/// </summary>
		public static Audio inst;
		/// <summary>
		/// Parent of every spawned effect; StopAudio, HasAudio and PointAdd find effects by
		/// searching its direct children by name.
		/// </summary>
		Transform AudioWrap;

		public BackgroundMusic BGM;
		/// <summary>
		/// Matches DoSound; a null name makes the spawned child take the clip's own name.
		/// </summary>
		public delegate void AddSound(ClipSet _cloneSound,string _soundName = null);
		public clips _clips;
		/// <summary>
		/// Only music plays here; effects never use this source.
		/// </summary>
		private AudioSource Background;

		public AddSound _AddSound;

		// Use this for initialization
		void Awake () {
			inst = this;
			AudioSet();
		}

		void AudioSet(){
			AudioWrap = transform;//取得音效清單
			Background = GetComponent<AudioSource>();
		}
		
		/// <summary>
		/// With On true the listener is unpaused (pause gets !On, which is false) before fading in;
		/// with false the fade-out itself pauses the listener when it reaches zero.
		/// </summary>
		public void Mute(bool On){//靜音控制器
			if(On){//啟動特效器
				AudioListener.pause = !On;
				AudioFadeIn();

			}else{
				AudioFadeOut();
			}
		}
		
		public void AudioFadeIn(){
			// Stopping both fades first keeps a fade-in and a fade-out from writing the volume in
			// turns. Stopping by string works here because both are started by string.
			StopCoroutine("Coroutine_AudioFadeIn");
			StopCoroutine("Coroutine_AudioFadeOut");
			StartCoroutine("Coroutine_AudioFadeIn");
		}

		IEnumerator Coroutine_AudioFadeIn(){
						// Raises the volume in 0.2 steps every 0.2 s. The loop never writes a
						// final 1, so the volume ends at its last step, at or below 1.
						for(float volum = 0.2f; volum <= 1; volum += 0.2f)
			{
					
					AudioListener.volume = volum;
					yield return new WaitForSeconds(0.2f);
			}
		}
		public void AudioFadeOut(){
			StopCoroutine("Coroutine_AudioFadeIn");
			StopCoroutine("Coroutine_AudioFadeOut");
			StartCoroutine("Coroutine_AudioFadeOut");
		}

		IEnumerator Coroutine_AudioFadeOut(){
			// Starts from the current volume; from 1 it writes about 1, 0.8, 0.6, 0.4 and 0.2,
			// waiting 0.2 s after each.
			for(float volum = AudioListener.volume; volum > 0; volum -= 0.2f)
			{
				
				AudioListener.volume = volum;
				yield return new WaitForSeconds(0.2f);
			}
			// Forces an exact zero after the stepped values and pauses all audio, which Mute(true)
			// later undoes.
			AudioListener.volume = 0;
			AudioListener.pause = true;
		}

		/// <summary>
		/// Destroys every child with that name, including duplicates from repeated triggers.
		/// Destroy completes at the end of the frame, so HasAudio in the same frame still counts
		/// them.
		/// </summary>
		public void StopAudio(string objName){
			foreach(Transform Sound in AudioWrap){
				if(Sound.name == objName){
					Destroy(Sound.gameObject);
				}
			}
		}

		/// <summary>
		/// True when at least one child carries that name.
		/// </summary>
		bool HasAudio(string objName){
			int count = 0;
			foreach(Transform Sound in AudioWrap){
				if(Sound.name == objName){
					count++;
				}
			}
			if(count >= 1){
				return true;
			}
			return false;
		}

		public void DoSound(ClipSet _clone,string _cloneName){
			// An empty ClipSet plays nothing and creates no child.
			if(_clone._clip == null)//clip是為空
				return;
			//利出一個實體
			GameObject Instance = new GameObject();
			//新增音效來源
			AudioSource InstanceAudioSource = Instance.AddComponent<AudioSource>();
			
			Instance.transform.SetParent(AudioWrap,false);
			// The child's name is the key every later stop or lookup matches on.
			Instance.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
			Instance.SetActive(Instance);
			//單一設定
			InstanceAudioSource.clip = _clone._clip;
			InstanceAudioSource.mute = _clone.Mute;
			InstanceAudioSource.playOnAwake = _clone.PlayOnAwake;
			InstanceAudioSource.loop = _clone.Loop;
			InstanceAudioSource.priority = _clone.Priority;
			InstanceAudioSource.volume = _clone.Volume;
			InstanceAudioSource.pitch = _clone.Pitch;
			
			//播放
			InstanceAudioSource.Play();
			
			//是否要設定自動刪除
			if(!_clone.Loop && Instance != null){//不為重播
				Control.inst._Clear = new Control.ClearInvoke(Control.inst.DoClear); 
				Control.inst._Clear.Invoke(Instance,InstanceAudioSource.clip.length);
			}
			
		}
		//反射點擊音
		public void BTN_Click(){
			// Each trigger below wraps DoSound in the delegate and passes a fixed name. For
			// example, Rotating creates a child named Rotating that StopRotating later finds.
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BTN_Click,"BTN_Click");
		}
		public void BTN_Add(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BTN_Add,"BTN_Add");
		}
		public void BTN_Remove(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BTN_Remove,"BTN_Remove");
		}
		public void BTN_Spin(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BTN_Spin,"BTN_Spin");
		}
		public void BTN_Stop(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BTN_Stop,"BTN_Stop");
		}
		
		public void ReelStart(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.ReelStart,"ReelStart");	
		}
		public void ReelEnd(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.ReelEnd,"ReelEnd");
		}

		public void JP_Prize(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.JP_Prize,"JP_Prize");
			
		}
		public void BonusPrize(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BonusPrize,"BonusPrize");
		}
		
		public void JP_Box(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.JP_Box,"JP_Box");
		}
		public void BonusBox(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BonusBox,"BonusBox");
		}
		public void WildBrustPrize(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.WildBrustPrize,"WildBrustPrize");
		}
		
		public void ThirdBonusShow()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.ThirdBonusShow,"ThirdBonusShow");
		}
		public void BonusAnimation()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BonusAnimation,"BonusAnimation");
		}
		public void LuckySpinCountDown()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.LuckySpinCountDown,"LuckySpinCountDown");
		}
		public void PinBounce()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.PinBounce,"PinBounce");
		}
		public void LuckySpinSpinning()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.LuckySpinSpinning,"LuckySpinSpinning");
		}
		public void LuckySpinExplosion1()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.LuckySpinExplosion1,"LuckySpinExplosion1");
		}
		public void LuckySpinExplosion2()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.LuckySpinExplosion2,"LuckySpinExplosion2");
		}
		public void BigPictureShow()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BigPictureShow,"BigPictureShow");
		}
		public void WildBigPictureShow()
		{
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.WildBigPictureShow,"WildBigPictureShow");
		}
		public void DeleteBoxAudio(){
			StopAudio("JP_Box");
			StopAudio("BonusBox");
		}
		
		public void Gold(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.Gold,"Gold");
		}
		public void StopGold(){
			StopAudio("Gold");
			StopAudio("CountBoard_Gold");
			StopAudio("CountBoard_Laugh");
		}
		public void Gold_DeLay(){
			// Cancelling first means repeated calls within 2.5 s restart the wait, so only one
			// Gold plays, 2.5 s after the last call.
			CancelInvoke("Gold");
			Invoke("Gold",2.5f);
		}
		
		public void Rotating(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.Rotating,"Rotating");
		}
		public void StopRotating(){
			StopAudio("Rotating");
		}

		public void CountBoard_Gold(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.CountBoard_Gold,"CountBoard_Gold");
		}
		public void CountBoard_Laugh(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.CountBoard_Laugh,"CountBoard_Laugh");
		}
		
		public void J_A(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.J_A,"J_A");
		}
		/// <summary>
		/// Indexed directly by WinLineSymbo, so the argument must be 0 to 10.
		/// </summary>
		public ClipSet[] _WinLineSymbo = new ClipSet[11];
        public void WinLineSymbo(int LineSymbols){
            _AddSound = new AddSound(DoSound);
            // A slot with no clip falls back to J_A; both cases name the child WinLineSymbo.
            if(_WinLineSymbo[LineSymbols]._clip != null){
                _AddSound(_WinLineSymbo[LineSymbols],"WinLineSymbo");
            }else{
                _AddSound(_clips.J_A,"WinLineSymbo");
            }
        }
        public void BonusChooseBTN(){
			_AddSound = new AddSound(DoSound);
			_AddSound(_clips.BonusChooseBTN,"BonusChooseBTN");
		}
		public void PointAdd(bool isPlay = true){
			// Creates the child only when none exists and play is asked; asking to stop a missing
			// one does nothing.
			if(!HasAudio("PointAdd") && isPlay){
				_AddSound = new AddSound(DoSound);
				_AddSound(_clips.PointAdd,"PointAdd");
				return;
			}
			if(!HasAudio("PointAdd") && !isPlay){
				return;
			}
			// Otherwise reuses the existing child rather than spawning a second PointAdd.
			AudioSource Point = transform.FindChild("PointAdd").GetComponent<AudioSource>();
			if(isPlay){
				Point.Play();
			}else{
				Point.Stop();
			}
		}
		public void BGMPause(bool isPause = false){
			if(isPause)
			{
				Background.Pause();
			}else{
				Background.UnPause();
			}
		}
		public void DoBGM(AudioClip _AudioClip,bool looping = true){
			//避免修補點擊
			if(Background.clip == _AudioClip) return;
			Background.clip = _AudioClip;
			// Restarts the new clip from its beginning at 0.2 volume, and BGM_Coroutine ramps it
			// up from there.
			Background.Pause();
			Background.volume = 0;
			Background.Play();
			Background.volume = 0.2f;
			Background.loop = looping;
			StopCoroutine("BGM_Coroutine");
			StartCoroutine("BGM_Coroutine");
		}

		IEnumerator BGM_Coroutine(){
			
			// BGMax defaults to 0.65.
			float BGMax = BGM.BGMax;
			//例外設定
			if(Background.clip == BGM.BonusGame || Background.clip == BGM.CountBoard){
				BGMax = 1;
				Background.volume = BGMax;
			}
			
			// Adds 0.01 per wait of 0.01 s; from 0.2 to 0.65 that is about 46 steps. If BGMax is
			// below the current volume the loop is skipped.
			for(float Voloum = Background.volume; Voloum <= BGMax ;){
				Voloum += 0.01f;
				Background.volume = Voloum;
				yield return new WaitForSeconds(0.01f);
			}
			// The loop overshoots by one step, so the target is written exactly at the end.
			Background.volume = BGMax;
			
			
		}

		public void Intro(){
			DoBGM(BGM.Intro);
		}

		public void Lobby(){
			DoBGM(BGM.Lobby);
		}

		public void MainGame(){
			DoBGM(BGM.MainGame);
		}

		public void BonusGame(){
			DoBGM(BGM.BonusGame);
		}
		public void WildBrust(){
			DoBGM(BGM.WildBrust);
		}
		public void JackpotGame(){
			DoBGM(BGM.JP);
		}

		public void CountBoard(){
			// Plays once, without looping, and only when a clip is assigned.
			if(BGM.CountBoard != null)
				DoBGM(BGM.CountBoard,false);
		}
		
		public void BGM_JP(){
			if(BGM.JP != null)
				DoBGM(BGM.JP);
		}
	}
	
	/// <summary>
	/// Music clips per game screen, set in the inspector.
	/// </summary>
	[System.Serializable]
	public class BackgroundMusic{
		public AudioClip Intro;
		public AudioClip Lobby;//大廳
		public AudioClip MainGame;//標準遊戲
		public AudioClip BonusGame;//小遊戲
		public AudioClip JP;//JackPot
		public AudioClip CountBoard;//結算
		public AudioClip WildBrust;//WildBrust
		/// <summary>
		/// Target volume for the music fade-in, except for bonus and count-board music, which use
		/// 1.
		/// </summary>
		[Range(0,1)]
		public float BGMax = 0.65f;
	}
	/// <summary>
	/// One ClipSet per effect, read by the matching trigger method in Audio.
	/// </summary>
	[System.Serializable]
	public class clips{
		public ClipSet BTN_Click;
		public ClipSet BTN_Add;
		public ClipSet BTN_Remove;
		public ClipSet BTN_Spin;
		public ClipSet BTN_Stop;
		public ClipSet ReelStart;
		public ClipSet ReelEnd;
		public ClipSet Rotating;
		public ClipSet JP_Prize;
		public ClipSet BonusPrize;
		public ClipSet JP_Box;
		public ClipSet BonusBox;
		public ClipSet WildBrustPrize;
		public ClipSet Gold;
		public ClipSet CountBoard_Laugh;
		public ClipSet CountBoard_Gold;
		public ClipSet J_A;
		public ClipSet BonusChoose;
		public ClipSet BonusChooseBTN;
		public ClipSet PointAdd; //添分音效
		public ClipSet ThirdBonusShow; //第三翻牌
		public ClipSet BonusAnimation; //Bonus圖示出現音效
		public ClipSet LuckySpinCountDown;
		public ClipSet PinBounce;
		public ClipSet LuckySpinSpinning;
		public ClipSet LuckySpinExplosion1;
		public ClipSet LuckySpinExplosion2;
		public ClipSet BigPictureShow; //飛圖
		public ClipSet WildBigPictureShow; //WILD飛圖
	}
	/// <summary>
	/// Settings that DoSound copies into each spawned AudioSource.
	/// </summary>
	[System.Serializable]
	public class ClipSet{//個別音效
		public AudioClip _clip;
		public bool Mute;
		public bool PlayOnAwake;
		public bool Loop;
		[Range(0,1)]
		public int Priority;
		[Range(0,1)]public float Volume = 0.6f; //調整音量大小
		[Range(0,1)]public float Pitch = 1;
	}

}
