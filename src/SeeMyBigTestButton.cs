/*
 * Debug hooks for trying game effects without a real round. Pressing Delete fires a UnityEvent set
 * up in the Inspector, and the public test methods push fixed values into the view, alert and
 * main-game interfaces.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// See my big test button.
/// </summary>
public class SeeMyBigTestButton : MonoBehaviour
{
    /// <summary>
    /// 所有觸發測試Button的事件。
    /// </summary>
    public UnityEvent m_MyEvent_pressDeleteTriggers;

    /// <summary>
    /// MainGame的效果。
    /// </summary>
    public testMainGameItem testFucMainGameItem;

    /// <summary>
    /// 跑馬燈。
    /// </summary>
    public string[] testLedMessageText;

    // Use this for initialization
    void Start()
    {
        // Created only when the Inspector left the event null, so the Delete check in Update
        // always has an event to invoke.
        if (m_MyEvent_pressDeleteTriggers == null)
        {
            m_MyEvent_pressDeleteTriggers = new UnityEvent();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // GetKeyDown is true only in the frame the key goes down, so holding Delete fires the
        // event once.
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            m_MyEvent_pressDeleteTriggers.Invoke();
        }
    }

    public void testEvent()
    {
        Debuger.Log("有回應");
    }

    public void testLedMessage()
    {
        // Sends the whole testLedMessageText array that was set in the Inspector.
        View.inst.MainGameLedMessage(testLedMessageText);
    }

    public void testAlertInfo(string testAlertName)
    {
        Alert.inst.AlertEmbed(testAlertName, true, null, null, null, null, null, null, true);
    }

    public void testDeleBigPic()
    {
        MainGameInterface.inst.DeleBigPicture();
    }

    public void testJP()
    {
        MainGameInterface.inst.DoJP_CountBoard(true, 1000000000L);
    }

    public void testBigWin()
    {
        MainGameInterface.inst.DOBigWin_Count(true, 100000000L);
    }

    public void testMegaWin()
    {
        MainGameInterface.inst.DoMegaWin_Count(true, 100000000L);
    }

    /// <summary>
    /// Tests the loading screen.
    /// </summary>
    public void testLoadingScreen(bool testSwing)
    {
    }

    public void testVu()
    {
        int i = 0;
        // Logs 0 to 14, one value per pass of the 5 by 3 loop.
        for (int p = 0; p < 5; p++)
        {
            for (int o = 0; o < 3; o++)
            {
                Debuger.Log(i++);
            }
        }

    }

    /// <summary>
    /// Tests the bouns game.
    /// </summary>
    public void testBounsGame()
    {
        View.inst.BounsGame(0);
    }
}
