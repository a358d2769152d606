/*
 * Provides debug hooks for the test scene. A Delete key press invokes
 * m_MyEvent_pressDeleteTriggers, whose listeners can be assigned in the Inspector to the public
 * methods here. Those methods log output, send testLedMessageText to View.inst.MainGameLedMessage
 * or show an info alert. testMainGameItem groups serialized settings for controlling which
 * main-game symbols appear locally.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace G49
{
    public class SeeMyBigTestButton : MonoBehaviour
    {//測試使用的函數在這裡說明:
     //testMainGameItem-->若要測試主遊戲的符號為何，可以更改此結構內的變數用來控制本地端獲得的symbol

        public UnityEvent m_MyEvent_pressDeleteTriggers;
        public testMainGameItem testFucMainGameItem;

        public string[] testLedMessageText;//填入文字可以測試跑馬燈效果
		
		// Use this for initialization
		void Start ()
		{
			// Ensures that Update can call Invoke even when no event was serialized.
			if(m_MyEvent_pressDeleteTriggers == null)
			{
                m_MyEvent_pressDeleteTriggers = new UnityEvent ();
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			// GetKeyDown is true only on the frame the key goes down, so each press invokes the
			// event once.
			if(Input.GetKeyDown(KeyCode.Delete)){
                m_MyEvent_pressDeleteTriggers.Invoke ();
			}
		}

        /// <summary>
        /// The test event.
        /// </summary>
		public void testEvent(){
			Debuger.Log ("有回應");
		}

        /// <summary>
        /// The test led message.
        /// </summary>
        public void testLedMessage()
        {
            // Sends whatever lines were entered in the array as the scrolling message.
            View.inst.MainGameLedMessage(testLedMessageText);
        }

        /// <summary>
        /// The test alert info.
        /// </summary>
        /// <param name="testAlertName">Test alert name.</param>
		public void testAlertInfo(string testAlertName)
		{
            Alert.inst.AlertEmbed(Alert.msgTyp.Info, true, Alert.msgTxet.Null);
		}

        /// <summary>
        /// The test J.
        /// </summary>
		public void testJP()
		{			
		}

        /// <summary>
        /// The test big win.
        /// </summary>
		public void testBigWin()
		{		
		}

        /// <summary>
        /// The test mega win.
        /// </summary>
		public void testMegaWin()
		{		
		}

        /// <summary>
        /// The test loading screen.
        /// </summary>
        /// <param name="testSwing">If set to <c>true</c> test swing.</param>
        public void testLoadingScreen(bool testSwing)
        {
        }

        /// <summary>
        /// The test vu.
        /// </summary>
		public void testVu()
		{
			// Logs 0 to 14, one number for each cell of a 5 by 3 grid, with j running inside i.
			int tsetVuCounter=0;
			for(int i=0;i<5;i++)
				for(int j=0;j<3;j++){
					Debuger.Log(tsetVuCounter++);
				}
		}
    }

    /// <summary>
    /// Marked serializable so that its fields appear in the Inspector on the owning test component.
    /// </summary>
    [System.Serializable]
    public class testMainGameItem
    {
        public int testMainGamePosX;//control what symbol do you want to show in testMode
        public int[] ItemNum;//you don't need to fill in this variable
		/// <summary>
		/// Holds one flag per entry, which marks whether that entry is shown as a question symbol.
		/// </summary>
		public bool[] testQuestionState;//whether this reel is question or not
		public bool[] testItemState;
    }
}
