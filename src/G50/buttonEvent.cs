/*
 * Connects a button to Control.inst through an added UIEventListener. A click sends the button
 * name with count 1, and hovering is forwarded only while a "MainGame" object exists. When type is
 * 1, holding the button for 0.5 s starts repeated calls every 0.05 s, and the count passed with
 * each call grows the longer the button is held.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50{
[RequireComponent(typeof(Button))]
public class buttonEvent : MonoBehaviour {
	// 길게 누르기 사용 여부
	public int type = 0; // 길게누르기 등등..

	private GameObject _body;			// 지금 버튼
	private int _mouseDownMode = 0;		// 마우스 누름 상태. (0: 안누름), (1: 누름), (2: 길게 누름:누른시간>0.5)
	private int _invokeCount = 0;		// 연속 호출 횟수..
	private float pressDeltaTime = 0;	
	
	void Start () {
		Button btn = GetComponent<Button>();
		UIEventListener listener = btn.gameObject.AddComponent<UIEventListener>();
		
		listener.OnClick += (GameObject gb) =>  {
			Debuger.Log(gb.name);
			G50.Control.inst.BTNsListener(gb.name, 1);
		};

		listener.OnMouseEnter += (GameObject gb) => {
			if(GameObject.Find("MainGame") != null) {
				G50.Control.inst.BTN_MainGame_Enter(gb.name);
			}
		};
		
		listener.OnMouseExit += (GameObject gb) => {
			if(GameObject.Find("MainGame") != null) {
				G50.Control.inst.BTN_MainGame_Exit(gb.name);
			}
		};

		// Each new press restarts the timer and the repeat counter.
		listener.OnMouseDown += (GameObject gb) => {	// 버튼을 눌르기 시작하면, 카운트 처리
			_mouseDownMode = 1;
			pressDeltaTime = 0.0f;
			_invokeCount = 0;
			_body = gb;
		};

		// Releasing the button sets the mode back to 0, which stops Update from repeating.
		listener.OnMouseUp += (GameObject gb) => {
			_mouseDownMode = 0;
			_body = null;
		};
	}
	void Update () {
		
		if(type == 1 && _mouseDownMode > 0){
			float dt = Time.deltaTime;
			pressDeltaTime += dt;
			if(_mouseDownMode == 1){			// 오래 클릭하기: 누른시간이 0.5초 이상
				if(pressDeltaTime > 0.5f){
					_mouseDownMode = 2;
					pressDeltaTime = 0;
				}
			}else{
				if(pressDeltaTime > 0.05f){		// 빠르게 연사: 0.05초마다 처리

					// Subtracting the interval instead of zeroing carries the remainder into the
					// next frame; only one call fires per frame.
					pressDeltaTime -= 0.05f;	// 0.05: LongPress 간격. Mathf.Floor(_invokeCount / 50) + 1; : 호출횟수.
					// Because this is integer division, the count is 1 for the first 50 repeats
					// (_invokeCount 0 to 49), then 2. At step 2 it takes 25 more repeats to reach
					// 100, after which the count is 3, and so on.
					int cnt = (int)Mathf.Floor(_invokeCount / 50) + 1;
					G50.Control.inst.BTNsListener(_body.name, cnt);
					
					// This cap stops the running total from growing past 10,000,000.
					if(_invokeCount<10000000)
						_invokeCount += cnt;	// 누적 호출 count
				}
			}
		}
	}
}
}
