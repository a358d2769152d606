/*
 * Inspector-editable settings for Audio: background music clips with their fade target, one
 * ClipSet per effect, and the playback settings DoSound copies onto each new AudioSource.
 */
using UnityEngine;
using System;

#region Classes
[Serializable]
public class BackgroundMusic
{
	public AudioClip Intro;
	public AudioClip Lobby;
	public AudioClip MainGame;
	public AudioClip BonusGame;
	public AudioClip JP;
	public AudioClip CountBoard;
	/// <summary>
	/// Fade target in BGM_Coroutine; bonus and count board music use 1 instead.
	/// </summary>
	[Range(0,1)]
	public float BGMax = 0.65f;

}

[Serializable]
public class clips
{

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
	public ClipSet Gold;
	public ClipSet CountBoard_Laugh;
	public ClipSet CountBoard_Gold;
	public ClipSet J_A;
	public ClipSet BonusChoose;
	public ClipSet BonusChooseBTN;
	public ClipSet PointAdd;
	public ClipSet ThirdBonusShow;
	public ClipSet BonusAnimation;
	public ClipSet LuckySpinCountDown;
	public ClipSet PinBounce;
	public ClipSet LuckySpinSpinning;
	public ClipSet LuckySpinExplosion1;
	public ClipSet LuckySpinExplosion2;
	public ClipSet BigPictureShow;
	public ClipSet WildBigPictureShow;
}

[Serializable]
public class ClipSet
{
	/// <summary>
	/// A null clip makes DoSound play nothing.
	/// </summary>
	public AudioClip _clip;
	public bool Mute;
	public bool PlayOnAwake;
	public bool Loop;
	/// <summary>
	/// Range(0,1) on an int allows only 0 or 1, the top of AudioSource's 0 to 256 scale where 0 is
	/// highest.
	/// </summary>
	[Range(0,1)]
	public int Priority;
	[Range(0,1)]
	public float Volume = 0.6f;//預設聲音
	[Range(0,1)]
	public float Pitch = 1;
}
#endregion
