/*
 * Singleton loading screen: Awake finds the Wrap panel and its bar, LoadingBarPa sets the bar
 * fill, and WrapShow or OnDisconnect toggles the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loading : MonoBehaviour
{
    public static Loading inst;

    private Transform LoadingUI;

    private Image LoadingBar;

    private Image Loading_Bar_Finish;

    

	void Awake ()
    {
        inst = this;
        LoadingBar_Set();
	}
	
	void Start ()
    {

    }

    void LoadingBar_Set()
    {
        LoadingUI = transform.FindChild("Wrap");

        LoadingBar = LoadingUI.FindChild("Bar/Bar_Finish").GetComponent<Image>();

        
    }

    public void LoadingBarPa( int _Pa)
    {
        // Converts a percent to a fill fraction, so 45 gives 0.45; the float cast avoids integer
        // division.
        var pa = (float)_Pa / 100;

        LoadingBar.fillAmount = pa;
    }

    public void OnDisconnect()
    {
        LoadingUI.gameObject.SetActive(false);
    }

    public void WrapShow(bool OnOff = true)
    {
        LoadingUI.gameObject.SetActive(OnOff);
    }

}
