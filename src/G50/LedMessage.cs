/*
 * Shows queued announcements one at a time in a banner, driven each frame by a small state
 * machine. In state 1 the background fades in. In state 2 the head message slides down from y=50
 * to 0 and is held for textDeltaTime seconds. In state 3 it slides on to -51, is dequeued, and the
 * cycle returns to state 2. When the queue empties, state 5 clears it and fades the background
 * out, then state 6 idles until a new message arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace G50{
public class LedMessage : MonoBehaviour {
	
	/// <summary>
	/// The values are 0 hidden, 1 fade in, 2 show and hold, 3 slide out, 5 clear and fade out, 6
	/// stopped; no case handles 6, so only an Add call restarts the banner.
	/// </summary>
	int LedMsgState = 0;

	//아래 두개리스트는 꼭 구조를 맞춰야함
	List<string> saveLedMessageText = new List<string>();
	/// <summary>
	/// These are parallel flags; true marks an award message, which is drawn yellow instead of
	/// white.
	/// </summary>
	List<bool> setLedMessage = new List<bool>();

	public float RunSpeed = 1;
	public float FadeInOutSpeed = 1;

	public Text LedMessageText;
	public float textDeltaTime = 3; //LED 텍스트 유지 시간.
	/// <summary>
	/// This copy is used to reset the hold timer for each new message.
	/// </summary>
	public float textDeltaTimeorigin = 0;	// 설정 초기 백업.

	void Start () {

		textDeltaTimeorigin = textDeltaTime;

		// Starting at y=50 places the text above the banner, so it slides in from the top.
		LedMessageText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 50);

		LedMessageText.text = string.Empty;
		LedMsgState = 0;

	}

	void Update () {

		LedMsgDownState();
		
	}

	//LED메세지 추가
	public void AddLedMessageText(string[] Message) {

		// Setting the state to 1 here also restarts the banner from state 6 after a previous run
		// ended.
		LedMsgState = 1;
		//보낸 메세지 크기만큼 리스트에 추가해 준다.
		for (int i = 0; i < Message.Length; i++) {
			saveLedMessageText.Add(Message[i]);
			setLedMessage.Add(false);
		}
		// Each removal shifts later items, so these calls drop original indices 1, 3, 5, 7 and 9.
		// With 16 items, 11 remain, and the head at index 0, which may be on screen, is kept.
		if (saveLedMessageText.Count > 15) {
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
		if (saveLedMessageText.Count > 0) {
			// Inserting at index 1 puts the award right after the message currently shown, so it
			// plays next.
			saveLedMessageText.Insert(1, Message);
			setLedMessage.Insert(1, true);
		} else {
			saveLedMessageText.Add(Message);
			setLedMessage.Add(true);
		}
		if (saveLedMessageText.Count > 15) {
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

	void LedMsgDownState(){

		switch (LedMsgState) {
		case 0:
			if (this.gameObject.GetComponent<Image>().color.a > 0) {
				this.gameObject.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0f);
			}
			
			if (saveLedMessageText.Count != 0 || LedMessageText.text != string.Empty) {
				LedMsgState = 1;
			}
			
			break;
		case 1:
			// The background alpha rises by FadeInOutSpeed per second up to 0.58; at speed 1 this
			// takes about 0.58 s.
			if (this.gameObject.GetComponent<Image>().color.a < 0.58) {
				this.gameObject.GetComponent<Image>().color += new Color(0.0f, 0, 0, Time.deltaTime * FadeInOutSpeed);
			} else {
				LedMsgState = 2;
			}

			break;
		case 2:
			if (saveLedMessageText.Count == 0) {
				LedMsgState = 5;
			} else {
				if (LedMessageText.text == string.Empty) {
					LedMessageText.text = saveLedMessageText[0];
					
					// The width is estimated at 25 units per character, so a 20-character message
					// gets a width of 500.
					LedMessageText.rectTransform.sizeDelta = new Vector2(LedMessageText.text.Length * 25, LedMessageText.rectTransform.sizeDelta.y);
					
					//여기를 조건식으로 텍스트 색을 바꿔줘야함 대인배배치기 멘트.
					if (setLedMessage.Count > 0 && !setLedMessage[0]) {
						transform.FindChild("LedMessageText").GetComponent<Text>().color = Color.white;
					} else {
						transform.FindChild("LedMessageText").GetComponent<Text>().color = Color.yellow;
					}
				}
				
				// The text moves down RunSpeed units per second; once it reaches y ≤ 0, the hold
				// timer counts down.
				if (LedMessageText.rectTransform.anchoredPosition.y > 0) {
					LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y - Time.deltaTime * RunSpeed);
				} else {
					textDeltaTime -= Time.deltaTime;
					if (textDeltaTime < 0) {
						LedMsgState = 3;
					}
				}
			}
			break;
		case 3:
			
			if (setLedMessage.Count == 0) {
				LedMsgState = 5;
			} else {
				// The text keeps moving past 0 until it reaches -51, which is fully below the
				// banner.
				LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, LedMessageText.rectTransform.anchoredPosition.y - Time.deltaTime * RunSpeed);
				
				if (LedMessageText.rectTransform.anchoredPosition.y <= -51) {
					if (saveLedMessageText.Count > 0 && setLedMessage.Count > 0) {
						LedMessageText.text = string.Empty;
						saveLedMessageText.RemoveAt(0);
						setLedMessage.RemoveAt(0);
						
						// Resetting the position and timer readies the next head message for state
						// 2.
						LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, 50);
						textDeltaTime = textDeltaTimeorigin;
						LedMsgState = 2;
					}
				}
			}
			break;
			
		case 5:
			// The queue is cleared every frame while the background fades out.
			LedMessageText.rectTransform.anchoredPosition = new Vector2(LedMessageText.rectTransform.anchoredPosition.x, 50);
			saveLedMessageText.Clear();	// 메시지 다 보임. 지움
			setLedMessage.Clear();		// 메시지 다 보임. 지움.
			
			if (this.gameObject.GetComponent<Image>().color.a > 0) {
				this.gameObject.GetComponent<Image>().color -= new Color(0.0f, 0, 0, Time.deltaTime * FadeInOutSpeed);
			} else {
				LedMsgState = 6;	// 실행종료.
			}
			break;
		}

	}
}
}
