/*
 * Holds game-wide settings in the Global component and applies them in Awake: the static instance,
 * the debug log switch, the target frame rate and the symbol change rate. Start then stores the
 * loaded level's name in GlobalData, a static holder that also keeps device width and height.
 */
using UnityEngine;
namespace G49{
public class Global : MonoBehaviour {
	// 建立一個靜態實例
	public static Global inst;
	
	public bool isDebug = true; // 是否開啟Debug日誌
	/// <summary>
	/// Applied to Application.targetFrameRate only in Awake, so later edits in the Inspector take
	/// no effect.
	/// </summary>
	public int setFPS = 60;
	[Range(0.0f, 1.0f)]
	public float symbolChanges = 0.8f; // Symbol變換機率
	
	// 遊戲設定寫在這邊
	void Awake () {
		// 設定實例
		inst = this;
		// 開啟關閉Debug日誌
		Debuger.EnableLog = isDebug;
		// 設置FPS
		Application.targetFrameRate = setFPS;
		// symbol機率
		symbolFuc.rate = symbolChanges;
	}

	void Start(){
		// Store Current loaded level name
		GlobalData.ScreneName = Application.loadedLevelName;
	}
}

public class GlobalData{
	static int _DIVICEHEIGHTPX;
	public static int DIVICEHEIGHTPX{
		get{
			return _DIVICEHEIGHTPX;
		}
		set{
			_DIVICEHEIGHTPX = value;
		}
	}
	
	static int _DIVICEWIDTHPX;
	public static int DIVICEWIDTHPX{
		get{
			return _DIVICEWIDTHPX;
		}
		set{
			_DIVICEWIDTHPX = value;
		}
	}

	static string _ScreneName;
	public static string ScreneName{
		get{
			return _ScreneName;
		}
		set{
			_ScreneName = value;
		}
	}
}
}
