/*
 * Spins a wheel of Aliquots equal sectors to a chosen sector with iTween. Awake collects the
 * sector labels from TextTarget's children and precomputes each sector's start angle. BeginSpin
 * rotates to RoundLength plus the target angle with random jitter. onUpdate plays the pointer
 * animation and a sound at each sector crossing, and on completion the spin mode goes to the
 * callback given to setCompleteCallback.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class WheelOfFortune : MonoBehaviour {
    public GameObject PointShake;

    /// <summary>
    /// Must be nonzero; the integer division gives 30° for 12 sectors and 45° for 8.
    /// </summary>
    public int Aliquots;
    public float runTime;
    int[] targetPrize;
    public int RoundLength = 360 * 8;//360*number:number=最小轉數次數
    /// <summary>
    /// Entry [0] is the sector for modes 0 and 1, and entry [1] the sector for mode 2.
    /// </summary>
    public int[] stopNum = new int[2];
    int AliquotsAngle;
    int halfAngle;
    public int thisState;
    //接收勝場訊號內容
    public GameObject TextTarget;
    public Text[] getBounsWheelText;
    private onCompleteSpin completeFunc;
    public float currentRotation;
    public float lastRotation;

    void Awake()
    {
        for (int i = 0; i < getBounsWheelText.Length; i++)
        {
            // getBounsWheelText must not be longer than TextTarget's child count.
            getBounsWheelText[i] = TextTarget.transform.GetChild(i).GetComponent<Text>();
        }
        targetPrize = new int[Aliquots];
        //獎項角度
        AliquotsAngle = 360 / Aliquots;
        for (int i = 0; i < Aliquots; i++)
        {
            targetPrize[i] = AliquotsAngle * i;
        }
    }
    /// <summary>
    /// 旋轉轉盤
    /// </summary>
    public void BeginSpin(int state)
    {
        switch (state)
        {
            case 0:
                // Example: with 12 sectors and stopNum[0]=3, z = 2880 + 90 plus a jitter within
                // ±9°, truncated to int. Mode 2 uses stopNum[1] and a quartic ease.
                iTween.RotateTo(this.gameObject, iTween.Hash("z", RoundLength + targetPrize[stopNum[0]] + (int)UnityEngine.Random.Range(-0.3f * AliquotsAngle, 0.3f * AliquotsAngle), "easeType", iTween.EaseType.easeInOutSine, "time", runTime, "onupdate", "onUpdate", "oncomplete", "iTweenComplete", "oncompleteparams", state));
                break;
            case 1:
                iTween.RotateTo(this.gameObject, iTween.Hash("z", RoundLength + targetPrize[stopNum[0]] + (int)UnityEngine.Random.Range(-0.3f * AliquotsAngle, 0.3f * AliquotsAngle), "easeType", iTween.EaseType.easeInOutSine, "time", runTime, "onupdate", "onUpdate", "oncomplete", "iTweenComplete", "oncompleteparams", state));
                break;
            case 2:
                iTween.RotateTo(this.gameObject, iTween.Hash("z", RoundLength + targetPrize[stopNum[1]] + (int)UnityEngine.Random.Range(-0.3f * AliquotsAngle, 0.3f * AliquotsAngle), "easeType", iTween.EaseType.easeInOutQuart, "time", runTime, "onupdate", "onUpdate", "oncomplete", "iTweenComplete", "oncompleteparams", state));
                break;
        }
    }
    void onUpdate()
    {
        float TweakSpinVariable = 3;

        // The angle is offset by half a sector plus 3°. The trigger fires when the sector index
        // computed from it falls by one or more since the previous frame.
        currentRotation = this.transform.eulerAngles.z - (AliquotsAngle / 2f + TweakSpinVariable);
        if ((int)(currentRotation / AliquotsAngle) - (int)(lastRotation / AliquotsAngle) <= -1)
        {
            PointShake.GetComponent<Animator>().SetTrigger("EnterPoint");
            Audio.inst.PinBounce();
        }
        lastRotation = currentRotation;
    }


    public void setCompleteCallback(onCompleteSpin onCompleteFunc)
    {
        completeFunc = onCompleteFunc;
    }

    public void iTweenComplete(int state)
    {
        // The mode passed in oncompleteparams comes back here; the callback must be set before any
        // spin finishes.
        completeFunc(this.gameObject, state);
    }
}
