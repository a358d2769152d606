/*
 * Moves a RectTransform up or down every frame by passing its y through moveY, which also
 * decrements testData[0] each time an item wraps.
 */
using UnityEngine;

namespace G49{
    public class testMove : MonoBehaviour {

        public RectTransform ObjectPosY;
        public float addSpeed;

        public float Vel;
        public int[] testData = new int[5] { 0, 0, 0, 0, 0 };


        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            ObjectPosY.anchoredPosition = new Vector2(ObjectPosY.anchoredPosition.x, moveY(ObjectPosY.anchoredPosition.y, 140f, testData[0]));
        }

        public float moveY(float posY, float itemHeight, int DataLength = 20, float Acceleration = 0, float Elasticity = 5) {

            if (DataLength > 10) {
                Acceleration -= Time.deltaTime * addSpeed;
            }
            else if (DataLength <= 10 || DataLength > 4) {
                Acceleration += Time.deltaTime * addSpeed;
            }

            // The result starts from the incoming y and adds this frame's acceleration.
            posY += Acceleration;

            // Below -128 the value moves up by one item height, e.g. -130 + 140 = 10.
            if (posY < (-128f))
            {
                posY += itemHeight;
                testData[0]--;
            }
            return posY;
        }
    }
}
