/*
 * Plays movies on a MediaPlayerCtrl by joining a base download path with a configured name,
 * activating the player object and starting playback. Stop and Pause pass straight through to the
 * player.
 */
using UnityEngine;

public class StripperMovieCtrl : MonoBehaviour {
	[Tooltip("影片所有名稱")]
	public string[] MovieStr;
	[Tooltip("影片播放腳本")]
	public MediaPlayerCtrl scrMedia;

	string urlStr = ServerModel.inst.downloadPath+"/asset/Movie/";

	public void PcMoviePlay(int indexMovie){
	    string SetUrlStr = urlStr +MovieStr[indexMovie];

		setMovieUrl(SetUrlStr);
	}


	public void setMovieUrl (string _url) {
		Debug.Log (_url);
		scrMedia.m_strFileName = _url;
		scrMedia.gameObject.SetActive (true);
		Play ();

	}
	/// <summary>
	/// 播放
	/// </summary>
	public void Play (){
		scrMedia.Play ();
	}

	/// <summary>
	/// 停止
	/// </summary>
	public void Stop(){
		scrMedia.Stop ();
	}

	/// <summary>
	/// 暫停
	/// </summary>
	public void Pause(){
		scrMedia.Pause ();
	}
}
