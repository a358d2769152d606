/*
 * Queues ticker messages and plays them one at a time through a state machine advanced every frame
 * from Update. Two lists run in parallel: one holds message text and the other a highlight flag.
 * AddLedMessageText appends plain messages, and AddAwardMessage inserts a highlighted one right
 * behind the message now showing. The machine fades the backing Image in, slides each message down
 * from y=50 to 0, holds it for textDeltaTime seconds, scrolls it out below -51 and drops it. Once
 * the queue is empty it fades the Image out; leaving the main game clears the queue and forces
 * that fade-out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LedMessage : MonoBehaviour
{
    public Text LedMessageText;
    /// <summary>
    /// saveLedMessageText and setLedMessage stay index-aligned because every add, insert and
    /// removal touches both; entry 0 is the message on screen.
    /// </summary>
    private List<string> saveLedMessageText = new List<string>();
    private List<bool> setLedMessage = new List<bool>();

    public float textDeltaTime = 3f;
    /// <summary>
    /// Copy of the configured hold time taken in Start, so state 3 can restore the countdown after
    /// each message.
    /// </summary>
    public float textDeltaTimeorigin;
    public float RunSpeed = 1f;
    public float FadeInOutSpeed = 1f;
    /// <summary>
    /// States used: 0 idle, 1 fade in, 2 load/show/hold, 3 scroll out, 5 fade out; any other value
    /// goes to the default branch and logs an error.
    /// </summary>
    int LedMsgState;
    // Use this for initialization
    void Start()
    {
        textDeltaTimeorigin = textDeltaTime;
        // Starts the text 50 units above its resting height so the first message slides down into
        // view.
        LedMessageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);
        LedMessageText.text = string.Empty;
        LedMsgState = 0;
    }
    void Update()
    {
        LedMsgDownState();
    }
    public void AddLedMessageText(string[] Message)
    {
        for (int i = 0; i < Message.Length; i++)
        {
            saveLedMessageText.Add(Message[i]);
            setLedMessage.Add(false);
        }
        // Each RemoveAt shifts later entries down, so these five calls drop the entries originally
        // at 1, 3, 5, 7 and 9 and leave entry 0, the one on screen, in place.
        if (saveLedMessageText.Count > 15)
        {
            saveLedMessageText.RemoveAt(1);
            saveLedMessageText.RemoveAt(2);
            saveLedMessageText.RemoveAt(3);
            saveLedMessageText.RemoveAt(4);
            saveLedMessageText.RemoveAt(5);
            setLedMessage.RemoveAt(1);
            setLedMessage.RemoveAt(2);
            setLedMessage.RemoveAt(3);
            setLedMessage.RemoveAt(4);
            setLedMessage.RemoveAt(5);
        }
    }
    public void AddAwardMessage(string Message)
    {
        // Mathf.Min keeps the index valid: on an empty queue the award goes in at 0; otherwise it
        // goes in at 1, behind the shown message, so it plays next.
        saveLedMessageText.Insert(Mathf.Min(1, saveLedMessageText.Count), Message);
        setLedMessage.Insert(Mathf.Min(1, setLedMessage.Count), true);
        if (saveLedMessageText.Count > 15)
        {
            saveLedMessageText.RemoveAt(1);
            saveLedMessageText.RemoveAt(2);
            saveLedMessageText.RemoveAt(3);
            saveLedMessageText.RemoveAt(4);
            saveLedMessageText.RemoveAt(5);
            setLedMessage.RemoveAt(1);
            setLedMessage.RemoveAt(2);
            setLedMessage.RemoveAt(3);
            setLedMessage.RemoveAt(4);
            setLedMessage.RemoveAt(5);
        }
    }
    void LedMsgDownState()
    {
        // The queue is cleared only when Control.inst exists and is outside MainGame; a null
        // Control leaves the queue alone.
        if (saveLedMessageText.Count != 0 && Control.inst != null && Control.inst.state != Control.GameState.MainGame)
        {
            saveLedMessageText.Clear();
            setLedMessage.Clear();
            LedMessageText.text = string.Empty;
            LedMsgState = 5;
        }
        switch (LedMsgState)
        {
            case 0:
                // While idle, the background is kept fully transparent.
                if (this.gameObject.GetComponent<Image>().color.a > 0)
                {
                    this.gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                }
                // Non-empty text also counts, so a message still loaded in the label restarts the
                // cycle.
                if (saveLedMessageText.Count != 0 || LedMessageText.text != string.Empty)
                {
                    LedMsgState = 1;
                }
                break;
            case 1:
                // Fades in up to alpha 0.58; at FadeInOutSpeed 1 this takes about 0.58 seconds.
                if (this.gameObject.GetComponent<Image>().color.a < 0.58)
                {
                    this.gameObject.GetComponent<Image>().color += new Color(0, 0, 0, Time.deltaTime * FadeInOutSpeed);
                }
                else
                {
                    LedMsgState = 2;
                }
                break;
            case 2:
                // A new message is loaded only when the label is empty, which is on the first pass
                // and right after state 3 clears it.
                if (LedMessageText.text == string.Empty)
                {
                    LedMessageText.text = saveLedMessageText[0];
                    // The width allows 25 units per character, so a 12-character message gets a
                    // width of 300.
                    LedMessageText.rectTransform.sizeDelta = new Vector2(LedMessageText.text.Length * 25, LedMessageText.rectTransform.sizeDelta.y);
                    if (setLedMessage[0] == false)
                    {
                        transform.FindChild("LedMessageText").GetComponent<Text>().color = Color.white;
                    }
                    else
                    {
                        transform.FindChild("LedMessageText").GetComponent<Text>().color = Color.yellow;
                    }
                }
                // The text moves down by RunSpeed units per second until it reaches y=0.
                if (LedMessageText.rectTransform.anchoredPosition.y > 0)
                {
                    LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y - (Time.deltaTime * RunSpeed));
                }
                else
                {
                    // The hold countdown runs only after the text has come to rest.
                    textDeltaTime -= Time.deltaTime;
                    if (textDeltaTime < 0)
                    {
                        LedMsgState = 3;
                    }
                }
                // If the queue has been emptied, the machine goes to fade-out instead of indexing
                // entry 0 again.
                if (saveLedMessageText.Count == 0)
                {
                    LedMsgState = 5;
                }
                break;
            case 3:
                LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y - (Time.deltaTime * RunSpeed));
                // Past -51 the message is finished: the label is cleared, entry 0 is removed from
                // both lists, and the text moves up 100 units to about y=49. The timer is reset
                // and state 2 loads the next entry.
                if (LedMessageText.rectTransform.anchoredPosition.y <= -51)
                {
                    LedMessageText.text = string.Empty;
                    saveLedMessageText.RemoveAt(0);
                    setLedMessage.RemoveAt(0);
                    LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y + 100);
                    textDeltaTime = textDeltaTimeorigin;
                    LedMsgState = 2;
                }
                // Checked after the removal, so removing the last message leads straight to
                // fade-out.
                if (saveLedMessageText.Count == 0)
                {
                    LedMsgState = 5;
                }
                break;
            case 5:
                if (this.gameObject.GetComponent<Image>().color.a > 0)
                {
                    // Fade-out mirrors the fade-in and returns to idle once alpha is no longer
                    // positive.
                    this.gameObject.GetComponent<Image>().color -= new Color(0, 0, 0, Time.deltaTime * FadeInOutSpeed);
                }
                else
                {
                    LedMsgState = 0;
                }
                break;
            default:
                Debuger.LogError("UCCU...LedMessage State is error!");
                break;
        }
    }
}
