/*
 * Each frame, moves ObjectPosY vertically through moveY, with item height 140 and testData[0] as
 * the remaining count.
 */
using UnityEngine;

public class testMove : MonoBehaviour {

    public RectTransform ObjectPosY;
    public float addSpeed;
    public float Vel;
    public int[] testData = new int[5];


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        ObjectPosY.anchoredPosition = new Vector2(ObjectPosY.anchoredPosition.x,moveY(ObjectPosY.anchoredPosition.y,140, testData[0]));
	}


    /// <summary>
    /// Acceleration is 0 at each call, so the step is -deltaTime*addSpeed above 10,
    /// +deltaTime*addSpeed from 5 to 10, and 0 otherwise. Below -128, the position jumps up one
    /// item and testData[0] decreases by one.
    /// </summary>
    public float moveY(float posY,float itemHeight,int DataLength = 20, float Acceleration = 0,float Elasticity = 5)
    {

        if(DataLength > 10)
        {
            Acceleration -= Time.deltaTime * addSpeed;
        }
        else if(DataLength <= 10  && DataLength > 4)
        {
            Acceleration += Time.deltaTime * addSpeed;
        }
        else if(DataLength <= 4)
        {
          
        }

        posY += Acceleration;

        if(posY < -128 )
        {
            posY += itemHeight;
            testData[0]--;
          
        }
      
        return posY;
    }
}
