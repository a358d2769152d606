/*
 * Applies start-up settings from the inspector: Awake turns Debuger logging on or off with isDebug
 * and sets the target frame rate, and Start stores the scene name.
 */
using UnityEngine;

namespace G50
{
	public class Global : MonoBehaviour
	{
		public static Global inst;

        public bool isDebug = true;

		public int setFPS = 60;

		void Awake()
		{
            inst = this;
            Debuger.EnableLog = isDebug;
            Application.targetFrameRate = setFPS;
        }

        void Start()
        {
            // Scene 名稱寫入 GlobalData.ScreneName
            GlobalData.ScreneName = Application.loadedLevelName;
        }

    }

}
