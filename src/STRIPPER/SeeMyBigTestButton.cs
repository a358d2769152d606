/*
 * Holds test methods that call the view, alert and symbol code with fixed sample arguments.
 * Pressing Delete invokes a serialized UnityEvent, which Start creates if none was assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace STRIPPER
{
    public class SeeMyBigTestButton : MonoBehaviour
    {
		public UnityEngine.Events.UnityEvent m_MyEvent_pressDeleteTriggers;					//為了測試用所設，用刪除鍵來測試Host是否有回正常訊號

        public testMainGameItem testFucMainGameItem;

		public string[] testLedMessageText;

		void Start(){
			// This guarantees that Update can invoke the event even when the inspector left it
			// unset.
			if(m_MyEvent_pressDeleteTriggers == null)
				m_MyEvent_pressDeleteTriggers = new UnityEngine.Events.UnityEvent();
		}

		void Update(){

			//測試用訊號
			if(Input.GetKeyDown(KeyCode.Delete)){
				m_MyEvent_pressDeleteTriggers.Invoke();
			}

		}

        public void testCloseCount()
        {
            Singleton<View>.inst.DoCountScreen("BigWin",false,0,0f,0);
        }

        public void testDoCount(string CountName)
        {
                Singleton<View>.inst.DoCountScreen(CountName, true, 88888888, 3, 0);
        }
        public void testSymbolFun(int aaa)
        {
            // Generates an 18-entry super-spin strip for reel aaa, which must be 0–4 to index the
            // symbol tables. The returned array is dropped, and only the changes to that reel's
            // BigPicReel flags remain.
            symbolFuc.SuperSpinRandomSymbol(18, aaa);
        }
        public void testEvent()
        {
            Debuger.Log("有回應");
        }

        public void testLedMessage()
        {
            Singleton<View>.inst.MainGameLedMessage(testLedMessageText);
        }

        public void testSuperSpinOpen( bool SetAct = true)
        {
            Singleton<View>.inst.ProclaimSuperSpin(SetAct);
        }

        public void testAlertInfo(string testAlertName)
        {
            Alert.inst.AlertEmbed(testAlertName, true);
        }

        public void testAddBigPic(int pos)
        {
			Singleton<View>.inst.DoBigPicAdd(MainGameInterface.inst.BigPic[4].ItemImage[0], pos, 337f);
        }

        public void testDeleBigPic()
        {
            Singleton<View>.inst.DeleBigPicture();
        }

        public void testLoadingScreen(bool testSwing)
        {
        }

        public void testVu()
        {
            // Logs the values 0 through 14, one per cell of a 5×3 grid in row-major order.
            int a =0;
            for(int i=0;i<5;i++)
            {
                for(int j=0;j<3;j++)
                {
                    Debuger.Log(a++);
                }
            }
        }

    }

    [System.Serializable]
    public class testMainGameItem
    {
        public int testMainGamePosX;
        public int[] ItemNum;
        public bool[] testQuestionState;
        public bool[] testItemState;
    }
}
