/*
 * Shows queued messages in a marquee one at a time. Each message drops into view, holds, then
 * scrolls out, and the backdrop fades away when the queue runs dry. Two parallel lists hold the
 * text and a flag per entry, and every add or remove touches both so their indexes stay aligned.
 * Update steps through LedMsgState: 0 hides the backdrop, 1 fades it in, 2 loads and holds the
 * head message, 3 scrolls it out, 5 clears and fades out, and 6 waits until a new message is
 * added.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace G49
{
    public class LedMessage : MonoBehaviour
    {
        public Text LedMessageText;
        /// <summary>
        /// Message queue, where index 0 is the message on screen or the next one to show.
        /// </summary>
        List<string> saveLedMessageText = new List<string>();
        /// <summary>
        /// Parallel to saveLedMessageText: true marks an award message drawn in yellow, false an
        /// ordinary one drawn in white.
        /// </summary>
        List<bool> setLedMessage = new List<bool>();
        private int LedMsgState = 0;

        /// <summary>
        /// Seconds a message stays still once it reaches y 0, restored from textDeltaTimeorigin
        /// after each message.
        /// </summary>
        public float textDeltaTime = 3f;
        public float textDeltaTimeorigin;

        /// <summary>
        /// Units per second on the text's anchored y. At 100, a message drops from 50 to 0 in 0.5
        /// s, holds 3 s and leaves past -51 in about 0.51 s.
        /// </summary>
        public float RunSpeed = 1f;
        public float FadeInOutSpeed = 1f;

        // Use this for initialization
        void Start()
        {
            textDeltaTimeorigin = textDeltaTime;
			// y 50 is the start position. Messages slide down to 0 and are removed once they pass
			// -51.
			LedMessageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 50f);
            LedMessageText.text = string.Empty;
            LedMsgState = 0;
        }

        // Update is called once per frame
        void Update()
        {
            LedMsgDownState();
        }

        public void AddLedMessageText(string[] Message)
        {
            // Setting state 1 here is what wakes the marquee from state 6, which Update never
            // leaves on its own.
            LedMsgState = 1;
            for (int i = 0; i < Message.Length; ++i) {
                saveLedMessageText.Add(Message[i]);
                setLedMessage.Add(false);
            }

            // RemoveAt shifts later items down after each call, so these five calls drop the
            // entries first at 1, 3, 5, 7 and 9 and keep index 0, the message on screen.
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

        public void AddAwardMessage(string Message) {
			LedMsgState = 1;
            if (saveLedMessageText.Count > 0)
            {
                // An award message goes to index 1, right behind the one showing, so it plays next
                // with a true flag.
                saveLedMessageText.Insert(1, Message);
                setLedMessage.Insert(1, true);
            }
            else { 
                saveLedMessageText.Add(Message);
                setLedMessage.Add(true);
            }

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
            switch (LedMsgState)
            {
                case 0:
                    // The backdrop Image is read from this object on every call, so the object
                    // must carry one.
                    if (gameObject.GetComponent<Image>().color.a > 0f)
					{
                        gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
					}

					if (saveLedMessageText.Count != 0 || LedMessageText.text != string.Empty)
					{
                        LedMsgState = 1;
					}
                    break;
                case 1:
			        // 0.58 is the backdrop's full alpha here. At FadeInOutSpeed 1 it is reached in
			        // about 0.58 s.
			        if (gameObject.GetComponent<Image>().color.a < 0.58)
			        {
				        gameObject.GetComponent<Image>().color += new Color(0f, 0f, 0f, Time.deltaTime * FadeInOutSpeed);
			        }
					else
					{
                        LedMsgState = 2;
					}
                    break;
                case 2:
                    if (saveLedMessageText.Count == 0)
                    {
                        LedMsgState = 5;
                        break;
                    }
                    // Empty text means the head message has not been loaded. It is loaded once,
                    // with its width set to 25 units per character, e.g. 12 characters give 300.
                    if (LedMessageText.text == string.Empty)
                    {
                        LedMessageText.text = saveLedMessageText[0];
                        LedMessageText.rectTransform.sizeDelta = new Vector2((LedMessageText.text.Length) * 25f, LedMessageText.rectTransform.sizeDelta.y);
                        // Message Color set
						if (setLedMessage.Count > 0 && !setLedMessage[0])
						{
                            // Only a false flag gives white, so a true flag or an empty flag list
                            // gives yellow.
                            transform.FindChild("LedMessageText").GetComponent<Text>().color = Color.white;
						}
						else
						{
                            transform.FindChild("LedMessageText").GetComponent<Text>().color = Color.yellow;
						}
                    }
                    // The text slides down to y 0 first, and only then does the hold timer count
                    // down.
                    if (LedMessageText.rectTransform.anchoredPosition.y > 0f)
					{
						LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y - Time.deltaTime * RunSpeed);
					}
					else
					{
						textDeltaTime -= Time.deltaTime;
						if (textDeltaTime < 0f)
						{
							LedMsgState = 3;
						}
					}
                    break;
                case 3:
                    // Once y reaches -51, the head entry leaves both lists, the text returns to 50
                    // and the timer is reset, so state 2 loads the next message.
                    if (setLedMessage.Count == 0) {
                        LedMsgState = 5;
                        break;
                    }
                    LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y - Time.deltaTime * RunSpeed);
					if ((double)LedMessageText.rectTransform.anchoredPosition.y <= -51 && saveLedMessageText.Count > 0 && setLedMessage.Count > 0)
					{
						LedMessageText.text = string.Empty;
						saveLedMessageText.RemoveAt(0);
                        setLedMessage.RemoveAt(0);
						LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, 50f);
						textDeltaTime = textDeltaTimeorigin;
						LedMsgState = 2;
					}
                    break;
                case 5:
                    // Both queues are emptied and the text parked at 50 on every frame while the
                    // backdrop fades out. At alpha 0 the state becomes 6, which has no case.
                    LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, 50f);
                    saveLedMessageText.Clear();
                    setLedMessage.Clear();
                    if (gameObject.GetComponent<Image>().color.a > 0f)
                    {
                        gameObject.GetComponent<Image>().color -= new Color(0f, 0f, 0f, Time.deltaTime * FadeInOutSpeed);
                    }
                    else {
                        LedMsgState = 6;
                    }
                    break;
					
            }
        }

		
    }
}
