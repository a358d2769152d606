/*
 * GlobalData keeps static device pixel sizes and a scene name that stay shared across scenes.
 * Global, a singleton component, applies the frame-rate target and symbol rate in Awake. In Start
 * it records the loaded level and pauses all audio when PlatformData.instance.AudioPlayFlag is
 * false.
 */
using System;
using UnityEngine;

namespace STRIPPER
{
	public class GlobalData
	{
		private static int _DIVICEHEIGHTPX;
		public static int DIVICEHEIGHTPX {
			get { return _DIVICEHEIGHTPX; }
			set { _DIVICEHEIGHTPX = value; }
		}
		
		private static int _DIVICEWIDTHPX;
		public static int DIVICEWIDTHPX {
			get { return _DIVICEWIDTHPX; }
			set { _DIVICEWIDTHPX = value; }
		}
		
		private static string _ScreneName;
		public static string ScreneName {
			get { return _ScreneName; }
			set { _ScreneName = value; }
		}
	}

	public class Global:MonoBehaviour {
		static public Global inst = null;
		public bool isDebug = false;
		public int setFPS=60;
		[Range (0.0f,1.0f)]
		public float symbolChanges=0.8f;//圖形滾動次數, 可立即改變這個數值,目前0.8上下約1秒

		void Awake() {
			inst = this;
			Application.targetFrameRate = setFPS;
			symbolFuc.rate=symbolChanges;
		}
		
		void Start () {
			GlobalData.ScreneName = Application.loadedLevelName;
			AudioListener.pause = !PlatformData.instance.AudioPlayFlag;
		}
	}
}
