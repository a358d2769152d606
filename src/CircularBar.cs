using UnityEngine;
using UnityEngine.UI;

public class CircularBar : MonoBehaviour {
    public Image circularSilder;



    public float time;
    
	// Use this for initialization
	void Start () {
        circularSilder.fillAmount = 0.0f;
        
    }
	
	// Update is called once per frame
	void Update () {
	    if(circularSilder.fillAmount >= 1)
        {
            circularSilder.fillAmount = 0;
        }
        else
        {
            circularSilder.fillAmount += Time.deltaTime;
        }
	}
}
