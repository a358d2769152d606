using UnityEngine;

public class ROTA : MonoBehaviour {

    public int Speed;
    public int DSpeed = -720;
	// Use this for initialization
	void Start () {
        iTween.RotateTo(this.gameObject, iTween.Hash("z",DSpeed,"loopType", "Loop", "easeType", "Linear", "time", Speed));
        
        iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1.25, "y", 1.25, "loopType", "PingPong", "easeType", "Linear", "time", Speed));
    }
	
	// Update is called once per frame
	void Update () {

    }
}
