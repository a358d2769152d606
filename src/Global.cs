/*
 * Scene component whose Awake publishes itself as Global.inst and applies setFPS and symbolChanges
 * before any Start runs; Start records the loaded scene name and mutes audio.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using System.Timers;

public class Global : MonoBehaviour {
	/// <summary>
	/// 跨場景靜態變數
	/// </summary>
	public static Global inst;
	public bool isDebug;//DEBUG
	public int setFPS = 60;
	[Range(0,1)]
	public float  symbolChanges = 0.8f;
	void Awake(){
		inst = this;
		Application.targetFrameRate = setFPS;
		symbolFuc.rate = symbolChanges;
	}
	void Start () {
		GlobalData.ScreneName	 =	Application.loadedLevelName;
		AudioListener.pause  = !PlatformData.instance.AudioPlayFlag; ;
	}
}
