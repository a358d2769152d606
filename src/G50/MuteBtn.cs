/*
 * Drives a sound toggle button. Awake loads the saved isSound flag from Model and shows the
 * matching icon. It also passes the flag to Audio.inst.Mute. Each click flips the icons, Audio and
 * Model together.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G50{
public class MuteBtn : MonoBehaviour {

	public GameObject audioOn;	// 실제 사운드가 실행중일떄 보임.
	public GameObject audioOff;
	public bool NowSet = false;

	void Awake() {		// 초기설정.
		NowSet = Model.inst.isSound;
		
		audioOn.SetActive(NowSet);
		audioOff.SetActive(!NowSet);
		Audio.inst.Mute(NowSet);		// 묵음 On/Off
		
	}
	void Start () {

		transform.GetComponent<Button>().onClick.AddListener(() => {
			this.btnClick();
		});
	
	}

	void btnClick() {
		
		// These use the old NowSet before it flips, so the icons already show the new state.
		audioOn.SetActive(!NowSet);
		audioOff.SetActive(NowSet);

		bool nextSet = !NowSet;
		
		Audio.inst.Mute(nextSet);		// 묵음 On/Off

		Model.inst.isSound = nextSet;	// 모델에 저장하고 해당 설정 유지시킴.
		NowSet = nextSet;
	}

}
}
