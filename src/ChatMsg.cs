/*
 * Component that holds one chat line: who spoke, to whom, the text, and whether it takes clicks;
 * each property only reads or writes its backing field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatMsg:MonoBehaviour
{
	/// <summary>
	/// 講話的人
	/// </summary>
	string _speaker;
	public string Speaker {
		get {
			return _speaker;
		}
		set {
			_speaker = value;
		}
	}
	/// <summary>
	/// 講話的對象
	/// </summary>
	string _listener;
	public string Listener {
		get {
			return _listener;
		}
		set {
			_listener = value;
		}
	}
	string _msg;
	public string Msg {
		get {
			return _msg;
		}
		set {
			_msg = value;
		}
	}
	bool _isCanClick;
	public bool isCanClick
	{
		get {
			return _isCanClick;
		}
		set {
			_isCanClick = value;
		}
	}
}
