// Stand-in for the movie-texture player component (MediaPlayerCtrl): no video is decoded; it keeps
// the file name and the play state that its callers set, for the host and tests to read.
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }

    public string m_strFileName;
    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;

    public MEDIAPLAYER_STATE GetCurrentState() { return state; }
    public void Play() { state = MEDIAPLAYER_STATE.PLAYING; Debug.Log("MediaPlayerCtrl play " + m_strFileName); }
    public void Stop() { state = MEDIAPLAYER_STATE.STOPPED; }
    public void Pause() { state = MEDIAPLAYER_STATE.PAUSED; }
}
