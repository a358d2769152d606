/*
 * Drives the loading screen. Awake finds the bar Image, the fire effect and the percent Text under
 * fixed child paths and caches the bar width. LoadingBarPa then sets the fill, the text and the
 * effect position from a 0 to 100 percent value.
 */
using UnityEngine;
using UnityEngine.UI;
namespace G49{
public class SPLoading : MonoBehaviour
{
    // 建立一個靜態實例
    public static SPLoading inst;

    Image LoadingBar = null; // 進度條
    GameObject barEffect; // Loading Bar特效
    Text percentTxt; // bar上的百分比文字

    float barWidth;

	void Awake(){
		inst = this;
		LoadingBar_Set();
	}
	
	void Start(){
	}
	
	void LoadingBar_Set(){
		barWidth = transform.FindChild("bar").GetComponent<RectTransform>().rect.width;
        LoadingBar = transform.FindChild("bar").GetComponent<Image>();
        barEffect = transform.FindChild("bar/fire").gameObject;
        percentTxt = transform.FindChild("Text").GetComponent<Text>();
	}
	
    // Loading Bar進度
    public void LoadingBarPa(int _Pa)
    {
        // The bar is null until Awake has run LoadingBar_Set, so calls before then are ignored.
        if (LoadingBar == null) return;

        float pa = _Pa / 100f;
        LoadingBar.fillAmount = pa;
        // Above 100 only the fill changes, and the Image caps it at full. The text and the effect
        // stay where they were.
        if(_Pa <= 100){
            percentTxt.text = _Pa.ToString() + "%";
            // The effect is placed by percent relative to the bar's middle. For example, with a
            // width of 400, 50% gives 200 − 200 = 0 and 0% gives −200.
            float barX = barWidth * pa - barWidth * 0.5f;
            barEffect.transform.localPosition = new Vector3(barX,barEffect.transform.localPosition.y,barEffect.transform.localPosition.z);
        }
    }

    //離開讀取畫面
    public void OnDisconnect()
    {
        transform.gameObject.SetActive(false);
    }

    //顯示loading畫面
    public void WrapShow(bool OnOff = true)
    {
        if (!transform) return;
        transform.gameObject.SetActive(OnOff);
    }
}
}
