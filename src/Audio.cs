/*
 * Plays the game's sound effects and its background music, reached by other code through the
 * static inst. Each effect becomes its own child GameObject with a new AudioSource, named by the
 * caller, so StopAudio and HasAudio can find it by name later. Background music uses the required
 * AudioSource on this object and is raised by BGM_Coroutine. Mute drives the global AudioListener
 * through two fade coroutines that cancel each other, so one fade runs at a time.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(AudioListener))]
public class Audio : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so callers can use it only after this object has awoken; a second Audio would
	/// overwrite it.
	/// </summary>
	static public Audio inst;
	Transform AudioWrap;
	public BackgroundMusic BGM;
	public clips _clips;

	/// <summary>
	/// The required AudioSource on this object, used here only for background music.
	/// </summary>
	AudioSource Background;

	public AddSound _AddSound;

	/// <summary>
	/// Per-symbol win sounds read by WinLineSymbo; an entry without a clip falls back to J_A.
	/// </summary>
	public ClipSet[] _WinLineSymbo = new ClipSet[11];

	#region 播放聲音啟動器
	public delegate void AddSound(ClipSet _cloneSound,string _soundName = null);
	#endregion

	void Awake(){
		inst = this;
		AudioSet ();
	}

	void AudioSet(){
		AudioWrap = transform;
		Background = GetComponent<AudioSource>();

	}

	/// <summary>
	/// Turning on must clear AudioListener.pause first, because a finished fade-out leaves the
	/// listener paused.
	/// </summary>
	public void Mute(bool On){//開啟遊戲??音樂要重新播放
		if (On) {
			AudioListener.pause = !On;
			AudioFadeIn ();
		} else {
			AudioFadeOut ();
		}


	}

	#region 聲音淡入動畫
	public void AudioFadeIn(){
		// Both fades are stopped before one starts so they never run together; stopping by name
		// works because they are started by name.
		StopCoroutine ("Coroutine_AudioFadeIn");
		StopCoroutine ("Coroutine_AudioFadeOut");

		StartCoroutine ("Coroutine_AudioFadeIn");
	}

	/// <summary>
	/// Raises the global volume from 0.2 by 0.2 every 0.2 seconds, about a second for a full fade.
	/// </summary>
	IEnumerator Coroutine_AudioFadeIn(){
		float i = 0.2f;
		while (i <= 1f) {
			AudioListener.volume = i;
			yield return new WaitForSeconds (0.2f);
			i += 0.2f;
			
		}
	}
	#endregion

	#region 聲音淡出動畫
	public void AudioFadeOut(){
		StopCoroutine ("Coroutine_AudioFadeIn");
		StopCoroutine ("Coroutine_AudioFadeOut");

		StartCoroutine ("Coroutine_AudioFadeOut");
	}

	/// <summary>
	/// From volume 1 this takes five steps; the volume is then forced to exactly 0 and the listener
	/// paused, which Mute(true) undoes.
	/// </summary>
	IEnumerator Coroutine_AudioFadeOut(){
		float i = AudioListener.volume;
		while (i > 0f) {
			AudioListener.volume = i;
			yield return new WaitForSeconds (0.2f);
			i -= 0.2f;
		}
		AudioListener.volume = 0f;
		AudioListener.pause = true;
	}
	#endregion


	#region 停止聲音
	/// <summary>
	/// Destroys every child with this name, so duplicates of one sound all stop; Destroy is
	/// deferred to the end of the frame.
	/// </summary>
	public void StopAudio(string objName) {
		foreach (Transform child in AudioWrap) {
			if (child.name == objName) {
				Destroy (child.gameObject);
			}
		}
	}

	bool HasAudio(string objName){

		int repeat = 0;

		foreach (Transform child in AudioWrap) {
			if (child.name == objName) {
				repeat += 1;
			}
		}

		return repeat >= 1;
	}
	#endregion


	/// <summary>
	/// A new child is built on every call, even if the same sound is already playing; its name, the
	/// caller's or else the clip's, is the key StopAudio and HasAudio match.
	/// </summary>
	public void DoSound(ClipSet _clone,string _cloneName){//播放聲音 , 聲音名
		if (_clone._clip == null)
			return;

		GameObject clones = new GameObject ();
		AudioSource Add = clones.AddComponent<AudioSource> ();
		clones.transform.SetParent (AudioWrap, false);
		clones.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
		clones.SetActive (clones);

		Add.clip = _clone._clip;
		Add.mute = _clone.Mute;
		Add.playOnAwake = _clone.PlayOnAwake;
		Add.loop = _clone.Loop;
		Add.priority = _clone.Priority;
		Add.volume = _clone.Volume;
		Add.pitch = _clone.Pitch;
		Add.Play ();

		// Only non-looping sounds are handed to Control's DoClear with their clip length; looping
		// ones stay until StopAudio removes them by name.
		if (!_clone.Loop && clones != null) {//circulation
			Control.inst._Clear = new Control.ClearInvoke (Control.inst.DoClear);
			Control.inst._Clear.Invoke (clones,Add.clip.length);
		}

	}


	#region ButtonAudio
	/// <summary>
	/// Each trigger rebuilds the AddSound delegate around DoSound and passes its ClipSet plus a
	/// fixed name, the name the stop methods match.
	/// </summary>
	public void BTN_Click(){//按钮
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BTN_Click,"BTN_Click");
	}

	public void BTN_Add(){//增加按钮
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BTN_Add,"BTN_Add");
	}

	public void BTN_Remove(){//减少按钮
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BTN_Remove,"BTN_Remove");
	}

	public void BTN_Spin(){
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BTN_Spin,"BTN_Spin");
	}

	public void BTN_Stop(){
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BTN_Stop,"BTN_Stop");
	}
	#endregion


	#region MainGameAudio
	public void ReelStart(){//轉輪開啟
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.ReelStart,"ReelStart");
	}

	public void ReelEnd(){//轉輪關閉
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.ReelEnd,"ReelEnd");
	}

	public void JP_Prize(){//goldbox結束強調
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.JP_Prize,"JP_Prize");
	}

	public void BonusPrize(){//Bonusbox結束強調
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BonusPrize,"BonusPrize");
	}

	public void JP_Box(){//黃金box
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.JP_Box,"JP_Box");
	}

	public void BonusBox(){//進入奖励游戏 Box
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BonusBox,"BonusBox");
	}

	public void ThirdBonusShow(){//第三輪轤開出來時
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.ThirdBonusShow,"ThirdBonusShow");
	}

	public void BonusAnimation(){//When Bonus Box Fly Animation
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BonusAnimation,"BonusAnimation");
	}

	public void LuckySpinCountDown(){//运气转盘转时Time -1
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.LuckySpinCountDown,"LuckySpinCountDown");
	}

	public void PinBounce(){//转出来后大概停顿轉個幾個數字last0
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.PinBounce,"PinBounce");
	}

	public void LuckySpinSpinning(){//指针Spin时
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.LuckySpinSpinning,"LuckySpinSpinning");
	}

	public void LuckySpinExplosion1(){//指针Spin结束
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.LuckySpinExplosion1,"LuckySpinExplosion1");
	}

	public void LuckySpinExplosion2(){
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.LuckySpinExplosion2,"LuckySpinExplosion2");
	}

	public void BigPictureShow(){//40100大圖片整個出來的時候
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BigPictureShow,"BigPictureShow");
	}

	public void WildBigPictureShow(){//Free Spin 40102
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.WildBigPictureShow,"WildBigPictureShow");
	}





	public void DeleteBoxAudio(){//關閉Box聲音
		StopAudio ("JP_Box");
		StopAudio ("BonusBox");
	}

	public void Gold(){//獲得Prize
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.Gold,"Gold");
	}

	public void StopGold(){//關閉獲得Prize聲音
		StopAudio ("Gold");
		StopAudio ("CountBoard_Gold");
		StopAudio ("CountBoard_Laugh");
	}

	/// <summary>
	/// CancelInvoke first, so repeated calls restart the 2.5 second wait instead of queuing several
	/// Gold sounds.
	/// </summary>
	public void Gold_DeLay(){//(動畫)Gold Delay
		CancelInvoke("Gold");
		Invoke ("Gold",2.5f);
	}

	public void Rotating(){//轉輪轉動
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.Rotating,"Rotating");
	}

	public void StopRotating(){//關閉轉輪轉動聲
		StopAudio ("Rotating");
	}

	public void CountBoard_Gold(){//結計主面板Gold
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.CountBoard_Gold,"CountBoard_Gold");
	}

	public void CountBoard_Laugh(){//結計主面板Laugh
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.CountBoard_Laugh,"CountBoard_Laugh");
	}

	public void J_A(){//獲得5000分以下結獎聲音
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.J_A,"J_A");
	}

	/// <summary>
	/// LineSymbols indexes _WinLineSymbo, eleven entries by default, so a value outside its bounds
	/// throws; both branches name the object WinLineSymbo.
	/// </summary>
	public void WinLineSymbo(int LineSymbols){//獲得判斷聲音
		_AddSound = new AddSound (DoSound);
		if (_WinLineSymbo [LineSymbols]._clip != null) {
			_AddSound.Invoke (_WinLineSymbo [LineSymbols],"WinLineSymbo");
		} else {
			_AddSound.Invoke (_clips.J_A,"WinLineSymbo");
		}
		
	}
	#endregion


	#region BonusGameAudio
	public void BonusChooseBTN(){//提示快点按箱子
		_AddSound = new AddSound (DoSound);
		_AddSound.Invoke (_clips.BonusChooseBTN,"BonusChooseBTN");
	}

	/// <summary>
	/// Keeps a single PointAdd object: the first call with isPlay true creates it, a stop with none
	/// present does nothing, and once it exists calls restart or stop that same source instead of
	/// making another.
	/// </summary>
	public void PointAdd(bool isPlay = true){//数字滚动
		if (!HasAudio ("PointAdd") && isPlay) {//没有声音生成且为开
			_AddSound = new AddSound (DoSound);
			_AddSound.Invoke (_clips.PointAdd,"PointAdd");
		} else if(!HasAudio ("PointAdd") && !isPlay){//没有声音生成且为关
			return;
		}else{//有声音生成
			AudioSource MyPointAdd = transform.FindChild ("PointAdd").GetComponent<AudioSource> ();
			if (isPlay) {
				MyPointAdd.Play ();
			} else {
				MyPointAdd.Stop ();
			}
		}
	}
	#endregion


	#region 背景音樂
	public void BGMPause(bool isPause = false){
		if (isPause) {
			Background.Pause ();
		} else {
			Background.UnPause ();
		}

	}

	/// <summary>
	/// Returning on the same clip leaves the running fade and playback position untouched.
	/// </summary>
	public void DoBGM(AudioClip _AudioClip){//播放背景音樂
		if (Background.clip == _AudioClip) {//同一段背景音樂不播放掉Coroutine
			return;
		}

		// The new clip starts at volume 0.2 and BGM_Coroutine, restarted by name, raises it to the
		// target.
		Background.clip = _AudioClip;
		Background.Pause ();
		Background.volume = 0;
		Background.Play ();
		Background.volume = 0.2f;
		StopCoroutine ("BGM_Coroutine");
		StartCoroutine ("BGM_Coroutine");

	}

	/// <summary>
	/// Ramps by 0.01 per 0.01 second wait; each wait lasts at least one frame, so 0.2 to the
	/// default 0.65 takes about 45 frames. Bonus and count board music jump straight to 1.
	/// </summary>
	IEnumerator BGM_Coroutine(){
		float BGMax = BGM.BGMax;

		if (Background.clip == BGM.BonusGame || Background.clip == BGM.CountBoard) {//Bonus 固定最大聲
			BGMax = 1f;
			Background.volume = BGMax;
		}

		float i = Background.volume;
		while (i <= BGMax) {
			i += 0.01f;
			Background.volume = i;
			yield return new WaitForSeconds (0.01f);
		}

		// The loop overshoots by up to 0.01, so the target is set exactly; a BGMax below 0.2 skips
		// the loop and lowers the volume at once.
		Background.volume = BGMax;

	}


	public void Intro(){
		DoBGM (BGM.Intro);
	}

	public void Lobby(){
		DoBGM (BGM.Lobby);
	}

	public void MainGame(){
		DoBGM (BGM.MainGame);
	}

	public void BonusGame(){
		DoBGM (BGM.BonusGame);
	}

	/// <summary>
	/// Skipped when no clip is assigned, so the current music keeps playing; BGM_JP does the same.
	/// </summary>
	public void CountBoard(){
		if (BGM.CountBoard != null) {
			DoBGM (BGM.CountBoard);
		}

	}

	public void BGM_JP(){
		if (BGM.JP != null) {
			DoBGM (BGM.JP);
		}
	}
	#endregion
}
